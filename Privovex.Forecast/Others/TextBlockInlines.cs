/*
 * Attached property that fills a TextBlock's Inlines from a bound sequence of Inline objects,
 * replacing whatever inlines it had whenever the value changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Privovex.Forecast.Others
{
    /// <summary>
    /// 附加属性：把 TextBlockInlineConvertor 得到的 Inline 列表放进 TextBlock
    /// </summary>
    public static class TextBlockInlines
    {
        public static readonly DependencyProperty InlinesProperty =
            DependencyProperty.RegisterAttached("Inlines", typeof(IEnumerable<Inline>), typeof(TextBlockInlines), new PropertyMetadata(null, OnInlinesChanged));

        public static IEnumerable<Inline> GetInlines(DependencyObject element)
        {
            return (IEnumerable<Inline>)element.GetValue(InlinesProperty);
        }

        public static void SetInlines(DependencyObject element, IEnumerable<Inline> value)
        {
            element.SetValue(InlinesProperty, value);
        }

        private static void OnInlinesChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is set on anything other than a TextBlock.
            var textBlock = (TextBlock)element;
            // Old inlines are cleared first, so a null value empties the TextBlock and a new
            // sequence replaces the old one rather than appending to it.
            textBlock.Inlines.Clear();
            if (e.NewValue != null)
            {
                textBlock.Inlines.AddRange((IEnumerable<Inline>)e.NewValue);
            }
        }
    }
}
