/*
 * Computes Bollinger bands from closing prices. The middle line is a 20-bar moving average, and
 * for each bar the standard deviation of the closes in its window is taken around that average.
 * Two deviations are added for the upper line and subtracted for the lower line. The bands are
 * drawn on the main chart with the highest and lowest K-line prices as the vertical scale, so they
 * share pixel positions with the candles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.Models;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// BOLL 指标：MID = 20 日均线，UPPER / LOWER = MID ± 2 倍标准差；画在主图上
    /// </summary>
    public class KLineIndexBoll
    {
        private const int Period = 20;

        /// <summary>
        /// 主图的价格范围（与 DrawingKLineChart 相同：K线的最高价与最低价）
        /// </summary>
        private readonly float maxPrice;

        private readonly float minPrice;

        public KLineIndexBoll(KLineInfo[] kLines)
        {
            var closes = kLines.Select(kLine => kLine.LastPrice).ToList();
            var mid = AverageLine.MovingAverage(closes, Period);
            var upper = new List<float>();
            var lower = new List<float>();
            for (int i = 0; i < closes.Count; i++)
            {
                // 前 19 根用已有的数据
                int first = Math.Max(0, i - Period + 1);
                double variance = 0;
                for (int j = first; j <= i; j++)
                {
                    // Deviations are measured from mid[i], the average at the current bar, and the
                    // sum is divided by the window length, not by the length minus one.
                    variance += (closes[j] - mid[i]) * (closes[j] - mid[i]);
                }

                // At i = 4 the window is bars 0..4 and the divisor is 5, and from i = 19 on it is
                // always 20.
                double deviation = Math.Sqrt(variance / (i - first + 1));
                upper.Add((float)(mid[i] + 2 * deviation));
                lower.Add((float)(mid[i] - 2 * deviation));
            }

            BollLines = new List<List<float>> { mid, upper, lower };
            // With no K-lines both prices keep their default of 0, which ToY treats as max <= min.
            if (kLines.Length > 0)
            {
                maxPrice = kLines.Max(kLine => kLine.MaxPrice);
                minPrice = kLines.Min(kLine => kLine.MinPrice);
            }
        }

        /// <summary>
        /// 依次为 MID、UPPER、LOWER
        /// </summary>
        public List<List<float>> BollLines { get; private set; }

        /// <summary>
        /// 按K线的价格刻度（14 为最高价，127 为最低价）在主图上画出三条线
        /// </summary>
        public void DrawBoll(DrawingCanvas canvas)
        {
            var colors = new[] { DrawingDefines.MidColor, DrawingDefines.UpperColor, DrawingDefines.LowerColor };
            for (int i = 0; i < BollLines.Count; i++)
            {
                // Band values above maxPrice or below minPrice are drawn above 14 or below 127.
                IndexLines.AddLine(canvas, BollLines[i], maxPrice, minPrice, 14, 127, colors[i], GraphicsType.MainChart);
            }
        }
    }
}
