using Privovex.Controls.Others;
using Privovex.Market.Views;
using Privovex.Message.ViewModels;
using Privovex.UserCenter.ViewModels.Account;
using Privovex.UserCenter.ViewModels.UserProfile;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Client.ViewModels
{
    /// <summary>
    /// 主窗口的界面切换：按 MainViewNavigateMessage 的目标显示模块主界面
    /// </summary>
    public class MainWindowViewModel : NavigateViewModelBase<MainViewNavigateMessage>
    {
        /// <summary>
        /// 行情界面，State 为股票代码
        /// </summary>
        public const string MarketView = "行情";

        public const string MessageView = "消息";

        public const string AccountView = "账户中心";

        public const string ProfileView = "设置";

        protected override void CreateView(string viewName)
        {
            switch (viewName)
            {
                case MarketView:
                    SetupView(viewName, new MarketControl());
                    break;
                case MessageView:
                    SetupView(viewName, new NavigateMainControlBase(), new MessageMainViewModel());
                    break;
                case AccountView:
                    SetupView(viewName, new NavigateMainControlBase(), new AccountMainViewModel());
                    break;
                case ProfileView:
                    SetupView(viewName, new NavigateMainControlBase(), new UserProfileMainViewModel());
                    break;
            }
        }

        protected override void OnNavigate(MainViewNavigateMessage message)
        {
            base.OnNavigate(message);
            var market = CurrentView as MarketControl;
            if (market != null && message.TargetView == MarketView)
            {
                market.NavigateToChart(message.State as string ?? "");
            }
        }
    }
}
