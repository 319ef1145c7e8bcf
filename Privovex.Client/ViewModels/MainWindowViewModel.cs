/*
 * Routes main-window navigation: each MainViewNavigateMessage names a module view, and CreateView
 * builds that view when the base class asks for it. DashboardViewNavigateMessage requests are
 * translated into main-view messages and resent. Modules the main window hosts itself (account,
 * settings, forecasts, messages, broadcast room) are shown there, and any other dashboard target
 * falls back to the dashboard. Topic messages are unwrapped to their inner module. The market view
 * also moves its chart to the stock code carried as State.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.BroadcastRoom.Views;
using Privovex.Controls.Others;
using Privovex.Dashboard.ViewModels;
using Privovex.Dashboard.Views;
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

        /// <summary>
        /// 仪表盘：其中的页面按 DashboardViewNavigateMessage 切换
        /// </summary>
        public static readonly string DashboardView = MainViewType.Dashboard.ToString();

        public MainWindowViewModel()
        {
            // The menu must exist before the dashboard view model, which receives it.
            Menu = new LeftNavigationMenuViewModel();
            // Only the dashboard is set up in the constructor; every other view waits for
            // CreateView.
            SetupView(DashboardView, new DashboardMainControl(), new DashboardMainViewModel(Menu));
            // Every dashboard navigation message is converted and resent as a main-view message,
            // so it reaches OnNavigate here.
            Messenger.Default.Register<DashboardViewNavigateMessage>(this, message => Messenger.Default.Send(ToMainView(message)));
        }

        /// <summary>
        /// 左侧主菜单
        /// </summary>
        public LeftNavigationMenuViewModel Menu { get; private set; }

        /// <summary>
        /// 主菜单和各模块发出的仪表盘导航消息：主窗口已有的模块在主窗口中显示（State 交给它），其余转到仪表盘，由仪表盘显示其页面
        /// </summary>
        private static MainViewNavigateMessage ToMainView(DashboardViewNavigateMessage message)
        {
            DashboardViewType type;
            // If the target is not a DashboardViewType name, TryParse leaves type at the enum's
            // default value, and the switch treats it as that member.
            Enum.TryParse(message.TargetView, out type);
            switch (type)
            {
                case DashboardViewType.账户中心:
                    return new MainViewNavigateMessage(AccountView, message.State);
                case DashboardViewType.我的账户:
                    // 账户中心的“我的账户”页
                    return new MainViewNavigateMessage(AccountView, new NavigateMessage(message.TargetView));
                case DashboardViewType.设置:
                    return new MainViewNavigateMessage(ProfileView, message.State);
                case DashboardViewType.操盘建议:
                    return new MainViewNavigateMessage(ForecastView, message.State);
                case DashboardViewType.私信:
                    return new MainViewNavigateMessage(MessageView, message.State);
                case DashboardViewType.广播室:
                // Both targets open the broadcast room module with the original State.
                case DashboardViewType.直播管理:
                    return new MainViewNavigateMessage(BroadcastRoomMainViewModel.ViewName, message.State);
                default:
                    // Every other dashboard page resolves to the dashboard view with no State.
                    return new MainViewNavigateMessage(DashboardView, null);
            }
        }

        protected override void CreateView(string viewName)
        {
            // Only compile-time constants can be case labels, so ForecastView and the broadcast
            // room view name are compared in the default branch.
            switch (viewName)
            {
                case MarketView:
                    // The market view uses its own control and no view model.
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
                    // A name that matches nothing creates no view.
                    break;
            }
        }

        protected override void OnNavigate(MainViewNavigateMessage message)
        {
            // 我的或他人的主题：State 为 NavigateMessage(模块, NavigateMessage(详情, id))，转到该模块
            var topic = message.State as NavigateMessage;
            // Topic targets are redirected only when State is a NavigateMessage; any other State
            // falls through to normal navigation.
            if ((message.TargetView == MainViewType.MyTopic.ToString() || message.TargetView == MainViewType.TopicDetail.ToString()) && topic != null)
            {
                // 财富计划在仪表盘中
                if (topic.TargetView == DashboardViewType.WealthPlan.ToString())
                {
                    // Wealth plan pages are resent as a dashboard message instead; the
                    // constructor's handler turns that message into a switch to the dashboard
                    // view.
                    Messenger.Default.Send(new DashboardViewNavigateMessage(topic.TargetView, topic.State));
                    return;
                }
                // Recurses with the inner target; for example, an inner NavigateMessage for
                // MarketView with a code as State ends in the market branch below.
                OnNavigate(new MainViewNavigateMessage(topic.TargetView, topic.State));
                return;
            }

            base.OnNavigate(message);
            // After the base navigation, the chart moves to the State code, or to an empty string
            // when State is not a string. This happens only when the current view is the market
            // control and the target was the market view.
            var market = CurrentView as MarketControl;
            if (market != null && message.TargetView == MarketView)
            {
                market.NavigateToChart(message.State as string ?? "");
            }
        }
    }
}
