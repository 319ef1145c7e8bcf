/*
 * Derives MACD from closing prices: DIF is the difference of two exponential averages, DEA is
 * DIF's own average, and the histogram is twice their difference. One scale covers all three
 * series plus zero. Drawing puts vertical bars from the zero line to each histogram value, then
 * overlays the DIF and DEA lines in the index area.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privovex.Models;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// MACD 指标：DIF = EMA12 - EMA26，DEA = DIF 的 EMA9，MACD 柱 = 2 × (DIF - DEA)
    /// </summary>
    public class KLineIndexMacd
    {
        public KLineIndexMacd(KLineInfo[] kLines)
        {
            var closes = kLines.Select(kLine => kLine.LastPrice).ToList();
            var ema12 = AverageLine.ExponentialMovingAverage(closes, 12);
            var ema26 = AverageLine.ExponentialMovingAverage(closes, 26);
            // Values are paired by position, so the two EMA lists are expected to match the length
            // of closes.
            Dif = ema12.Select((value, i) => value - ema26[i]).ToList();
            Dea = AverageLine.ExponentialMovingAverage(Dif, 9);
            Macd = Dif.Select((value, i) => 2 * (value - Dea[i])).ToList();

            // 刻度包含 0，MACD 柱从 0 轴画起
            var all = Dif.Concat(Dea).Concat(Macd).Concat(new[] { 0f }).ToList();
            MaxScale = all.Max();
            MinScale = all.Min();
        }

        public List<float> Dif { get; private set; }

        public List<float> Dea { get; private set; }

        public List<float> Macd { get; private set; }

        public float MaxScale { get; private set; }

        public float MinScale { get; private set; }

        /// <summary>
        /// 在指标区画出 MACD 柱（正为涨色、负为跌色）与 DIF、DEA 线
        /// </summary>
        public void DrawMacd(DrawingCanvas canvas)
        {
            // The pixel for zero is computed once and used as the base of every bar.
            double zero = IndexLines.ToIndexY(0, MaxScale, MinScale);
            for (int i = 0; i < Macd.Count; i++)
            {
                double x = IndexLines.ColumnCenter(canvas, i);
                // A histogram value of exactly 0 takes the rise color and draws as a zero-length
                // line.
                var bar = new GraphicsLine(new Point(x, zero), new Point(x, IndexLines.ToIndexY(Macd[i], MaxScale, MinScale)), 1,
                    Macd[i] >= 0 ? DrawingDefines.RiseColor : DrawingDefines.KLineFallColor, canvas.ActualScale)
                {
                    CurrentGraphicsType = GraphicsType.Index
                };
                canvas.GraphicsList.Add(bar);
            }

            IndexLines.AddIndexLine(canvas, Dif, MaxScale, MinScale, DrawingDefines.MidColor);
            IndexLines.AddIndexLine(canvas, Dea, MaxScale, MinScale, DrawingDefines.UpperColor);
        }
    }
}
