/*
 * Hosts the wealth plan area in two modes. Dashboard mode gets a two-item menu, the user's own
 * plan list and the publish form. Standalone mode shows the full plan list without a menu. Both
 * modes register the details view, which gets true only in Dashboard mode. Activated chooses each
 * mode's default view and hands navigation to MainViewModelBase. OnNavigate refuses to open the
 * publish form unless the user qualifies, and hides the menu on the details view and in Standalone
 * mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Privovex.Dashboard.Others;
using Privovex.Dashboard.Views.WealthPlan;
using Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using Privovex.UserCenter.Others;

namespace Privovex.Dashboard.ViewModels.WealthPlan
{
    public class WealthPlanMainViewModel : MainViewModelBase<WealthPlanNavigateMessage>
    {
        public WealthPlanMainViewModel(MainViewType mainViewType = MainViewType.Dashboard)
        {
            CurrentMainViewType = mainViewType;
            Init();
            if (mainViewType == MainViewType.Dashboard)
            {
                SetupView(WealthPlanViewType.我的财富计划.ToString(), new WealthPlanListControl(WealthPlanType.我发布的));
                SetupView(PublishWealthPlanViewModel.ViewName, new PublishWealthPlanControl());
            }
            else if (mainViewType == MainViewType.Standalone)
            {
                SetupView(DashboardViewType.财富计划.ToString(), new WealthPlanListControl(WealthPlanType.全部));
            }
            // Registered in every mode; the flag passed to the details view model is true only for
            // Dashboard.
            SetupView(WealthPlanDetailsViewModel.ViewName, new WealthPlanDetailsControl(), new WealthPlanDetailsViewModel(mainViewType == MainViewType.Dashboard));
        }

        private MainViewType CurrentMainViewType { get; set; }

        /// <summary>
        /// Modes other than Dashboard and Standalone return before anything is activated.
        /// </summary>
        public override void Activated(object state)
        {
            string activateMainViewName;
            switch (CurrentMainViewType)
            {
                case MainViewType.Dashboard:
                    activateMainViewName = WealthPlanViewType.我的财富计划.ToString();
                    break;
                case MainViewType.Standalone:
                    activateMainViewName = DashboardViewType.财富计划.ToString();
                    break;
                default:
                    return;
            }
            // With no state given, it builds a navigation message to the mode's default view. With
            // a state given, it sets the default view as current and passes the state through to
            // the base.
            if (state == null)
            {
                state = new WealthPlanNavigateMessage(activateMainViewName, null, false);
            }
            else
            {
                CurrentViewName = activateMainViewName;
            }
            base.Activated(state);
        }

        protected override void OnNavigate(WealthPlanNavigateMessage message)
        {
            // If QualificationHelper.QualificateUserInfo returns false, the navigation is dropped
            // and the current view stays.
            if (message.TargetView == WealthPlanViewType.发布财富计划.ToString() &&
                !QualificationHelper.QualificateUserInfo())
            {
                return;
            }
            base.OnNavigate(message);
            WealthPlanViewType targetView;
            // A target name that is not a WealthPlanViewType fails TryParse. In Dashboard mode
            // that leaves the menu shown.
            if ((Enum.TryParse(message.TargetView, out targetView) && targetView == WealthPlanViewType.财富计划详情) ||
                CurrentMainViewType == MainViewType.Standalone)
            {
                IsShowViewMenu = false;
            }
            else
            {
                IsShowViewMenu = true;
            }
        }

        private void Init()
        {
            // Standalone mode builds no menu items here.
            if (CurrentMainViewType == MainViewType.Dashboard)
            {
                MenuItems = new ObservableCollection<MainMenuItem>
                {
                    new MainMenuItem
                    {
                        Title = WealthPlanViewType.我的财富计划.ToString()
                    },
                    new MainMenuItem
                    {
                        Title = WealthPlanViewType.发布财富计划.ToString()
                    }
                };
            }
        }
    }
}
