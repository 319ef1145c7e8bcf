/*
 * Builds the other-partners navigation menu as a single group of three items. Their titles are
 * OtherPartnersViewType names. Their commands send an OtherPartnersViewNavigateMessage with that
 * name through the MvvmLight messenger, the message type that OtherPartnersMainViewViewModel is
 * built to handle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Privovex.Dashboard.Others;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;

namespace Privovex.Dashboard.ViewModels.OtherPartners
{
    public class OtherPartnersNavigationMenuViewModel : ViewModelBase
    {
        private ReadOnlyCollection<List<MainMenuItem>> menus;
        public OtherPartnersNavigationMenuViewModel()
        {
            // Reading Menus here builds the cache; the default is the first item of the first
            // group, 交易预告.
            DefaultMenu = Menus[0][0].Title;
        }

        public ReadOnlyCollection<List<MainMenuItem>> Menus
        {
            get
            {
                // Built once on first access and reused afterwards.
                if (menus == null)
                {
                    List<List<MainMenuItem>>  items = CreateMenus();
                    menus = new ReadOnlyCollection<List<MainMenuItem>>(items);
                }

                return menus;
            }
        }

        public string DefaultMenu { get; private set; }

        private List<List<MainMenuItem>> CreateMenus()
        {
            return new List<List<MainMenuItem>>
			       	{
			       		new List<MainMenuItem> {CreateMainMenuItem(OtherPartnersViewType.交易预告), CreateMainMenuItem(OtherPartnersViewType.广播室), CreateMainMenuItem(OtherPartnersViewType.财富计划)},
					};
        }

        private MainMenuItem CreateMainMenuItem(OtherPartnersViewType viewType)
        {
            // The command ignores its parameter; each lambda captures its own viewType.
            return new MainMenuItem
                {
                    Title = viewType.ToString(),
                    Command = new RelayCommand(para =>
                    {
                        NavigateToMenuItem(viewType);
                    })
                };
        }

        private void NavigateToMenuItem(OtherPartnersViewType viewType)
        {
            // Sends null as the extra parameter, so the target view receives no state from the
            // menu.
            Messenger.Default.Send(new OtherPartnersViewNavigateMessage(viewType.ToString(), null));
        }
    }
}
