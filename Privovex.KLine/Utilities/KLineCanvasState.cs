/*
 * K-line request tracker that also keeps the period in use; InitData resets the tracker for a new
 * code and stores the period.
 */
namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// K线图的数据请求记录
    /// </summary>
    public class KLineCanvasState : CanvasStateBase
    {
        public int Period { get; private set; }

        public void InitData(string code, int period)
        {
            // Clears outstanding requests and sets the code; the period is set afterwards, outside
            // the lock.
            Reset(code);
            Period = period;
        }
    }
}
