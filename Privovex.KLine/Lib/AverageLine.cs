/*
 * Computes moving averages over K-line closing prices, taken from each bar's LastPrice. Each
 * result list has the same length and order as its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.Models;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 收盘价均线；并提供各指标共用的计算
    /// </summary>
    public class AverageLine
    {
        private readonly List<float> closes;

        public AverageLine(KLineInfo[] kLines)
        {
            closes = kLines.Select(kLine => kLine.LastPrice).ToList();
        }

        /// <summary>
        /// n = (int)type 的收盘价均线，每根K线一个值
        /// </summary>
        public List<float> GetAverageLine(AverageLineType type)
        {
            return MovingAverage(closes, (int)type);
        }

        /// <summary>
        /// n 日简单移动平均；前 n-1 个值取已有数据的平均
        /// </summary>
        internal static List<float> MovingAverage(IList<float> values, int n)
        {
            var result = new List<float>(values.Count);
            // The running sum is kept in double; each step adds the new value and, once the window
            // is full, drops the value n places back.
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
            {
                sum += values[i];
                if (i >= n)
                {
                    sum -= values[i - n];
                }

                // Until n values have been seen, the divisor is the count so far. For example,
                // values 2, 4, 6, 8 with n = 3 give 2, 3, 4, 6; n is expected to be at least 1.
                result.Add((float)(sum / Math.Min(i + 1, n)));
            }

            return result;
        }

        /// <summary>
        /// n 日指数移动平均，以第一个值为起点：EMA = (2 × 值 + (n - 1) × 前一 EMA) / (n + 1)
        /// </summary>
        internal static List<float> ExponentialMovingAverage(IList<float> values, int n)
        {
            var result = new List<float>(values.Count);
            // Seeding with the first value makes the first output equal to it. For example, values
            // 10, 16 with n = 2 give 10 and (32 + 10) / 3 = 14. An empty input gives an empty
            // list.
            double ema = values.Count > 0 ? values[0] : 0;
            foreach (var value in values)
            {
                ema = (2 * value + (n - 1) * ema) / (n + 1);
                result.Add((float)ema);
            }

            return result;
        }
    }
}
