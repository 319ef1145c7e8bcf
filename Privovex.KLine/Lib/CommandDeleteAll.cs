/*
 * Deletes every UserPaint graphic by passing CommandDelete a filter that accepts all of them.
 */
namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 删除所有用户绘制的图形；须在删除之前创建
    /// </summary>
    public class CommandDeleteAll : CommandDelete
    {
        public CommandDeleteAll(DrawingCanvas drawingCanvas)
            : base(drawingCanvas, g => true)
        {
        }
    }
}
