/*
 * Keeps the room sidebar's audience list and count in step with server user-list updates and kick
 * responses, and forwards kick requests. Incoming users are sorted by status into add and delete
 * batches in UpdateUserList. UpdateItems queues each entry onto the window's dispatcher, so
 * AddItem and RemoveItem change Items and AudienceCount on the UI thread. Items is matched by
 * Account, and AudienceCount only moves when an entry is really added or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.Utilities.Common;
using System.Windows.Input;
using Privovex.BroadcastRoom.Views;
using Privovex.AsyncTcp;
using Privovex.Models;
using Privovex.Models.EventArg;
using System.Windows.Threading;
using System.Threading;
using Privovex.DataHub;
using Privovex.DataHub.Broadcast;
using Privovex.Log4net;
namespace Privovex.BroadcastRoom.ViewModels
{
    public class SidebarInfoViewModel : ViewModelBase
    {
        private enum OperationType
        {
            Add,
            Delete
        }
        /// <summary>
        /// Never set below zero, because the AudienceCount setter drops negative values.
        /// </summary>
        private int audienceCount;
        private ICommand kickPlayerCommand;
        private string title;
        private RelayCommand sendMessageCommand;
        public SidebarInfoViewModel(SidebarInfo window)
        {
            Items = new ObservableCollectionEx<RoomUserViewModel>();
            CurrentWindow = window;
        }

        /// <summary>
        /// Its Dispatcher is used to marshal every change to Items onto the UI thread.
        /// </summary>
        private SidebarInfo CurrentWindow { get; set; }

        public ICommand KickPlayerCommand {
            get { return kickPlayerCommand ?? (kickPlayerCommand = new RelayCommand(OnKickPlayer)); }
        }

        public int AudienceCount {
            get { return audienceCount; }
            set {
                // A decrement from 0 would give -1, which is dropped, so the count stays at 0.
                if (value >= 0) {
                    audienceCount = value;
                    OnPropertyChanged("AudienceCount");
                }
            }
        }

        public string Title {
            get {
                // Each read reloads the value from the active room, or empty when there is none,
                // so a value set through the setter lasts only until the next read.
                title = CurrentRoomInfo.GetInstance.ActiveRoom != null ? CurrentRoomInfo.GetInstance.ActiveRoom.Title : string.Empty;
                return title;
            }
            set {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public ICommand SendMessageCommand {
            get { return sendMessageCommand ?? (sendMessageCommand = new RelayCommand(OnSendMessage)); }
        }

        public ObservableCollectionEx<RoomUserViewModel> Items { get; set; }

        /// <summary>
        /// Only asks the server to kick; the list entry is removed later, when
        /// OnKickPlayerDataReaded receives the response.
        /// </summary>
        private void OnKickPlayer(object para)
        {
            RoomUserViewModel player = para as RoomUserViewModel;

            if (player == null) {
                return;
            }
            int playerId = (int)player.Account;
            if (playerId == DataHub.User.CurrentUser.GetInstance.UserId) {
                System.Windows.MessageBox.Show("不能剔自己本人。");
                return;
            }
            // Identity values 1 and 4 are refused and trigger a message box.
            if (player.Identity == 1 || player.Identity == 4) {
                System.Windows.MessageBox.Show("不能剔房间内的分析师。");
                return;
            }

            RequestDataLive.GetInstance.RequestKickPlayer(playerId);
        }

        private void OnSendMessage(object obj)
        {
            RoomUserViewModel user = obj as RoomUserViewModel;
            if (user == null) {
                return;
            }
            int followerLimit = 0;
            if (followerLimit == 0) {
                System.Windows.MessageBox.Show("需要先关注后才能发送信息。");
            }
        }

        public void UpdateUserList(object sender, GenericEventArgs<OnlineUsers> e)
        {
            // Unsubscribes itself before any other step, so it handles one raised event unless
            // subscribed again.
            RequestDataLive.GetInstance.UpdateUserListHandler -= UpdateUserList;
            OnlineUsers users = e.Data;
            if (users == null) {
                return;
            }

            var addList = new List<RoomUserViewModel>();
            var deleteList = new List<RoomUserViewModel>();
            RoomUserViewModel user;
            foreach (AudienceUserInfo info in users.line_users) {
                user = new RoomUserViewModel {
                    HeadImage = info.headimg,
                    Account = info.account,
                    Nickname = info.nickname,
                    Status = info.status,
                    Identity = info.identity
                };

                // Status 101 goes to the add batch and 107 or 110 to the delete batch; any other
                // status is ignored. For example, a 101 user already in Items is only refreshed,
                // while a 110 user in Items is removed and the count drops by one.
                if (info.status == 101) {
                    addList.Add(user);
                }
                else if (info.status == 107 || info.status == 110) {
                    deleteList.Add(user);
                }
            }

            // Adds are queued before deletes, and all use the same dispatcher priority, so they
            // run in that order.
            UpdateItems(addList);
            UpdateItems(deleteList, OperationType.Delete);
        }

        public void OnKickPlayerDataReaded(object sender, GenericEventArgs<ResponseKickPlayer> e)
        {
            try {
                // First throws when no entry has the kicked id, and the catch absorbs it, so an
                // unknown id changes nothing.
                RoomUserViewModel item = Items.First(n => n.Account == e.Data.KickedPlayerId);

                var deleteItems = new List<RoomUserViewModel> {item};
                UpdateItems(deleteItems, OperationType.Delete);
            }
            catch (Exception) {
                
            }
           
        }

        #region Update list

        private void UpdateItems(IEnumerable<RoomUserViewModel> list, OperationType operation = OperationType.Add)
        {
            try {

                foreach (RoomUserViewModel item in list) {
                    switch (operation) {
                        case OperationType.Add:
                            // BeginInvoke returns at once, so items appear after this method has
                            // returned. The try block only covers the queuing step, not errors
                            // raised later inside AddItem or RemoveItem.
                            CurrentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(AddItem), item);
                            break;
                        case OperationType.Delete:
                            CurrentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(RemoveItem), item);
                            break;
                    }
                }
            }
            catch (System.Exception ex) {
                Log4NetLogger.GetInstance.Logger.Error(ex.Message);
            }
        }

        private void AddItem(object item)
        {
            var userInfo = item as RoomUserViewModel;
            if (userInfo == null) {
                return;
            }
            // For an account that is already listed, only Nickname and Status are copied.
            // HeadImage and Identity keep their old values and the count does not change.
            RoomUserViewModel oldItem = Items.FirstOrDefault(n => n.Account == userInfo.Account);
            if (oldItem != null) {
                oldItem.Nickname = userInfo.Nickname;
                oldItem.Status = userInfo.Status;
                return;
            }
            Items.Add(userInfo);
            ++AudienceCount;
        }

        private void RemoveItem(object item)
        {
            var userInfo = item as RoomUserViewModel;
            if (userInfo == null) {
                return;
            }
            // Removes the existing entry with that Account, not the passed object, which is
            // usually a fresh copy. The count drops only when a match is found.
            RoomUserViewModel oldItem = Items.FirstOrDefault(n => n.Account == userInfo.Account);
            if (oldItem != null) {
                Items.Remove(oldItem);
                --AudienceCount;
            }
        }
        #endregion
    }
}
