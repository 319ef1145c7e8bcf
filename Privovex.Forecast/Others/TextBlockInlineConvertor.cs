/*
 * Converts bound text into a list of WPF inlines. Each stock marker of the form $name(code)^ is
 * replaced by a Hyperlink that shows "name(code)", uses the StockItemHypelindStyle resource and is
 * bound to a StockInfoViewModel for that code. The text around markers becomes Run elements.
 */
namespace Privovex.Forecast.Others
{
    using Privovex.DataHub.General;
    using Privovex.Market.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Text.RegularExpressions;

    public class TextBlockInlineConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<Inline> inlines = new List<Inline>();
            if (value != null)
            {
                string data = value.ToString();

                // Trailing CR and LF characters are stripped so the last Run doesn't end with a
                // line break.
                data = data.TrimEnd(new[] { '\r', '\n' });

                // The name is 2 to 6 word characters and the code is 2 to 6 digits. For example,
                // "Buy $ABC(600000)^ now" gives Run "Buy ", Hyperlink "ABC(600000)" and Run "
                // now".
                MatchCollection matchs = Regex.Matches(data, @"\$(\w{2,6})\((\d{2,6})\)\^");
                int start = 0;
                foreach (Match match in matchs)
                {
                    // This is the text before the current match, so a marker at the very start
                    // yields an empty Run.
                    string text = data.Substring(start, match.Index - start);
                    start = match.Index + match.Length;
                    inlines.Add(new Run { Text = text });
                    if (match.Groups.Count > 1)
                    {
                        string name = match.Groups[1].ToString();
                        string symbol = match.Groups[2].ToString();
                        StockInfoViewModel stockItem = new StockInfoViewModel(new StockSkeleton(symbol));
                        Hyperlink inlineControl = new Hyperlink(new Run { Text = name + "(" + symbol + ")" });
                        var style = Application.Current.FindResource("StockItemHypelindStyle") as Style;
                        inlineControl.Style = style;
                        inlineControl.DataContext = stockItem;
                        inlines.Add(inlineControl);
                    }
                }

                // Adds any text after the last marker; with no markers, the whole string becomes
                // one Run.
                if ((data.Length - start) > 0)
                {
                    string text = data.Substring(start);
                    inlines.Add(new Run { Text = text });
                }
            }

            // A null value gives an empty list.
            return inlines;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the value back unchanged; no conversion from inlines back to text is done.
            return value;
        }
    }
}
