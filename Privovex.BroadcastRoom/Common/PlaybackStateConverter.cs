/*
 * Turns a broadcast state and an elapsed time from a multi-binding into the playback label.
 * values[0] is the state and values[1] is the time. Unless the state parses as PlaybackPlaying,
 * the label is just 回放. While playing, a time that parses is appended.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Privovex.Models.GlobalDefines;

namespace Privovex.BroadcastRoom.Common
{
    // 转换播出状态
    public class PlaybackStateConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // Unset values and nulls fall back to the idle label before ToString is called on
            // them.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return "回放";
            }
            if (values[0] == null || values[1] == null)
            {
                return "回放";
            }

            BroadcastState state;
            if (!Enum.TryParse(values[0].ToString(), out state))
            {
                return "回放";
            }

            var targetState = state == BroadcastState.PlaybackPlaying ? "正在回放" : "回放";

            // 加上时间
            TimeSpan time;
            if (TimeSpan.TryParse(values[1].ToString(), out time))
            {
                // Hours leaves out whole days. 01:05:07 gives '正在回放 1:05:07', but 1.02:03:04 gives
                // only 2:03:04.
                var timeStr = string.Format("{0:D1}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
                if (state == BroadcastState.PlaybackPlaying)
                {
                    targetState += " " + timeStr;
                }
            }

            return targetState;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    CultureInfo culture)
        {
            // The converter works in one direction only.
            throw new NotSupportedException("Not implemented");
        }

        #endregion
    }
}
