/*
 * A view model for the broadcast room screen. It holds the current room, the speaker's
 * certification status and profile, and the subscription and praise counts, and it exposes
 * commands to praise and to subscribe. Setting CurrentRoom asks BroadcastRoomService whether the
 * user subscribes to the room, and it takes the subscription count from the room's first
 * statistics entry. CheckAudit and UpdateUserInfo each wrap their lookup in a lambda and start it
 * with a ThreadableItemViewModel, so their results reach the view only through the property
 * setters inside those lambdas. Failures in those lookups are only logged. The subscribe command
 * toggles the subscription on the server and then updates the local count and the service's list
 * of subscribed rooms.
 */
using System;
using System.Collections.Generic;
using Privovex.Models.Broadcast;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Services;
using Privovex.Utilities.Common;
using MsgBox = System.Windows.MessageBox;
using System.Windows.Input;
using Privovex.DataHub;
using Privovex.DataHub.User;
using Privovex.AsyncTcp;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class BroadcastRoomViewModel : ViewModelBase, IView
    {
        /// <summary>
        /// The view key is the text of the DashboardViewType.直播间 enum member.
        /// </summary>
        public static readonly string ViewName = DashboardViewType.直播间.ToString();

        private RoomDetail currentRoom;
        private string auditedInfo;
        private bool isAuditedSuccessfully;
        /// <summary>
        /// Three states: null while no room is set, otherwise whether the current user subscribes
        /// to CurrentRoom.
        /// </summary>
        private bool? isSubscribedRoom;
        private ICommand praiseCommand;
        private int praiseCount;
        private UserData currentUserData;
        private BroadcastState state;
        private ICommand subscribeRoomCommand;
        private int subscriptions;

        public RoomDetail CurrentRoom
        {
            get { return currentRoom; }
            set
            {
                // The field is assigned before the lookups because the else branch reads the room
                // back through the CurrentRoom getter.
                currentRoom = value;
                if (value == null)
                {
                    IsSubscribedRoom = null;
                }
                else
                {
                    IsSubscribedRoom = BroadcastRoomService.IsSubscribedRoom(CurrentRoom.Id);
                    var subscribeData = CurrentRoom.StatisticalData;
                    // Only the first statistics entry is used; when StatisticalData is null or
                    // empty, Subscriptions is not touched.
                    if (subscribeData != null && subscribeData.Count > 0)
                    {
                        Subscriptions = subscribeData[0].Subscriptions;
                    }
                }

                OnPropertyChanged("CurrentRoom");
            }
        }

        public bool? IsSubscribedRoom
        {
            get { return isSubscribedRoom; }
            set
            {
                isSubscribedRoom = value;
                OnPropertyChanged("IsSubscribedRoom");
            }
        }

        //审核成功标识
        public bool IsAuditedSuccessfully
        {
            get { return isAuditedSuccessfully; }
            set
            {
                isAuditedSuccessfully = value;
                OnPropertyChanged("IsAuditedSuccessfully");
            }
        }

        //审核信息
        public string AuditedInfo
        {
            get { return auditedInfo; }
            set
            {
                auditedInfo = value;
                OnPropertyChanged("AuditedInfo");
            }
        }

        public int Subscriptions
        {
            get { return subscriptions; }
            set
            {
                subscriptions = value;
                OnPropertyChanged("Subscriptions");
            }
        }

        public int PraiseCount
        {
            get { return praiseCount; }
            set
            {
                praiseCount = value;
                OnPropertyChanged("PraiseCount");
            }
        }

        public UserData CurrentUserData
        {
            get { return currentUserData; }
            set
            {
                currentUserData = value;
                OnPropertyChanged("CurrentUserData");
            }
        }

        public BroadcastState CurrentBroadcastState
        {
            get { return state; }
            set
            {
                // Unlike the other setters, this one raises a notification only when the value
                // actually changes.
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("CurrentBroadcastState");
                }
            }
        }

        public ICommand PraiseCommand
        {
            get
            {
                // Both commands are enabled only in a room that is not the user's own.
                return praiseCommand ?? (praiseCommand = new RelayCommand(OnPraise,
                                                                         p => IsNotMyRoom()));
            }
        }

        public ICommand SubscribeRoomCommand
        {
            get
            {
                return subscribeRoomCommand ?? (subscribeRoomCommand = new RelayCommand(OnSubscribeRoom,
                                                                         p => IsNotMyRoom()));
            }
        }

        /// <summary>
        /// Does nothing with the passed state, so activating this view refreshes nothing.
        /// </summary>
        public void Activated(object state)
        {
           
        }

        #region 获取用户认证信息

        public void CheckAudit(int speakerId)
        {
            Action workAction = () =>
            {
                try
                {
                    // Reset first, so a speaker with no certification record, or a failed lookup,
                    // shows as not audited; AuditedInfo keeps its previous value in those cases.
                    IsAuditedSuccessfully = false;
                    var infos = DataApi.User.UserInfoManager.GetUserCertificationInfo(new Models.Other.UserIdInfo { UserId = speakerId });
                    if (infos.Count > 0)
                    {
                        var value = infos[0];
                        // Only AuditFlag 1 counts as audited; 0, 2 or any other value gives false.
                        IsAuditedSuccessfully = value.AuditFlag == 1;
                        AuditedInfo = value.Agency;
                    }
                }
                catch(Exception excp)
                {
                    // The error is logged only; the caller gets no signal and the properties keep
                    // whatever they already had.
                    string strError = "获取用户认证信息时，发生错误：" + excp.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(strError);
                }
            };

            ThreadableItemViewModel workItem = new ThreadableItemViewModel { TaskAction = workAction };
            workItem.Run();
        }

        #endregion

        #region 获取用户个人信息

        public void UpdateUserInfo(int userId)
        {
            Action workAction = () =>
            {
                try
                {
                    // The whole UserData is replaced; if the lookup throws, the previous
                    // CurrentUserData stays.
                    CurrentUserData = DataApi.User.UserInfoManager.GetUserData(new Models.Other.UserIdInfo { UserId = userId });
                }
                catch (Exception excp)
                {
                    string strError = "获取用户个人信息时，发生错误：" + excp.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(strError);
                }
            };

            ThreadableItemViewModel workItem = new ThreadableItemViewModel { TaskAction = workAction };
            workItem.Run();
        }

        #endregion

        #region 取消／订阅房间预告

        private void OnSubscribeRoom(object para)
        {
            try
            {
                // The new flag is the inverse of the current state: subscribed (true) becomes
                // false and sends Flag 0, while not subscribed (false) becomes true and sends Flag
                // 1.
                var flag = IsSubscribedRoom == null ? null : (bool?)(!IsSubscribedRoom.Value);
                DataApi.Broadcast.Room.SubscribeRoom(new SubscribeInfo
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    RoomId = CurrentRoom.Id,
                    Flag = flag.Value ? 1 : 0
                });

                // Local state changes only after the server call returns without throwing; if the
                // call throws, control goes to the message box and nothing local is changed.
                IsSubscribedRoom = flag;
                if (IsSubscribedRoom.Value)
                {
                    // Example: with 5 subscriptions, subscribing shows 6 and unsubscribing shows
                    // 4.
                    Subscriptions = Subscriptions + 1;
                }
                else
                {
                    Subscriptions = Subscriptions - 1;
                }

                // Clamped so that unsubscribing when the count is already 0 shows 0 rather than
                // -1.
                if (Subscriptions < 0)
                {
                    Subscriptions = 0;
                }

                List<int> rooms = new List<int> { CurrentRoom.Id };
                // Passes the room id and its new state to BroadcastRoomService, the same service
                // the CurrentRoom setter consults for IsSubscribedRoom.
                BroadcastRoomService.UpdateSubscribedRooms(rooms, IsSubscribedRoom.Value);
            }
            catch (Exception excp)
            {
                MsgBox.Show("更新订阅房间时，发生错误:" + excp.Message);
            }
        }

        #endregion

        #region 点赞

        private void OnPraise(object para)
        {
            // Praise goes to the active room from CurrentRoomInfo, not to CurrentRoom. It only
            // sends the request; PraiseCount is not changed here.
            RequestDataLive.GetInstance.PraiseOrShareRoom(RoomShareType.赞, DataHub.Broadcast.CurrentRoomInfo.GetInstance.ActiveRoom.RoomId);
        }

        #endregion

        #region IsNotMyRoom

        private bool IsNotMyRoom()
        {
            // Inverts CurrentRoomInfo.IsMyRoom; this is the can-execute check shared by both
            // commands.
            return !DataHub.Broadcast.CurrentRoomInfo.GetInstance.IsMyRoom;
        }

        #endregion
    }
}
