/*
 * Serializable copy of a user-placed text box used for synchronization, built the same way as
 * Line. The constructor copies id, corners, content, color and font settings from a GraphicsText;
 * CreateGraphics rebuilds one, and Update and Move change the copy. Font style, weight and stretch
 * travel as their ToString text and are parsed back with FontConversions. Corner points are cloned
 * through Line.CopyIndex, so the text box and its copy share no PointToIndex.
 */
using System.Runtime.Serialization;
using Privovex.KLine.Lib;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 文字图形的同步副本
    /// </summary>
    [DataContract]
    public class Text : ISynchronousGraphics
    {
        public Text()
        {
        }

        public Text(GraphicsText graphics)
        {
            Id = graphics.Id;
            CurrentChartChangeType = graphics.CurrentChartChangeType;
            StartIndex = Line.CopyIndex(graphics.StartIndex);
            EndIndex = Line.CopyIndex(graphics.EndIndex);
            Content = graphics.Text;
            // Uses the same color text format that Line.ParseColor reads back in CreateGraphics.
            Foreground = graphics.TextForeground.ToString();
            TextFontSize = graphics.TextFontSize;
            TextFontFamilyName = graphics.TextFontFamilyName;
            TextFontStyle = graphics.TextFontStyle.ToString();
            TextFontWeight = graphics.TextFontWeight.ToString();
            TextFontStretch = graphics.TextFontStretch.ToString();
        }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// 由所在的列表决定，不单独传送
        /// </summary>
        public ChartChangeMode CurrentChartChangeType { get; set; }

        /// <summary>
        /// 文字框左上角
        /// </summary>
        [DataMember]
        public PointToIndex StartIndex { get; set; }

        /// <summary>
        /// 文字框右下角
        /// </summary>
        [DataMember]
        public PointToIndex EndIndex { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string Foreground { get; set; }

        [DataMember]
        public double TextFontSize { get; set; }

        [DataMember]
        public string TextFontFamilyName { get; set; }

        [DataMember]
        public string TextFontStyle { get; set; }

        [DataMember]
        public string TextFontWeight { get; set; }

        [DataMember]
        public string TextFontStretch { get; set; }

        public GraphicsBase CreateGraphics()
        {
            // The box starts with zero coordinates and is placed by the copied StartIndex and
            // EndIndex. The mode is always DrawText, whatever CurrentChartChangeType holds.
            var graphics = new GraphicsText(Content, 0, 0, 0, 0, Line.ParseColor(Foreground), TextFontSize, TextFontFamilyName,
                FontConversions.FontStyleFromString(TextFontStyle),
                FontConversions.FontWeightFromString(TextFontWeight),
                FontConversions.FontStretchFromString(TextFontStretch),
                DrawingCanvas.CurrentActualScale)
            {
                Id = Id,
                CurrentChartChangeType = ChartChangeMode.DrawText,
                CurrentGraphicsType = GraphicsType.UserPaint,
                StartIndex = Line.CopyIndex(StartIndex),
                EndIndex = Line.CopyIndex(EndIndex)
            };
            return graphics;
        }

        public void Update(ISynchronousGraphics graphics)
        {
            // Only a Text is accepted; a Line or any other type throws InvalidCastException. Id is
            // not changed.
            var text = (Text)graphics;
            StartIndex = Line.CopyIndex(text.StartIndex);
            EndIndex = Line.CopyIndex(text.EndIndex);
            Content = text.Content;
            Foreground = text.Foreground;
            TextFontSize = text.TextFontSize;
            TextFontFamilyName = text.TextFontFamilyName;
            TextFontStyle = text.TextFontStyle;
            TextFontWeight = text.TextFontWeight;
            TextFontStretch = text.TextFontStretch;
        }

        public void Move(int offset)
        {
            // Both corners take the same offset, as in Line.Move.
            KLineState.MoveIndex(StartIndex, offset);
            KLineState.MoveIndex(EndIndex, offset);
        }
    }
}
