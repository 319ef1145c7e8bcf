/*
 * Supplies one shared set of drawing defaults: line width, color and text font settings, filled in
 * by the ApplicationSettings constructor.
 */
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画图的默认设置
    /// </summary>
    public static class SettingsManager
    {
        /// <summary>
        /// Created once when the type is first used; every caller gets this same mutable instance,
        /// so a change made by one caller is seen by all.
        /// </summary>
        private static readonly ApplicationSettings applicationSettings = new ApplicationSettings();

        public static ApplicationSettings ApplicationSettings
        {
            get { return applicationSettings; }
        }
    }

    public class ApplicationSettings
    {
        public ApplicationSettings()
        {
            // A width of 1 and a red color are the starting values for new lines and shapes.
            LineWidth = 1;
            ObjectColor = Colors.Red;
            TextFontSize = 12;
            TextFontFamilyName = "Microsoft YaHei";
            // Font style, weight and stretch are kept as text, like the saved text copies, so they
            // must be names the font parsing accepts.
            TextFontStyle = "Normal";
            TextFontWeight = "Normal";
            TextFontStretch = "Normal";
        }

        public double LineWidth { get; set; }

        public Color ObjectColor { get; set; }

        public double TextFontSize { get; set; }

        public string TextFontFamilyName { get; set; }

        public string TextFontStyle { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStretch { get; set; }
    }
}
