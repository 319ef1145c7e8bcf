/*
 * Holds the fields that every graphic's serializable copy shares. One constructor captures them
 * from a live graphic. Restore writes identity, type and data positions onto a graphic that a
 * subclass has rebuilt from geometry, color and scale, so subclasses must construct the graphic
 * first and then pass it to Restore.
 */
using System.Windows;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 各图形副本共有的属性
    /// </summary>
    public abstract class PropertiesGraphicsCommon : PropertiesGraphicsBase
    {
        /// <summary>
        /// The parameterless constructor lets a serializer create the object before filling its
        /// properties.
        /// </summary>
        protected PropertiesGraphicsCommon()
        {
        }

        protected PropertiesGraphicsCommon(GraphicsBase graphics)
        {
            Id = graphics.Id;
            Start = graphics.Start;
            End = graphics.End;
            LineWidth = graphics.GraphicsLineWidth;
            ObjectColor = graphics.GraphicsObjectColor.ToString();
            ActualScale = graphics.GraphicsActualScale;
            GraphicsType = graphics.CurrentGraphicsType;
            ChartChangeType = (int)graphics.CurrentChartChangeType;
            StartIndex = Line.CopyIndex(graphics.StartIndex);
            EndIndex = Line.CopyIndex(graphics.EndIndex);
        }

        public Point Start { get; set; }

        public Point End { get; set; }

        public double LineWidth { get; set; }

        /// <summary>
        /// 颜色的文字形式（#AARRGGBB）
        /// </summary>
        public string ObjectColor { get; set; }

        public double ActualScale { get; set; }

        public GraphicsType GraphicsType { get; set; }

        /// <summary>
        /// ChartChangeMode 的数值；该枚举有别名，XmlSerializer 不能按名称处理
        /// </summary>
        public int ChartChangeType { get; set; }

        public PointToIndex StartIndex { get; set; }

        public PointToIndex EndIndex { get; set; }

        /// <summary>
        /// 把共有属性写回新建的图形，并按其种类重画
        /// </summary>
        protected GraphicsBase Restore(GraphicsBase graphics)
        {
            graphics.Id = Id;
            graphics.CurrentGraphicsType = GraphicsType;
            // The stored integer is cast back to ChartChangeMode, so the enum's numeric values
            // must stay stable for saved copies to be read correctly.
            graphics.CurrentChartChangeType = (ChartChangeMode)ChartChangeType;
            graphics.StartIndex = Line.CopyIndex(StartIndex);
            graphics.EndIndex = Line.CopyIndex(EndIndex);
            // RefreshDrawing runs last, after every field has been assigned.
            graphics.RefreshDrawing();
            return graphics;
        }
    }
}
