// This is a plain stand-in for an HTML renderer: it shows the text of the HTML with its links clickable.
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Privovex.Controls.Others.HtmlRender.HtmlRenderer.Core.Entities;

namespace Privovex.Controls.Others.HtmlRender.HtmlRenderer.WPF
{
    /// <summary>
    /// HTML 显示面板
    /// </summary>
    public class HtmlPanel : UserControl
    {
        /// <summary>
        /// head、script、style 的内容不显示
        /// </summary>
        private static readonly Regex HiddenRegex =
            new Regex(@"<(head|script|style)\b.*?</\1\s*>|<!--.*?-->", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex TagRegex = new Regex(@"<(/?)([a-zA-Z0-9]+)([^>]*)>|<[^>]*>");

        private static readonly Regex HrefRegex =
            new Regex(@"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HtmlPanel),
                new PropertyMetadata(null, (d, e) => ((HtmlPanel)d).Render((string)e.NewValue)));

        public static readonly RoutedEvent LinkClickedEvent =
            EventManager.RegisterRoutedEvent("LinkClicked", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler<HtmlLinkClickedEventArgs>), typeof(HtmlPanel));

        private readonly FlowDocumentScrollViewer viewer;

        /// <summary>
        /// 构造函数
        /// </summary>
        public HtmlPanel()
        {
            viewer = new FlowDocumentScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            Content = viewer;
        }

        /// <summary>
        /// 链接点击
        /// </summary>
        public event RoutedEventHandler<HtmlLinkClickedEventArgs> LinkClicked
        {
            add { AddHandler(LinkClickedEvent, value); }
            remove { RemoveHandler(LinkClickedEvent, value); }
        }

        /// <summary>
        /// HTML 源文本
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// 把 HTML 转成文档：文字、换行和链接，其余标签（含图片）丢弃
        /// </summary>
        private void Render(string html)
        {
            var document = new FlowDocument();
            var paragraph = NewParagraph(document);
            Hyperlink link = null;
            html = HiddenRegex.Replace(html ?? string.Empty, string.Empty);

            var index = 0;
            foreach (Match tag in TagRegex.Matches(html))
            {
                AddText(link != null ? link.Inlines : paragraph.Inlines, html.Substring(index, tag.Index - index));
                index = tag.Index + tag.Length;

                switch (tag.Groups[2].Value.ToLowerInvariant())
                {
                    case "br":
                        (link != null ? link.Inlines : paragraph.Inlines).Add(new LineBreak());
                        break;
                    case "p":
                    case "div":
                        link = null;
                        if (paragraph.Inlines.Count > 0)
                        {
                            paragraph = NewParagraph(document);
                        }
                        break;
                    case "a":
                        link = tag.Groups[1].Value == "/" ? null : NewLink(paragraph, tag.Groups[3].Value);
                        break;
                }
            }

            AddText(link != null ? link.Inlines : paragraph.Inlines, html.Substring(index));
            viewer.Document = document;
        }

        /// <summary>
        /// 空白按 HTML 规则合并，段首的空白忽略
        /// </summary>
        private static void AddText(InlineCollection inlines, string text)
        {
            text = Regex.Replace(text, @"\s+", " ");
            if (text.Length > 0 && !(text == " " && inlines.Count == 0))
            {
                inlines.Add(new Run(WebUtility.HtmlDecode(text)));
            }
        }

        private static Paragraph NewParagraph(FlowDocument document)
        {
            var paragraph = new Paragraph { Margin = new Thickness(0) };
            document.Blocks.Add(paragraph);
            return paragraph;
        }

        private Hyperlink NewLink(Paragraph paragraph, string attributes)
        {
            var match = HrefRegex.Match(attributes);
            var href = WebUtility.HtmlDecode(match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value);
            var link = new Hyperlink();
            link.Click += (sender, e) => RaiseEvent(
                new RoutedEvenArgs<HtmlLinkClickedEventArgs>(LinkClickedEvent, this, new HtmlLinkClickedEventArgs(href)));
            paragraph.Inlines.Add(link);
            return link;
        }
    }
}
