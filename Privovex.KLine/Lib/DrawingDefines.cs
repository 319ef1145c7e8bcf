using System.Collections.Generic;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 图表的颜色与常量（深色背景；红涨绿跌）
    /// </summary>
    public static class DrawingDefines
    {
        /// <summary>
        /// 上涨
        /// </summary>
        public static readonly Color RiseColor = Color.FromRgb(255, 50, 50);

        /// <summary>
        /// 下跌的K线和量柱
        /// </summary>
        public static readonly Color KLineFallColor = Color.FromRgb(0, 200, 0);

        /// <summary>
        /// 下跌的文字和分时量柱
        /// </summary>
        public static readonly Color TextFallColor = Color.FromRgb(0, 220, 0);

        /// <summary>
        /// 平盘
        /// </summary>
        public static readonly Color ConstantColor = Colors.White;

        /// <summary>
        /// 十字线、分时价格线
        /// </summary>
        public static readonly Color CrossLineColor = Colors.White;

        /// <summary>
        /// 一般文字
        /// </summary>
        public static readonly Color TextFontForeground = Color.FromRgb(192, 192, 192);

        /// <summary>
        /// 边框与网格线
        /// </summary>
        public static readonly Color AdJustLineColor = Color.FromRgb(128, 0, 0);

        /// <summary>
        /// 分时均价线
        /// </summary>
        public static readonly Color LineColor = Colors.Yellow;

        /// <summary>
        /// BOLL 中轨
        /// </summary>
        public static readonly Color MidColor = Colors.White;

        /// <summary>
        /// BOLL 上轨
        /// </summary>
        public static readonly Color UpperColor = Colors.Yellow;

        /// <summary>
        /// BOLL 下轨
        /// </summary>
        public static readonly Color LowerColor = Colors.Magenta;

        /// <summary>
        /// 主图显示的均线，与 AverageColors 一一对应
        /// </summary>
        public static readonly List<AverageLineType> AverageTypes = new List<AverageLineType>
        {
            AverageLineType.FiveDays,
            AverageLineType.TenDays,
            AverageLineType.FifteenDays,
            AverageLineType.TwentyDays
        };

        /// <summary>
        /// 均线颜色
        /// </summary>
        public static readonly IList<Color> AverageColors = new List<Color>
        {
            Colors.White,
            Colors.Yellow,
            Colors.Magenta,
            Colors.DeepSkyBlue
        };
    }
}
