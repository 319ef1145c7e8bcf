/*
 * Builds the background frame of each chart area. Every Draw method appends Background rectangles,
 * grid lines and empty text graphics to the canvas, and keeps the texts in lists that the charts
 * fill in later. All positions are fixed canvas units. Each call rebuilds its text lists, so they
 * refer only to the texts it just added.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 坐标系：画出各区的边框、网格线和坐标文字（文字内容由图表填写），均为 Background 类型。
    /// 画布为 333×254：绘图区 X 17..317；K线主图 8..133（价格 14..127），成交量 133..188（量值 143..188），
    /// 指标 188..243（指标值 198..243）；分时图 8..243 分成 15 行，前 10 行为价格，后 5 行为成交量；时间文字在 244 以下
    /// </summary>
    public class DrawingCoordinates
    {
        /// <summary>
        /// These are the left and right edges of the plot area, shared by every border, grid line
        /// and text.
        /// </summary>
        private const double PlotLeft = 17;
        private const double PlotRight = 317;
        private const double TextFontSize = 4.3;

        public DrawingCoordinates()
        {
            KLineTextDateList = new List<GraphicsText>();
            KLineMarkTextTuple = Tuple.Create(new List<GraphicsText>(), new List<GraphicsText>());
            KLineVolumeTextList = new List<GraphicsText>();
            TimeSharingMarkTextTuple = Tuple.Create(new List<GraphicsText>(), new List<GraphicsText>());
            TimeSharingVolumeTextList = new List<GraphicsText>();
        }

        /// <summary>
        /// K线图底部的两个日期：最左与最右的K线
        /// </summary>
        public List<GraphicsText> KLineTextDateList { get; private set; }

        /// <summary>
        /// K线主图左、右两侧各 4 个价格
        /// </summary>
        public Tuple<List<GraphicsText>, List<GraphicsText>> KLineMarkTextTuple { get; private set; }

        /// <summary>
        /// 成交量区左侧的 3 个量值
        /// </summary>
        public List<GraphicsText> KLineVolumeTextList { get; private set; }

        /// <summary>
        /// 分时图一行的高度：8..243 分为 15 行
        /// </summary>
        public double TimeSharingLineSpan
        {
            // 235 / 15 ≈ 15.67 units per row.
            get { return (243 - 8) / 15.0; }
        }

        /// <summary>
        /// 分时图左侧 11 个价格、右侧 11 个涨跌幅
        /// </summary>
        public Tuple<List<GraphicsText>, List<GraphicsText>> TimeSharingMarkTextTuple { get; private set; }

        /// <summary>
        /// 分时成交量区左侧的 4 个量值
        /// </summary>
        public List<GraphicsText> TimeSharingVolumeTextList { get; private set; }

        /// <summary>
        /// K线主图：边框、4 条价格网格线、两侧价格文字和底部日期文字
        /// </summary>
        public void DrawKLineCoordinate(DrawingCanvas canvas)
        {
            AddRectangle(canvas, 8, 133);
            KLineMarkTextTuple = Tuple.Create(new List<GraphicsText>(), new List<GraphicsText>());
            for (int i = 0; i < 4; i++)
            {
                // Four lines evenly spaced from 14 to 127, at y = 14, 51.67, 89.33 and 127, each
                // with a price text on both sides.
                double y = 14 + i * (127 - 14) / 3.0;
                AddGridLine(canvas, y, true);
                KLineMarkTextTuple.Item1.Add(AddText(canvas, y, DrawingDefines.TextFontForeground));
                KLineMarkTextTuple.Item2.Add(AddText(canvas, y, DrawingDefines.TextFontForeground));
            }

            // Both date texts sit at y 247, below the plot bottom of 243.
            KLineTextDateList = new List<GraphicsText>
            {
                AddText(canvas, 247, DrawingDefines.TextFontForeground),
                AddText(canvas, 247, DrawingDefines.TextFontForeground)
            };
        }

        /// <summary>
        /// 成交量区：边框、3 条网格线和左侧量值文字
        /// </summary>
        public void DrawVolumeCoordinate(DrawingCanvas canvas)
        {
            AddRectangle(canvas, 133, 188);
            KLineVolumeTextList = new List<GraphicsText>();
            for (int i = 0; i < 3; i++)
            {
                // Grid lines at y 143, 158 and 173, each with one volume text.
                double y = 143 + i * 15;
                AddGridLine(canvas, y, true);
                KLineVolumeTextList.Add(AddText(canvas, y, DrawingDefines.TextFontForeground));
            }
        }

        /// <summary>
        /// 指标区：边框和两条网格线
        /// </summary>
        public void DrawIndexCoordinate(DrawingCanvas canvas)
        {
            AddRectangle(canvas, 188, 243);
            AddGridLine(canvas, 198, true);
            // The second line lies midway between 198 and 243, at 220.5.
            AddGridLine(canvas, (198 + 243) / 2.0, true);
        }

        /// <summary>
        /// 分时图：边框、每行一条网格线（昨收与价量分界为实线），两侧价格与涨跌幅文字、成交量文字
        /// </summary>
        public void DrawTimeSharingCoordinate(DrawingCanvas canvas)
        {
            AddRectangle(canvas, 8, 243);
            TimeSharingMarkTextTuple = Tuple.Create(new List<GraphicsText>(), new List<GraphicsText>());
            TimeSharingVolumeTextList = new List<GraphicsText>();
            for (int i = 0; i < 15; i++)
            {
                // Row i starts at 8 + i × 15.67, so row 5 is at about 86.33 and row 10 at about
                // 164.67.
                double y = 8 + i * TimeSharingLineSpan;
                // Row 0 coincides with the top border, so it gets no grid line.
                if (i > 0)
                {
                    // Rows 5 and 10 are drawn solid: the previous-close line and the split between
                    // price and volume.
                    AddGridLine(canvas, y, i != 5 && i != 10);
                }

                // Rows 0 to 10 give the 11 price and change texts; rows 11 to 14 give the 4 volume
                // texts.
                if (i <= 10)
                {
                    // 昨收之上为涨色，之下为跌色
                    Color color = i < 5 ? DrawingDefines.RiseColor : (i == 5 ? DrawingDefines.ConstantColor : DrawingDefines.TextFallColor);
                    // Row 5 itself uses ConstantColor and rows 6 to 10 use TextFallColor; the left
                    // and right texts of a row share the colour.
                    TimeSharingMarkTextTuple.Item1.Add(AddText(canvas, y, color));
                    TimeSharingMarkTextTuple.Item2.Add(AddText(canvas, y, color));
                }
                else
                {
                    TimeSharingVolumeTextList.Add(AddText(canvas, y, DrawingDefines.TextFontForeground));
                }
            }
        }

        private static void AddRectangle(DrawingCanvas canvas, double top, double bottom)
        {
            // The border spans the full plot width and is given the canvas scale, so its line
            // width is divided by that scale like every other graphic.
            canvas.GraphicsList.Add(new GraphicsRectangle(PlotLeft, top, PlotRight, bottom, 1, DrawingDefines.AdJustLineColor, canvas.ActualScale)
            {
                CurrentGraphicsType = GraphicsType.Background
            });
        }

        private static void AddGridLine(DrawingCanvas canvas, double y, bool isDotted)
        {
            // IsDottedLine is set in the initializer after construction, so the line is first
            // drawn solid and then redrawn by the IsDottedLine setter.
            canvas.GraphicsList.Add(new GraphicsLine(new Point(PlotLeft, y), new Point(PlotRight, y), 1, DrawingDefines.AdJustLineColor, canvas.ActualScale)
            {
                CurrentGraphicsType = GraphicsType.Background,
                IsDottedLine = isDotted
            });
        }

        /// <summary>
        /// 以 y 为中线的坐标文字，位置由图表对齐
        /// </summary>
        private static GraphicsText AddText(DrawingCanvas canvas, double y, Color color)
        {
            // The text box is 7 units high, from y − 3 to y + 4. Its left and right are both
            // PlotLeft, so the horizontal place is left to the chart.
            var text = new GraphicsText(string.Empty, PlotLeft, y - 3, PlotLeft, y + 4, color, TextFontSize, canvas.TextFontFamilyName,
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, canvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
            canvas.GraphicsList.Add(text);
            return text;
        }
    }
}
