using Privovex.Controls.Others;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 直播间模块的主界面：返回按钮和当前视图（DataContext 为 BroadcastRoomMainViewModel）
    /// </summary>
    public class BroadcastRoomMainControl : NavigateMainControlBase
    {
    }
}
