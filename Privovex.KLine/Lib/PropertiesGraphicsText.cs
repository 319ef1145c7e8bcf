/*
 * Keeps drawn text as plain properties for XML saving. Color and font style, weight and stretch
 * are WPF values, so they are stored with ToString and parsed back with Line.ParseColor and
 * FontConversions when CreateGraphics rebuilds the text. Text, the four box edges, size and family
 * name are copied as they are.
 */
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// GraphicsText 的可序列化副本；字体样式存为文字
    /// </summary>
    public class PropertiesGraphicsText : PropertiesGraphicsCommon
    {
        public PropertiesGraphicsText()
        {
        }

        public PropertiesGraphicsText(GraphicsText graphics)
            : base(graphics)
        {
            Text = graphics.Text;
            // The four edges are kept as separate numbers rather than as a Rect.
            Left = graphics.Left;
            Top = graphics.Top;
            Right = graphics.Right;
            Bottom = graphics.Bottom;
            // Stored as text because the XML copy holds strings; CreateGraphics turns it back into
            // a color with Line.ParseColor.
            TextForeground = graphics.TextForeground.ToString();
            TextFontSize = graphics.TextFontSize;
            TextFontFamilyName = graphics.TextFontFamilyName;
            // For WPF font values ToString gives names such as Normal or Bold, which
            // FontConversions reads back when the text is rebuilt.
            TextFontStyle = graphics.TextFontStyle.ToString();
            TextFontWeight = graphics.TextFontWeight.ToString();
            TextFontStretch = graphics.TextFontStretch.ToString();
        }

        public string Text { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public string TextForeground { get; set; }

        public double TextFontSize { get; set; }

        public string TextFontFamilyName { get; set; }

        public string TextFontStyle { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStretch { get; set; }

        public override GraphicsBase CreateGraphics()
        {
            // The arguments follow the same order the text tool uses when it creates text:
            // content, box, color, size, family, style, weight, stretch, scale.
            return Restore(new GraphicsText(Text, Left, Top, Right, Bottom, Line.ParseColor(TextForeground), TextFontSize, TextFontFamilyName,
                FontConversions.FontStyleFromString(TextFontStyle),
                FontConversions.FontWeightFromString(TextFontWeight),
                FontConversions.FontStretchFromString(TextFontStretch),
                ActualScale));
        }
    }
}
