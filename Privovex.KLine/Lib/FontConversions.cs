/*
 * Turns font style, weight and stretch names from settings into WPF values with the framework's
 * type converters, parsing with invariant culture.
 */
using System.Windows;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 设置中的字体样式文字与 WPF 字体值之间的转换；空或无法识别的文字取 Normal
    /// </summary>
    public static class FontConversions
    {
        public static FontStyle FontStyleFromString(string value)
        {
            try
            {
                // The cast expects a FontStyle; any other result type would throw
                // InvalidCastException, which the catch below also handles.
                return (FontStyle)new FontStyleConverter().ConvertFromInvariantString(value);
            }
            catch
            {
                // Any exception from the conversion, including an unknown name, falls back to
                // Normal instead of reaching the caller.
                return FontStyles.Normal;
            }
        }

        public static FontWeight FontWeightFromString(string value)
        {
            try
            {
                return (FontWeight)new FontWeightConverter().ConvertFromInvariantString(value);
            }
            catch
            {
                return FontWeights.Normal;
            }
        }

        public static FontStretch FontStretchFromString(string value)
        {
            try
            {
                return (FontStretch)new FontStretchConverter().ConvertFromInvariantString(value);
            }
            catch
            {
                return FontStretches.Normal;
            }
        }
    }
}
