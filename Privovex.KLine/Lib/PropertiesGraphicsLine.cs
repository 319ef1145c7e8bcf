/*
 * Keeps a drawn line as plain properties that can be saved as XML and rebuilds a line from them.
 * The constructor copies the dotted flag on top of the common fields, and CreateGraphics builds a
 * new line and hands it to Restore.
 */
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// GraphicsLine 的可序列化副本
    /// </summary>
    public class PropertiesGraphicsLine : PropertiesGraphicsCommon
    {
        public PropertiesGraphicsLine()
        {
        }

        public PropertiesGraphicsLine(GraphicsLine graphics)
            : base(graphics)
        {
            // The dotted style is the only line-specific state kept; everything else comes from
            // the base copy.
            IsDottedLine = graphics.IsDottedLine;
        }

        public bool IsDottedLine { get; set; }

        public override GraphicsBase CreateGraphics()
        {
            // ObjectColor is stored as text, so it is parsed back into a color here; the dotted
            // flag is set through an initializer rather than a constructor argument.
            return Restore(new GraphicsLine(Start, End, LineWidth, Line.ParseColor(ObjectColor), ActualScale) { IsDottedLine = IsDottedLine });
        }
    }
}
