/*
 * Only loads the XAML; the view model and all behavior come from whoever sets the DataContext.
 */
namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 创建或修改自己的直播间，DataContext 为 BroadcastRoomSettingViewModel
    /// </summary>
    public partial class BroadcastRoomSettingControl
    {
        public BroadcastRoomSettingControl()
        {
            InitializeComponent();
        }
    }
}
