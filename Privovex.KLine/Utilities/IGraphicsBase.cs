using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 表示图形实体对象的基接口（不序列化）
    /// </summary>
    public interface IGraphicsBase
    {
        /// <value>获取或设置标识</value>
        int Id { get; set; }

        /// <value>当前图形随图表变动的方式</value>
        ChartChangeMode CurrentChartChangeType { get; set; }
    }
}
