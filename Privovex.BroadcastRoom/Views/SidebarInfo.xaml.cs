/*
 * Gives the view model a reference back to this control and exposes the same instance as both
 * DataContext and ViewModel, so bindings and callers share one state.
 */
using Privovex.BroadcastRoom.ViewModels;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 直播间的观众
    /// </summary>
    public partial class SidebarInfo
    {
        public SidebarInfo()
        {
            InitializeComponent();
            DataContext = ViewModel = new SidebarInfoViewModel(this);
        }

        public SidebarInfoViewModel ViewModel { get; private set; }
    }
}
