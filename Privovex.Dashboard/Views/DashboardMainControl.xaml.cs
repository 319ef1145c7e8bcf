/*
 * Dashboard code-behind whose constructor only loads the markup-defined layout through
 * InitializeComponent.
 */
namespace Privovex.Dashboard.Views
{
    /// <summary>
    /// 仪表盘（DataContext 为 DashboardMainViewModel）：显示当前页面
    /// </summary>
    public partial class DashboardMainControl
    {
        public DashboardMainControl()
        {
            InitializeComponent();
        }
    }
}
