/*
 * Creates the room list view and hands the XAML Paging control to its view model, so the view
 * model can drive paging for the list.
 */
using Privovex.BroadcastRoom.ViewModels;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 直播间列表，双击进入直播间
    /// </summary>
    public partial class BroadcastRoomListControl
    {
        public BroadcastRoomListControl()
        {
            InitializeComponent();
            DataContext = new BroadcastRoomListViewModel(Paging);
        }
    }
}
