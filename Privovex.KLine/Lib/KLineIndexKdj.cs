/*
 * Calculates the KDJ indicator bar by bar. The raw stochastic value of each close within the
 * high-low range of up to nine bars is smoothed twice, giving K and then D, and J is derived from
 * both. The scale spans the extremes of all three lines, which are drawn into the index area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.Models;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// KDJ(9,3,3) 指标：RSV = (收盘 - 9 日最低) / (9 日最高 - 9 日最低) × 100，
    /// K = 2/3 前 K + 1/3 RSV，D = 2/3 前 D + 1/3 K（K、D 从 50 起），J = 3K - 2D
    /// </summary>
    public class KLineIndexKdj
    {
        private const int Period = 9;

        public KLineIndexKdj(KLineInfo[] kLines)
        {
            K = new List<float>();
            D = new List<float>();
            J = new List<float>();
            double k = 50;
            double d = 50;
            for (int i = 0; i < kLines.Length; i++)
            {
                // 前 8 根用已有的数据
                int first = Math.Max(0, i - Period + 1);
                // The window's high and low start from its first bar and are extended over the
                // bars after it.
                double high = kLines[first].MaxPrice;
                double low = kLines[first].MinPrice;
                for (int j = first + 1; j <= i; j++)
                {
                    high = Math.Max(high, kLines[j].MaxPrice);
                    low = Math.Min(low, kLines[j].MinPrice);
                }

                // 最高等于最低时 RSV 取 50
                double rsv = high > low ? (kLines[i].LastPrice - low) / (high - low) * 100 : 50;
                k = 2.0 / 3 * k + rsv / 3;
                d = 2.0 / 3 * d + k / 3;
                K.Add((float)k);
                D.Add((float)d);
                J.Add((float)(3 * k - 2 * d));
            }

            var all = K.Concat(D).Concat(J).ToList();
            // J can go below 0 or above 100, so the scale comes from the actual values, and with
            // no bars it defaults to 100 and 0.
            MaxScale = all.Count == 0 ? 100 : all.Max();
            MinScale = all.Count == 0 ? 0 : all.Min();
        }

        public List<float> K { get; private set; }

        public List<float> D { get; private set; }

        public List<float> J { get; private set; }

        public float MaxScale { get; private set; }

        public float MinScale { get; private set; }

        /// <summary>
        /// 在指标区画出 K、D、J 三条线
        /// </summary>
        public void DrawKdj(DrawingCanvas canvas)
        {
            IndexLines.AddIndexLine(canvas, K, MaxScale, MinScale, DrawingDefines.MidColor);
            IndexLines.AddIndexLine(canvas, D, MaxScale, MinScale, DrawingDefines.UpperColor);
            IndexLines.AddIndexLine(canvas, J, MaxScale, MinScale, DrawingDefines.LowerColor);
        }
    }
}
