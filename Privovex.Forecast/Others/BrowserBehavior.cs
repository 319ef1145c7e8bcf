/*
 * Lets XAML bind an HTML fragment to a WebBrowser through the Html attached property. Each change
 * wraps the fragment in a full page, turns $name(code)^ markers into stock: links and loads the
 * result with NavigateToString. A WebBrowserNavigateManager for each browser lets that load
 * through and cancels every later navigation. It passes stock: links to MarketService, so clicks
 * never leave the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Privovex.Forecast.Others
{
    public static class BrowserBehavior
    {
        // One manager per browser, so setting Html on one browser leaves the others' handlers.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebBrowser, WebBrowserNavigateManager> navigateManagers =
            new System.Runtime.CompilerServices.ConditionalWeakTable<WebBrowser, WebBrowserNavigateManager>();

        public static readonly DependencyProperty HtmlProperty =
        DependencyProperty.RegisterAttached(
            "Html",
            typeof(string),
            typeof(BrowserBehavior),
            new FrameworkPropertyMetadata(OnHtmlChanged));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var webBrowser = d as WebBrowser;
            var html = e.NewValue as string;

            if (webBrowser != null)
            {
                // This handler removes itself on the first LoadCompleted it receives.
                webBrowser.LoadCompleted += WebBrowserOnLoadCompleted;
                WebBrowserNavigateManager navigateManager;
                // The previous manager must be unhooked before NavigateToString, because it has
                // already let its own first navigation pass and would cancel this new load.
                if (navigateManagers.TryGetValue(webBrowser, out navigateManager))
                {
                    navigateManager.Dispose();
                }
                // The new manager's first Navigating event is the NavigateToString call below,
                // which it lets through.
                navigateManagers.AddOrUpdate(webBrowser, new WebBrowserNavigateManager(webBrowser));

                var htmlContent = new System.Text.StringBuilder();
                htmlContent.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
                // The page declares UTF-8 and defines script functions that return the body's
                // scroll width and scroll height.
                htmlContent.Append("<script> function execScript(){return document.body.scrollWidth;} function getHeight(){return document.body.scrollHeight;}</script>");
                htmlContent.Append("</head><body>");
                htmlContent.Append(UpdateHtmlContent(html));
                htmlContent.Append("</body></html>");

                webBrowser.NavigateToString(htmlContent.ToString());
            }
        }

        private static void WebBrowserOnLoadCompleted(object sender, NavigationEventArgs navigationEventArgs)
        {
            var webBrowser = sender as WebBrowser;
            if (webBrowser != null)
            {
                webBrowser.LoadCompleted -= WebBrowserOnLoadCompleted;
            }
        }

        /// <summary>
        /// 解析给定HTML
        /// $沪市指数(000001)^六合彩最新开奖结果为冠亚军和19点、龙虎1比X
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        private static string UpdateHtmlContent(string htmlContent)
        {
            if (string.IsNullOrEmpty(htmlContent))
            {
                return string.Empty;
            }

            var showMsg = new System.Text.StringBuilder();
            // Only trailing CR and LF characters are removed; other whitespace stays.
            htmlContent = htmlContent.TrimEnd(new char[] { '\r', '\n' });
            // A marker is $, 2 to 6 word characters, a 2- to 6-digit code in parentheses, then ^.
            // For example "see $ABC(1234)^ now" becomes "see <A href="stock:1234">ABC(1234)</A>
            // now".
            System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(htmlContent, @"\$(\w{2,6})\((\d{2,6})\)\^");
            var startIndex = 0;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Text between markers is copied unchanged, so any HTML in it is kept as markup.
                var normalMsg = htmlContent.Substring(startIndex, match.Index - startIndex );
                showMsg.Append(normalMsg);
                startIndex = match.Index + match.Length;

                if (match.Groups.Count > 1)
                {
                    var name = match.Groups[1].ToString();
                    var code = match.Groups[2].ToString();
                    var showText = name + "(" + code + ")";
                    showMsg.Append("<A href=\"stock:" + code + "\">" + showText + "</A>");
                }
            }

            // Copies whatever follows the last marker, or the whole text when there is no marker.
            if ((htmlContent.Length - startIndex) > 0)
            {
                var normalMsg = htmlContent.Substring(startIndex);
                showMsg.Append(normalMsg);
            }

            return showMsg.ToString();
        }

        private class WebBrowserNavigateManager:System.IDisposable
        {
            private readonly WebBrowser webBrowser;
            /// <summary>
            /// False until the first Navigating event; that one is let through and every later one
            /// is cancelled.
            /// </summary>
            private bool willNavigate;

            public WebBrowserNavigateManager(WebBrowser browser)
            {
                webBrowser = browser;

                webBrowser.Navigating += wb_Navigating;
            }

            private void wb_Navigating(object sender, NavigatingCancelEventArgs e)
            {
                if (!willNavigate)
                {
                    willNavigate = true;
                    return;
                }

                // Cancel is set before the try, so a failure while focusing or in MarketService
                // still keeps the browser on the page.
                e.Cancel = true;
                try
                {
                    webBrowser.Focus();

                    // Only URIs whose text starts with stock: are passed on, as their LocalPath;
                    // any other link is just cancelled.
                    if (e.Uri != null && e.Uri.OriginalString.StartsWith("stock:"))
                    {
                        Services.MarketService.OnNavigateToMarket(e.Uri.LocalPath);
                    }
                    else
                    {
                        e.Cancel = true;
                    }                    
                }
                catch (System.Exception ex)
                {
                    Log4net.Log4NetLogger.GetInstance.Logger.Error("打开行情时，发生错误：" + ex.Message);
                }
            }

            public void Dispose()
            {
                webBrowser.Navigating -= wb_Navigating;
            }
        }
    }
}
