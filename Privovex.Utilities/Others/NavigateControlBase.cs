/*
 * A UserControl that adds only a plain DisplayName, with no change notification.
 */
using System.Windows.Controls;

namespace Privovex.Utilities.Others
{
    /// <summary>
    /// 可被导航的视图的基类
    /// </summary>
    public class NavigateControlBase : UserControl
    {
        public string DisplayName { get; set; }
    }
}
