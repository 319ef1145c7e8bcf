using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Client.ViewModels
{
    /// <summary>
    /// 主窗口的界面切换：按 MainViewNavigateMessage 的目标显示模块主界面
    /// </summary>
    public class MainWindowViewModel : NavigateViewModelBase<MainViewNavigateMessage>
    {
    }
}
