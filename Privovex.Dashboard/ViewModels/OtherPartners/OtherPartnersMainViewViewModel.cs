/*
 * Switches the content of the other-partners area between three views, each built in CreateView
 * from its OtherPartnersViewType name. Navigation messages go through OnNavigate. It first closes
 * an open broadcast room, then lets the base class change the view, and finally copies the new
 * view name into the shared navigation menu view model so the menu reflects the current choice.
 */
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.BroadcastRoom.Views;
using Privovex.Controls.Others;
using Privovex.Dashboard.Others;
using Privovex.Dashboard.Views;
using Privovex.Dashboard.ViewModels.WealthPlan;
using Privovex.Forecast.ViewModels;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;

namespace Privovex.Dashboard.ViewModels.OtherPartners
{
    public class OtherPartnersMainViewViewModel : NavigateViewModelBase<OtherPartnersViewNavigateMessage>
    {
        private readonly OtherPartnersNavigationMenuViewModel navigationMenuViewModel;

        public OtherPartnersMainViewViewModel(OtherPartnersNavigationMenuViewModel navigationViewModel)
        {
            navigationMenuViewModel = navigationViewModel;
        }

        protected override void CreateView(string viewName)
        {
            OtherPartnersViewType type;
            // The TryParse result is ignored. An unknown name leaves type as
            // default(OtherPartnersViewType), so it lands in whichever case matches that value, if
            // any.
            System.Enum.TryParse<OtherPartnersViewType>(viewName, out type);
            switch (type)
            {
                case OtherPartnersViewType.交易预告:
                {
                    SetupView(viewName, new NavigateMainControlBase(),
                              new ForecastsMainViewModel(MainViewType.首页));
                    break;
                }
                case OtherPartnersViewType.广播室:
                {
                    SetupView(viewName, new BroadcastRoomMainControl(), new BroadcastRoomMainViewModel());
                    break;
                }
                case OtherPartnersViewType.财富计划:
                {
                    SetupView(viewName, new NavigateMainControlBase(),
                              new WealthPlanMainViewModel(MainViewType.Standalone));
                    break;
                }
            }
        }

        protected override void OnNavigate(OtherPartnersViewNavigateMessage message)
        {
            // Leaving the broadcast room first sends a shutdown message in normal-exit mode,
            // before the base class swaps the view away.
            if (CurrentViewName == BroadcastRoomMainViewModel.ViewName)
            {
                Messenger.Default.Send(new BroadcastRoomShuttingDownMessage(MainViewType.OtherPartners, CloseRoomMode.正常退出房间));
            }

            base.OnNavigate(message);

            // Runs after base.OnNavigate so it picks up the view name just switched to.
            navigationMenuViewModel.DisplayName = CurrentViewName;
        }
    }
}
