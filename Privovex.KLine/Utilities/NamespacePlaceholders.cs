// SynchronizationManager.cs 引用了以下命名空间，其中没有用到的类型；声明它们只为使引用成立

namespace Privovex.KLine.KChart.KChart
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Privovex.KLine.KChart.KChartDrawing
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Privovex.DataHub.ModelData
{
    // DataHub 中没有此命名空间，只在本项目内声明以满足 SynchronizationManager.cs 的引用
    internal static class NamespacePlaceholder
    {
    }
}
