/*
 * Loads its markup first, because HomeViewModel needs the markup's GridPagingBar, which exists
 * only afterwards.
 */
using Privovex.Dashboard.ViewModels;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views
{
    /// <summary>
    /// 首页：个人资料、账户、订单概况、我的直播间及其课程、我的计划的股票、最近会话
    /// </summary>
    public partial class HomeControl : NavigateControlBase
    {
        public HomeControl()
        {
            InitializeComponent();
            DataContext = new HomeViewModel(GridPagingBar);
        }
    }
}
