/*
 * Only loads its markup; the DataContext is assigned from outside this constructor.
 */
namespace Privovex.Dashboard.Views
{
    /// <summary>
    /// 左侧主菜单（DataContext 为 LeftNavigationMenuViewModel）：个人资料、未读私信数和各组菜单
    /// </summary>
    public partial class LeftNavigationMenuControl
    {
        public LeftNavigationMenuControl()
        {
            InitializeComponent();
        }
    }
}
