/*
 * Hosts a WPF RichTextBox below a toolbar whose button inserts images from disk. Each image gets a
 * generated tag. The tag is the key in LocalImageDic, which holds the base64 data, and in
 * ImageHtmlDic, which holds the img markup. The tag is also the Image element's Tag in the
 * document. Text walks the document blocks and inlines to build HTML: text is encoded, breaks
 * become br, and images are written as their tag string. ClearContent resets the document and both
 * dictionaries together, so tags and document stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Privovex.Models.Forecast;

namespace Privovex.Controls.RichTextBox.RichTextEditor.Controls
{
    /// <summary>
    /// 富文本编辑器
    /// </summary>
    public class RichTextEditor : UserControl
    {
        /// <summary>
        /// Fully qualified because, inside this namespace, the bare name RichTextBox resolves to
        /// the Privovex.Controls.RichTextBox namespace.
        /// </summary>
        private readonly System.Windows.Controls.RichTextBox editorBox;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RichTextEditor()
        {
            ImageHtmlDic = new Dictionary<string, string>();
            LocalImageDic = new Dictionary<string, LocalImage>();

            var insertImageButton = new Button { Content = "插入图片" };
            insertImageButton.Click += InsertImageButton_OnClick;
            var toolBar = new ToolBar();
            toolBar.Items.Add(insertImageButton);
            // The toolbar is docked at the top. The editor is added last and fills the remaining
            // space.
            DockPanel.SetDock(toolBar, Dock.Top);

            editorBox = new System.Windows.Controls.RichTextBox
            {
                AcceptsTab = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };

            var panel = new DockPanel();
            panel.Children.Add(toolBar);
            panel.Children.Add(editorBox);
            Content = panel;
        }

        /// <summary>
        /// 图片标签 -> 图片 HTML
        /// </summary>
        public IDictionary<string, string> ImageHtmlDic { get; private set; }

        /// <summary>
        /// 图片标签 -> 本地图片
        /// </summary>
        public IDictionary<string, LocalImage> LocalImageDic { get; private set; }

        /// <summary>
        /// 纯文本内容
        /// </summary>
        public string OriginalText
        {
            get { return new TextRange(editorBox.Document.ContentStart, editorBox.Document.ContentEnd).Text; }
        }

        /// <summary>
        /// HTML 内容：整体包在一个 div 中，段落以 br 分隔，图片写成其标签；无内容时为空串
        /// </summary>
        public string Text
        {
            get
            {
                var html = new StringBuilder();
                var hasContent = false;
                // A br goes before every block except the first. For example, paragraphs "a" and
                // "b<" give "<div>a<br/>b&lt;</div>".
                foreach (var block in editorBox.Document.Blocks)
                {
                    if (block != editorBox.Document.Blocks.FirstBlock)
                    {
                        html.Append("<br/>");
                    }

                    var paragraph = block as Paragraph;
                    if (paragraph != null)
                    {
                        hasContent |= AppendInlines(html, paragraph.Inlines);
                    }
                    else
                    {
                        // Blocks that are not paragraphs, such as lists or tables, are flattened
                        // to their encoded plain text and lose all structure.
                        var text = new TextRange(block.ContentStart, block.ContentEnd).Text;
                        hasContent |= text.Trim().Length > 0;
                        html.Append(WebUtility.HtmlEncode(text));
                    }
                }

                // Breaks alone do not count as content. Three empty paragraphs build "<br/><br/>"
                // but still return an empty string.
                return hasContent ? "<div>" + html + "</div>" : string.Empty;
            }
        }

        /// <summary>
        /// 在光标处插入文字
        /// </summary>
        public void InsertText(string text)
        {
            // Inserts at the caret, then returns focus to the box so typing can continue.
            editorBox.CaretPosition.InsertTextInRun(text);
            editorBox.Focus();
        }

        /// <summary>
        /// 清空内容及图片
        /// </summary>
        public void ClearContent()
        {
            editorBox.Document.Blocks.Clear();
            // An empty paragraph is added back so the cleared document still has somewhere to
            // place the caret.
            editorBox.Document.Blocks.Add(new Paragraph());
            ImageHtmlDic.Clear();
            LocalImageDic.Clear();
        }

        /// <summary>
        /// 写出行内元素，返回是否有文字或图片
        /// </summary>
        private static bool AppendInlines(StringBuilder html, InlineCollection inlines)
        {
            // Recurses into spans, so bold or italic text is written as plain text with its
            // formatting dropped. A whitespace-only run is encoded but does not count as content.
            var hasContent = false;
            foreach (var inline in inlines)
            {
                var run = inline as Run;
                var span = inline as Span;
                var container = inline as InlineUIContainer;
                if (run != null)
                {
                    hasContent |= run.Text.Trim().Length > 0;
                    html.Append(WebUtility.HtmlEncode(run.Text));
                }
                else if (span != null)
                {
                    hasContent |= AppendInlines(html, span.Inlines);
                }
                else if (inline is LineBreak)
                {
                    html.Append("<br/>");
                }
                else if (container != null && container.Child is Image && ((Image)container.Child).Tag is string)
                {
                    hasContent = true;
                    // The tag is written verbatim, not HTML-encoded. ImageHtmlDic maps this string
                    // to its img markup.
                    html.Append((string)((Image)container.Child).Tag);
                }
            }

            return hasContent;
        }

        /// <summary>
        /// 插入本地图片：标签同时作为正文占位、图片地址和上传标签
        /// </summary>
        private void InsertImageButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "图片|*.jpg;*.jpeg;*.png;*.gif;*.bmp" };
            // ShowDialog returns a nullable bool. Both cancel and null end here without changes.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // The file is read once. The same bytes feed both the stored base64 and the on-screen
            // bitmap.
            var bytes = File.ReadAllBytes(dialog.FileName);
            // Gives "img_" plus 32 hex digits with no hyphens. Inserting the same file twice
            // stores two tags and two copies of the data.
            var tag = "img_" + Guid.NewGuid().ToString("N");
            LocalImageDic[tag] = new LocalImage
            {
                UploadedImageData = new UploadedImageData
                {
                    Tag = tag,
                    ImageData = Convert.ToBase64String(bytes),
                    IsCompressed = 0
                }
            };
            ImageHtmlDic[tag] = "<img src=\"" + tag + "\"/>";

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the bitmap does not depend on the
            // MemoryStream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(bytes);
            bitmap.EndInit();

            var image = new Image { Source = bitmap, Tag = tag, MaxWidth = 400 };
            // The constructor inserts the container at this position, and the document keeps the
            // reference. GetInsertionPosition moves to a point where an inline may legally go.
            new InlineUIContainer(image, editorBox.CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
            editorBox.Focus();
        }
    }
}
