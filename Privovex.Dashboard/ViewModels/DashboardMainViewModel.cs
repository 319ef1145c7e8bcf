/*
 * CreateView parses the requested name into a DashboardViewType and builds the matching control
 * and view model through SetupView. OnNavigate lets the base switch pages, then releases the page
 * just left. It removes that page from Views and disposes its DataContext if it is IDisposable, so
 * a revisit calls CreateView again. Finally it mirrors the current name into the left menu.
 */
using System;
using System.Windows;
using Privovex.Controls.Others;
using Privovex.Dashboard.ViewModels.OtherPartners;
using Privovex.Dashboard.ViewModels.Order;
using Privovex.Dashboard.ViewModels.UserCertification;
using Privovex.Dashboard.ViewModels.WealthPlan;
using Privovex.Dashboard.Views;
using Privovex.Dashboard.Others;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;

namespace Privovex.Dashboard.ViewModels
{
    /// <summary>
    /// 仪表盘：按 DashboardViewNavigateMessage 的目标（DashboardViewType 的名称）显示各模块的主界面，消息的 State 交给其 Activated；
    /// 当前页面可拒绝离开（ICleanView），离开的页面即释放，下次进入时重建。左侧主菜单随之标出当前页面。
    /// 主窗口已有的模块（账户中心、设置、操盘建议、私信、广播室）由主窗口显示，这里不建。
    /// </summary>
    public class DashboardMainViewModel : NavigateViewModelBase<DashboardViewNavigateMessage>
    {
        private readonly LeftNavigationMenuViewModel leftMenu;

        public DashboardMainViewModel(LeftNavigationMenuViewModel leftMenu)
        {
            this.leftMenu = leftMenu;
        }

        protected override void CreateView(string viewName)
        {
            DashboardViewType type;
            // A name that fails to parse creates nothing. A value that parses but matches no case,
            // such as the modules the main window shows, also falls through without a view.
            if (!Enum.TryParse(viewName, out type))
            {
                return;
            }
            switch (type)
            {
                case DashboardViewType.个人账户:
                    SetupView(viewName, new HomeControl());
                    break;
                case DashboardViewType.其他合作方:
                    // The same menu instance is given to the control and the view model. The
                    // message is sent after SetupView so the new module exists to receive it and
                    // opens its default menu entry.
                    var menu = new OtherPartnersNavigationMenuViewModel();
                    SetupView(viewName, new OtherPartnersMainControl(menu), new OtherPartnersMainViewViewModel(menu));
                    Messenger.Default.Send(new OtherPartnersViewNavigateMessage(menu.DefaultMenu, null));
                    break;
                case DashboardViewType.投顾档案:
                    SetupView(viewName, new NavigateMainControlBase(), new UserCertificationMainViewModel());
                    break;
                case DashboardViewType.财富机会:
                    SetupView(viewName, new NavigateMainControlBase(), new WealthPlanMainViewModel(MainViewType.Standalone));
                    break;
                // Both names build the same WealthPlanMainViewModel with its default argument,
                // unlike 财富机会, which passes Standalone.
                case DashboardViewType.个人理财:
                case DashboardViewType.财富计划:
                    SetupView(viewName, new NavigateMainControlBase(), new WealthPlanMainViewModel());
                    break;
                case DashboardViewType.订单管理:
                    SetupView(viewName, new NavigateMainControlBase(), new PlanOrderMainViewModel());
                    break;
            }
        }

        protected override void OnNavigate(DashboardViewNavigateMessage message)
        {
            // Captured before the base call, which replaces CurrentViewName and CurrentView.
            var previousName = CurrentViewName;
            var previousView = CurrentView;
            base.OnNavigate(message);
            // When the name is unchanged, the current page is kept and nothing is removed or
            // disposed.
            if (previousView != null && previousName != CurrentViewName)
            {
                Views.Remove(previousName);
                var page = previousView.DataContext as IDisposable;
                if (page != null)
                {
                    page.Dispose();
                }
            }
            // Runs on every navigation, including one that stays on the same page.
            leftMenu.DisplayName = CurrentViewName;
        }
    }
}
