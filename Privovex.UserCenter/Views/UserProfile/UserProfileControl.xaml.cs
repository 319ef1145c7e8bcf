/*
 * Profile view code-behind that only loads its XAML; the host must supply DataContext.
 */
using Privovex.Utilities.Others;

namespace Privovex.UserCenter.Views.UserProfile
{
    public partial class UserProfileControl : NavigateControlBase
    {
        public UserProfileControl()
        {
            InitializeComponent();
        }
    }
}
