/*
 * Resets the shared canvas state for a new stock code through CanvasStateBase.Reset.
 */
namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 分时图的数据请求记录
    /// </summary>
    public class TimeSharingCanvasState : CanvasStateBase
    {
        public void InitData(string code)
        {
            Reset(code);
        }
    }
}
