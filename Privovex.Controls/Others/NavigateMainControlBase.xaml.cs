namespace Privovex.Controls.Others
{
    /// <summary>
    /// 模块主界面：上方为视图菜单和返回按钮，下方为当前视图（DataContext 为 MainViewModelBase）
    /// </summary>
    public partial class NavigateMainControlBase
    {
        public NavigateMainControlBase()
        {
            InitializeComponent();
        }
    }
}
