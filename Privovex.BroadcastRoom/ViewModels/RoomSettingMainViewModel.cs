/*
 * Builds the settings screen. Init fills the menu with a single 直播间设置 item, then the constructor
 * registers a BroadcastRoomSettingControl with a new BroadcastRoomSettingViewModel under that same
 * name, so the menu title and view key match.
 */
using System.Collections.ObjectModel;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.Views;
using Privovex.Utilities.Common;
using Privovex.Models.Other;
using Privovex.Models.GlobalDefines;

namespace Privovex.BroadcastRoom.ViewModels
{
    /// <summary>
    /// 客户端设置的主界面。
    /// </summary>
    public class RoomSettingMainViewModel : MainViewModelBase<RoomSettingNavigateMessage>
    {
        public RoomSettingMainViewModel()
        {
            Init();
            SetupView(RoomSettingViewType.直播间设置.ToString(), new BroadcastRoomSettingControl(), new BroadcastRoomSettingViewModel());
       
        }

        private void  Init()
        {
            MenuItems = new ObservableCollection<MainMenuItem>() { new MainMenuItem() { Title = RoomSettingViewType.直播间设置.ToString(), } };
        }
    }
}
