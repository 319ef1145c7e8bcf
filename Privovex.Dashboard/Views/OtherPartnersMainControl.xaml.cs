/*
 * Loads its markup and gives only MenuPanel the shared menu as DataContext, leaving the control's
 * own DataContext unset here.
 */
using Privovex.Dashboard.ViewModels.OtherPartners;

namespace Privovex.Dashboard.Views
{
    /// <summary>
    /// 其他合作方：上方为其菜单（OtherPartnersNavigationMenuViewModel），下方为当前视图（DataContext 为 OtherPartnersMainViewViewModel）
    /// </summary>
    public partial class OtherPartnersMainControl
    {
        public OtherPartnersMainControl(OtherPartnersNavigationMenuViewModel menu)
        {
            InitializeComponent();
            MenuPanel.DataContext = menu;
        }
    }
}
