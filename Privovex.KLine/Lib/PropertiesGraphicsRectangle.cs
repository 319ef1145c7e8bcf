/*
 * Keeps a drawn rectangle for XML saving; it needs no fields beyond the common ones and splits
 * Start and End into corner coordinates when rebuilding.
 */
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// GraphicsRectangle 的可序列化副本；Start 为左上角，End 为右下角
    /// </summary>
    public class PropertiesGraphicsRectangle : PropertiesGraphicsCommon
    {
        public PropertiesGraphicsRectangle()
        {
        }

        /// <summary>
        /// There is nothing rectangle-specific to copy; Start, End, width, color and scale all come
        /// from the base.
        /// </summary>
        public PropertiesGraphicsRectangle(GraphicsRectangle graphics)
            : base(graphics)
        {
        }

        public override GraphicsBase CreateGraphics()
        {
            // Start and End are passed as separate X and Y values, in the order left, top, right,
            // bottom.
            return Restore(new GraphicsRectangle(Start.X, Start.Y, End.X, End.Y, LineWidth, Line.ParseColor(ObjectColor), ActualScale));
        }
    }
}
