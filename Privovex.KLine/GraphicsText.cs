/*
 * Chart drawing object that renders one piece of text inside the rectangle from Start to End.
 * Changing the text or any font property remeasures it with TextSize.MeasureTextSize and resizes
 * the rectangle from its current top-left corner. The Align methods also remeasure, but move the
 * left edge to a given x. Drawing and measuring build the font from the same fields with the same
 * fallback family, so the drawn text matches the measured box. Hit testing and the two handles use
 * that same rectangle.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Privovex.KLine.Lib;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine
{
    /// <summary>
    /// 文字：Start 为左上角，End 为右下角；改变文字或字体时矩形按文字大小调整，左上角不动
    /// </summary>
    public class GraphicsText : GraphicsBase
    {
        /// <summary>
        /// 绘图区的左右边界
        /// </summary>
        private const double PlotLeft = 17;

        /// <summary>
        /// PlotLeft and PlotRight are used only when AlignToHorizontalCenter is asked to keep the
        /// text inside the plot.
        /// </summary>
        private const double PlotRight = 317;

        private string text;
        private double textFontSize;
        private string textFontFamilyName;
        private FontStyle textFontStyle;
        private FontWeight textFontWeight;
        private FontStretch textFontStretch;

        public GraphicsText(string text, double left, double top, double right, double bottom, Color foreground, double fontSize,
            string fontFamilyName, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double actualScale)
        {
            // Null text is stored as empty so measuring and drawing always get a string; the
            // constructor keeps the given rectangle without remeasuring.
            this.text = text ?? string.Empty;
            textFontSize = fontSize;
            textFontFamilyName = fontFamilyName;
            textFontStyle = fontStyle;
            textFontWeight = fontWeight;
            textFontStretch = fontStretch;
            CurrentChartChangeType = ChartChangeMode.DrawText;
            GraphicsObjectColor = foreground;
            GraphicsActualScale = actualScale;
            Start = new Point(left, top);
            End = new Point(right, bottom);
        }

        public override SynchronousGraphicsType SynchronousGraphicsType
        {
            get { return SynchronousGraphicsType.Text; }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                UpdateRectangle();
            }
        }

        public Color TextForeground
        {
            // Colour does not change the text size, so unlike the font setters this one does not
            // call UpdateRectangle.
            get { return GraphicsObjectColor; }
            set { GraphicsObjectColor = value; }
        }

        public double TextFontSize
        {
            get { return textFontSize; }
            set
            {
                textFontSize = value;
                UpdateRectangle();
            }
        }

        public string TextFontFamilyName
        {
            get { return textFontFamilyName; }
            set
            {
                textFontFamilyName = value;
                UpdateRectangle();
            }
        }

        public FontStyle TextFontStyle
        {
            get { return textFontStyle; }
            set
            {
                textFontStyle = value;
                UpdateRectangle();
            }
        }

        public FontWeight TextFontWeight
        {
            get { return textFontWeight; }
            set
            {
                textFontWeight = value;
                UpdateRectangle();
            }
        }

        public FontStretch TextFontStretch
        {
            get { return textFontStretch; }
            set
            {
                textFontStretch = value;
                UpdateRectangle();
            }
        }

        public double Left
        {
            // Left, Top, Right and Bottom take the min or max of both corners, so they stay
            // correct even if Start and End were given the other way round.
            get { return Math.Min(Start.X, End.X); }
        }

        public double Top
        {
            get { return Math.Min(Start.Y, End.Y); }
        }

        public double Right
        {
            get { return Math.Max(Start.X, End.X); }
        }

        public double Bottom
        {
            get { return Math.Max(Start.Y, End.Y); }
        }

        /// <summary>
        /// 按文字大小调整矩形，左上角不动
        /// </summary>
        public void UpdateRectangle()
        {
            // Keeps Left and, through SetRectangle, Top, and sets the width and height to the
            // measured text size.
            SetRectangle(Left, MeasureText());
        }

        /// <summary>
        /// 右边对齐到 x
        /// </summary>
        public void AlignToRight(double x)
        {
            // For example, a measured width of 40 and x = 200 give a left edge of 160.
            var size = MeasureText();
            SetRectangle(x - size.Width, size);
        }

        /// <summary>
        /// 左边对齐到 x
        /// </summary>
        public void AlignToLeft(double x)
        {
            SetRectangle(x, MeasureText());
        }

        /// <summary>
        /// 以 centerX 为中心水平对齐，左边不小于 minLeft；keepInPlot 为 true 时不超出绘图区的左右边界
        /// </summary>
        public void AlignToHorizontalCenter(double centerX, double minLeft, bool keepInPlot)
        {
            var size = MeasureText();
            // For example, centerX 100, width 60 and minLeft 0 give left 70. With keepInPlot the
            // left edge is then held between 17 and 317 - 60 = 257.
            double left = Math.Max(centerX - size.Width / 2, minLeft);
            if (keepInPlot)
            {
                // If the text is wider than 300, the upper bound falls below PlotLeft and the
                // outer Max wins. A width of 320 gives 17, so the text starts at the left edge and
                // runs past the right one.
                left = Math.Max(Math.Min(left, PlotRight - size.Width), PlotLeft);
            }

            SetRectangle(left, size);
        }

        public override bool Contains(Point point)
        {
            // A Rect built from two points orders the corners itself, so hit testing works
            // whichever corner comes first.
            return new Rect(Start, End).Contains(point);
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            return new Rect(Start, End).IntersectsWith(rectangle);
        }

        public override Point GetHandle(int handleNumber)
        {
            // Handle 1 is the Start corner; every other number gives End.
            return handleNumber == 1 ? Start : End;
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return new PropertiesGraphicsText(this);
        }

        public override void Draw(DrawingContext drawingContext)
        {
            var formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, CreateTypeface(),
                textFontSize, new SolidColorBrush(ObjectColor), VisualTreeHelper.GetDpi(this).PixelsPerDip);
            // The text is drawn from the normalised top-left corner.
            drawingContext.DrawText(formattedText, new Point(Left, Top));

            // 选中时画出虚线边框
            if (IsSelected)
            {
                // The pen width is divided by GraphicsActualScale; at scale 2 the dashed border is
                // 0.5 wide.
                var pen = new Pen(new SolidColorBrush(ObjectColor), 1 / GraphicsActualScale) { DashStyle = DashStyles.Dash };
                drawingContext.DrawRectangle(null, pen, new Rect(Start, End));
            }

            base.Draw(drawingContext);
        }

        private Typeface CreateTypeface()
        {
            // Uses the same fallback family as MeasureText, so measurement and drawing use one
            // font.
            return new Typeface(new FontFamily(textFontFamilyName ?? "宋体"), textFontStyle, textFontWeight, textFontStretch);
        }

        private Size MeasureText()
        {
            return TextSize.MeasureTextSize(text, new FontFamily(textFontFamilyName ?? "宋体"), textFontStyle, textFontWeight,
                textFontStretch, textFontSize);
        }

        private void SetRectangle(double left, Size size)
        {
            // Top is read before Start changes, because Top is computed from Start and End.
            double top = Top;
            Start = new Point(left, top);
            End = new Point(left + size.Width, top + size.Height);
        }
    }
}
