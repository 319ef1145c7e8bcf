/*
 * Serializes an ellipse and rebuilds it from its stored corners, line width, parsed color and
 * scale, then lets the shared Restore apply its id, types and data positions.
 */
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// GraphicsEllipse 的可序列化副本；Start 为外接矩形的左上角，End 为右下角
    /// </summary>
    public class PropertiesGraphicsEllipse : PropertiesGraphicsCommon
    {
        public PropertiesGraphicsEllipse()
        {
        }

        public PropertiesGraphicsEllipse(GraphicsEllipse graphics)
            : base(graphics)
        {
        }

        public override GraphicsBase CreateGraphics()
        {
            return Restore(new GraphicsEllipse(Start.X, Start.Y, End.X, End.Y, LineWidth, Line.ParseColor(ObjectColor), ActualScale));
        }
    }
}
