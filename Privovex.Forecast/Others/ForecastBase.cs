/*
 * Gives every forecast sub-view a shared UserControl base that records which ForecastViewType it
 * shows.
 */
using Privovex.Utilities.Others;
using Privovex.DataHub.User;
using System.Windows.Controls;

namespace Privovex.Forecast.Others
{
    /// <summary>
    /// 意见建议子视图基类, 针对所有子视图属性或功能的公用抽象。
    /// </summary>
    public class ForecastBase : UserControl
    {
        public ForecastViewType ViewType { get; set; }
    }
}
