/*
 * Hosts the broadcast room module and switches between the room list and the room detail view
 * through BroadcastRoomNavigateMessage. Activation navigates to the list. Going back or disposing
 * first sends a shutdown message with CloseRoomMode.Quit for the module.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.Views;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class BroadcastRoomMainViewModel : NavigateViewModelBase<BroadcastRoomNavigateMessage>, IView
    {
        /// <summary>
        /// Name of this view, taken from the 广播室 member of OtherPartnersViewType.
        /// </summary>
        public static readonly string ViewName = OtherPartnersViewType.广播室.ToString();

        private RelayCommand goBackCommand;
        private bool isShowBack;

        /// <summary>
        /// 显示返回按钮
        /// </summary>
        public bool IsShowBack
        {
            get { return isShowBack; }
            set
            {
                if (isShowBack != value)
                {
                    isShowBack = value;
                    OnPropertyChanged("IsShowBack");
                }
            }
        }

        public ICommand GoBackCommand
        {
            get { return goBackCommand ?? (goBackCommand = new RelayCommand(OnGoBack)); }
        }

        #region IView Members

        public void Activated(object state)
        {
            // 激活直播间列表
            Messenger.Default.Send(new BroadcastRoomNavigateMessage(BroadcastRoomViewType.直播间列表.ToString(), null, false));
        }

        #endregion

        protected override void CreateView(string viewName)
        {
            BroadcastRoomViewType viewType;
            // A name that does not parse leaves viewType at the enum's default value. A view type
            // that matches neither case sets up no view.
            Enum.TryParse(viewName, out viewType);
            switch (viewType)
            {
                case BroadcastRoomViewType.直播间列表:
                    SetupView(viewName, new BroadcastRoomListControl());
                    break;
                case BroadcastRoomViewType.直播间详情:
                    // The detail view is the shared room control from BroadcastInfo rather than a
                    // new instance. It is told its parent module is BroadcastRoom before it is set
                    // up.
                    BroadcastInfo.GetInstance.CurrentBroadcastRoomControl.SetCurrentParentModule(
                        MainViewType.BroadcastRoom);
                    SetupView(viewName, BroadcastInfo.GetInstance.CurrentBroadcastRoomControl);
                    break;
            }
        }

        private void OnGoBack(object para)
        {
            // The room is shut down before navigating away. The navigation then targets None, with
            // state false and the back flag set.
            Messenger.Default.Send(new BroadcastRoomShuttingDownMessage(MainViewType.BroadcastRoom, CloseRoomMode.Quit));
            Messenger.Default.Send(new BroadcastRoomNavigateMessage(BroadcastRoomViewType.None.ToString(), false, true));
        }

        protected override void OnNavigate(BroadcastRoomNavigateMessage message)
        {
            // The base call runs first, so CurrentViewName already names the new view. The back
            // button shows only on the detail view.
            base.OnNavigate(message);
            IsShowBack = CurrentViewName == BroadcastRoomViewType.直播间详情.ToString();
        }

        protected override void OnDispose()
        {
            // 关闭直播间
            Messenger.Default.Send(new BroadcastRoomShuttingDownMessage(MainViewType.BroadcastRoom, CloseRoomMode.Quit));
            base.OnDispose();
        }
    }
}
