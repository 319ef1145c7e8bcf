/*
 * Backs the dashboard's left navigation menu. It builds the grouped menu items, shows the current
 * user's nickname, head image, signature and fan count, and keeps an unread private-message count.
 * The constructor subscribes to three singleton events (unread-count changes, user-info changes
 * and room entry), seeds the unread count and starts a profile load. OnDispose removes the same
 * three handlers, so every subscription added in the constructor must be mirrored there. Menu
 * commands and room entry both navigate by sending a DashboardViewNavigateMessage through the
 * MvvmLight messenger, keyed by a DashboardViewType name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Privovex.BroadcastRoom.Common;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Message.Others;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;


namespace Privovex.Dashboard.ViewModels
{
    public class LeftNavigationMenuViewModel : ViewModelBase
    {
        private int fansNumber;
        private string headImage;
        private ReadOnlyCollection<List<MainMenuItem>> menus;
        private string nickname;
        private string signature;
        private int unreadMessageAmount;

        public LeftNavigationMenuViewModel()
        {
            MessageManager.GetInstance.ChangeUnreadMessageAmountHandler += OnChangeUnreadMessageAmount;
            // Seeds the count from the manager's current total so the value is right before any
            // change event arrives; later events only carry deltas, which
            // OnChangeUnreadMessageAmount adds to this value.
            UnreadMessageAmount = MessageManager.GetInstance.UnreadMessageAmount;
            CurrentUser.GetInstance.UserInfoChangedHandler += UpdateUserProfile;
            BroadcastInfo.GetInstance.EnterRoomHandler += OnEnterRoom;
            // This load is the only place that sets Signature and FansNumber; the
            // UserInfoChangedHandler path refreshes only nickname and head image.
            UpdateUserInfo();
        }


        public ReadOnlyCollection<List<MainMenuItem>> Menus
        {
            get
            {
                // Built on first read and then cached; the outer ReadOnlyCollection fixes the
                // groups, but each inner List can still be changed.
                if (menus == null)
                {
                    List<List<MainMenuItem>> items = CreateMenus();
                    menus = new ReadOnlyCollection<List<MainMenuItem>>(items);
                }

                return menus;
            }
        }

        public string HeadImage
        {
            get { return headImage; }
            set
            {
                headImage = value;
                OnPropertyChanged("HeadImage");
            }
        }

        public string Signature
        {
            get { return signature; }
            set
            {
                // Empty strings are stored as null, so bindings see a single "no signature" value.
                signature = string.IsNullOrEmpty(value) ? null : value;
                OnPropertyChanged("Signature");
            }
        }

        public string Nickname
        {
            get { return nickname; }
            set
            {
                // Unlike HeadImage, Signature and UnreadMessageAmount, this setter raises
                // PropertyChanged only when the value actually differs.
                if (nickname != value)
                {
                    nickname = value;
                    OnPropertyChanged("Nickname");
                }
            }
        }

        public int FansNumber
        {
            get { return fansNumber; }
            set
            {
                if (fansNumber != value)
                {
                    fansNumber = value;
                    OnPropertyChanged("FansNumber");
                }
            }
        }

        public int UnreadMessageAmount
        {
            get { return unreadMessageAmount; }
            set
            {
                // Always raises PropertyChanged, even for an unchanged value.
                // OnChangeUnreadMessageAmount relies on this, because it has already written the
                // field before assigning the property.
                unreadMessageAmount = value;
                OnPropertyChanged("UnreadMessageAmount");
            }
        }

        private void UpdateUserProfile(object sender, EventArgs e)
        {
            // Takes the values from the CurrentUser cache, not from a new server query.
            Nickname = CurrentUser.GetInstance.User.Nickname;
            HeadImage = CurrentUser.GetInstance.User.HeadImage;
        }

        private void OnChangeUnreadMessageAmount(object sender, GenericEventArgs<int> e)
        {
            // e.Data is a delta. For example, starting from 0, a delta of 3 gives 3; a following
            // delta of -5 gives -2 in the field, which the next line clamps to 0 and stores back.
            Interlocked.Add(ref unreadMessageAmount, e.Data);
            UnreadMessageAmount = unreadMessageAmount >= 0 ? unreadMessageAmount : 0;
        }

        private void UpdateUserInfo()
        {
            var threadItem = new ThreadableItemViewModel
                {
                    TaskAction =
                        () =>
                            {
                                try
                                {
                                    // Fetches the profile by user id inside the task action. Any
                                    // failure is logged and leaves the previous values in place.
                                    var userData =  UserInfoManager.GetUserData(
                                        new UserIdInfo {UserId = CurrentUser.GetInstance.UserId});
                                    Nickname = userData.Nickname;
                                    HeadImage = userData.HeadImage;
                                    Signature = userData.Signature;
                                    FansNumber = userData.Fans;
                                }
                                catch (Exception ex)
                                {
                                    // The error is only logged; no dialog is shown, unlike the
                                    // order and certification views.
                                    string info = "获取个人账户信息时，发生错误：" + ex.Message;
                                    Log4NetLogger.GetInstance.Logger.Error(info);
                                }
                            }
                };
            threadItem.Run();
        }

        private List<List<MainMenuItem>> CreateMenus()
        {
            // Each inner list is one group of the menu, in display order. Titles are enum names,
            // so they must match the names the navigation receiver switches on.
            return new List<List<MainMenuItem>>
			       	{
			       		new List<MainMenuItem> {CreateMainMenuItem(DashboardViewType.个人账户)},
			       		new List<MainMenuItem> {CreateMainMenuItem(DashboardViewType.广播室), CreateMainMenuItem(DashboardViewType.其他合作方)},
			       		new List<MainMenuItem> {CreateMainMenuItem(DashboardViewType.投顾档案), CreateMainMenuItem(DashboardViewType.财富机会)},
			       		new List<MainMenuItem> {CreateMainMenuItem(DashboardViewType.私信), CreateMainMenuItem(DashboardViewType.个人理财)},
			       		new List<MainMenuItem> {CreateMainMenuItem(DashboardViewType.订单管理), CreateMainMenuItem(DashboardViewType.账户中心), CreateMainMenuItem(DashboardViewType.设置)}
			       	};
        }

        private MainMenuItem CreateMainMenuItem(DashboardViewType viewType)
        {
            // The command ignores its parameter; the lambda captures this item's own viewType, so
            // each item navigates to its own view.
            return new MainMenuItem
                {
                    Title = viewType.ToString(),
                    Command = new RelayCommand(para =>
                        {
                            NavigateToMenuItem(viewType);
                        })
                };
        }

        private void OnEnterRoom(object sender, GenericEventArgs<bool> e)
        {
            // Room entry always targets the 广播室 view. When e.Data is true, no extra parameter is
            // sent; otherwise BroadcastInfo's MyRoomManager travels with the message.
            var name = DashboardViewType.广播室.ToString();
            Messenger.Default.Send(new DashboardViewNavigateMessage(name, e.Data ? null : BroadcastInfo.GetInstance.MyRoomManager));
            // Keeps DisplayName in step with the view just requested, including when entry did not
            // start from a menu click.
            DisplayName = name;
        }

        private void NavigateToMenuItem(DashboardViewType viewType)
        {
            // Choosing 广播室 while not in a broadcast does not navigate directly. It asks
            // BroadcastInfo to enter a room, and the switch to the room view is left to
            // OnEnterRoom.
            if (viewType == DashboardViewType.广播室 && !BroadcastInfo.GetInstance.IsInBroadcast)
            {
                BroadcastInfo.GetInstance.RequestEnterRoom(null, string.Empty, null);
                return;
            }
            Messenger.Default.Send(new DashboardViewNavigateMessage(viewType.ToString(), null));
        }

        protected override void OnDispose()
        {
            // Detaches from the singletons; otherwise they would keep this instance reachable and
            // keep calling its handlers.
            MessageManager.GetInstance.ChangeUnreadMessageAmountHandler -= OnChangeUnreadMessageAmount;
            CurrentUser.GetInstance.UserInfoChangedHandler -= UpdateUserProfile;
            BroadcastInfo.GetInstance.EnterRoomHandler -= OnEnterRoom;
        }
    }
}
