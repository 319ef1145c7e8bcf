using Privovex.BroadcastRoom.ViewModels;
using Privovex.BroadcastRoom.Views;
using Privovex.Controls.Others;
using Privovex.Forecast.ViewModels;
using Privovex.Models.GlobalDefines;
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

        public const string RoomSettingView = "直播间设置";

        /// <summary>
        /// 操盘建议模块
        /// </summary>
        public static readonly string ForecastView = DashboardViewType.操盘建议.ToString();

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
                case RoomSettingView:
                    SetupView(viewName, new NavigateMainControlBase(), new RoomSettingMainViewModel());
                    break;
                default:
                    if (viewName == ForecastView)
                    {
                        SetupView(viewName, new NavigateMainControlBase(), new ForecastsMainViewModel());
                    }
                    else if (viewName == BroadcastRoomMainViewModel.ViewName)
                    {
                        SetupView(viewName, new BroadcastRoomMainControl(), new BroadcastRoomMainViewModel());
                    }
                    break;
            }
        }

        protected override void OnNavigate(MainViewNavigateMessage message)
        {
            // 我的或他人的主题：State 为 NavigateMessage(模块, NavigateMessage(详情, id))，转到该模块
            var topic = message.State as NavigateMessage;
            if ((message.TargetView == MainViewType.MyTopic.ToString() || message.TargetView == MainViewType.TopicDetail.ToString()) && topic != null)
            {
                OnNavigate(new MainViewNavigateMessage(topic.TargetView, topic.State));
                return;
            }

            base.OnNavigate(message);
            var market = CurrentView as MarketControl;
            if (market != null && message.TargetView == MarketView)
            {
                market.NavigateToChart(message.State as string ?? "");
            }
        }
    }
}
