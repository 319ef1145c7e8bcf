/*
 * Each endpoint pairs a long timestamp with a float Y value.
 */
namespace Privovex.Models
{
    /// <summary>
    /// 线的数据模型。
    /// </summary>
    public struct LineData
    {
        public long EndTimeStamp;

        public float EndY;

        public long StartTimeStamp;

        public float StartY;
    }
}
