/*
 * Text tool that edits in place: a press creates empty text at the nearest chart point, adds it to
 * the canvas and opens a textbox over it. Enter, Escape or losing focus ends the edit; the
 * canvas's HideTextbox then builds the final text, and the outcome is synchronized as add, change
 * or delete depending on the text before and after. CreateTextBox is public, so existing text can
 * be re-edited through the same path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 文字工具：在画布上放一个文本框就地输入，结束编辑时由画布的 HideTextbox 生成文字
    /// </summary>
    public class ToolText : Tool
    {
        /// <summary>
        /// Kept because EndEdit runs from textbox events that carry no canvas.
        /// </summary>
        private readonly DrawingCanvas drawingCanvas;

        /// <summary>
        /// The text being edited; cleared as the edit ends.
        /// </summary>
        private GraphicsText editedText;

        public ToolText(DrawingCanvas drawingCanvas)
        {
            this.drawingCanvas = drawingCanvas;
        }

        /// <summary>
        /// 正在编辑时的文本框，否则为 null
        /// </summary>
        public TextBox TextBox { get; set; }

        /// <summary>
        /// 编辑前的文字；新建的文字为空
        /// </summary>
        public string OldText { get; private set; }

        public override void OnMouseDown(DrawingCanvas canvas, MouseButtonEventArgs e)
        {
            Point point;
            // The press point is snapped to the nearest chart element point, and the text is
            // placed there.
            canvas.CurrentDrawingChart.GetNearestElementPoint(e.GetPosition(canvas), out point);

            // Starts empty with a zero-size box; the font and color come from the canvas's current
            // settings.
            var graphicsText = new GraphicsText(string.Empty, point.X, point.Y, point.X, point.Y, canvas.ObjectColor, canvas.TextFontSize,
                canvas.TextFontFamilyName, canvas.TextFontStyle, canvas.TextFontWeight, canvas.TextFontStretch, canvas.ActualScale)
            {
                CurrentGraphicsType = GraphicsType.UserPaint,
                CurrentChartChangeType = ChartChangeMode.DrawText
            };
            // Added before the textbox opens, so HideTextbox finds it in the list.
            canvas.GraphicsList.Add(graphicsText);
            CreateTextBox(graphicsText, canvas);
        }

        /// <summary>
        /// Drag and release do nothing; all work happens through the textbox.
        /// </summary>
        public override void OnMouseMove(DrawingCanvas canvas, MouseEventArgs e)
        {
        }

        public override void OnMouseUp(DrawingCanvas canvas, MouseButtonEventArgs e)
        {
        }

        public override void SetCursor(DrawingCanvas canvas)
        {
            canvas.Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// 在文字的位置打开文本框；编辑期间实时数据暂存，不重画图表
        /// </summary>
        public void CreateTextBox(GraphicsText graphicsText, DrawingCanvas canvas)
        {
            HelperFunctions.UnselectAll(canvas);
            editedText = graphicsText;
            // Saved before editing so EndEdit can tell new, changed, unchanged and deleted text
            // apart.
            OldText = graphicsText.Text;
            // Marks the canvas as busy for the length of the edit.
            canvas.HasCapturedMouse = true;

            // 须先赋值 TextBox，画布的可视子元素计数才包括它
            TextBox = new TextBox
            {
                Text = graphicsText.Text,
                MinWidth = 40,
                FontSize = graphicsText.TextFontSize,
                FontFamily = new FontFamily(graphicsText.TextFontFamilyName),
                FontStyle = graphicsText.TextFontStyle,
                FontWeight = graphicsText.TextFontWeight,
                FontStretch = graphicsText.TextFontStretch,
                Foreground = new SolidColorBrush(graphicsText.TextForeground)
            };
            // Positioned at the text's top left so typing appears where the text will be drawn.
            Canvas.SetLeft(TextBox, graphicsText.Left);
            Canvas.SetTop(TextBox, graphicsText.Top);
            // Focus is set on Loaded, once the textbox is in the visual tree.
            TextBox.Loaded += TextBox_Loaded;
            TextBox.LostFocus += TextBox_LostFocus;
            TextBox.KeyDown += TextBox_KeyDown;
            // Adding it to the canvas is what shows it and later raises Loaded.
            canvas.Children.Add(TextBox);
        }

        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            textBox.Focus();
            // Selecting everything means typing replaces the existing text when text is re-edited.
            textBox.SelectAll();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            EndEdit();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Escape both end the edit and go through the same path, so Escape keeps the
            // typed text too.
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                // Marked handled so the key goes no further than this handler.
                e.Handled = true;
                EndEdit();
            }
        }

        /// <summary>
        /// 结束编辑：HideTextbox 生成文字并记录撤销，这里把结果记入同步状态并发送
        /// </summary>
        private void EndEdit()
        {
            // Returns when no textbox is open.
            if (TextBox == null)
            {
                return;
            }

            // Unhooked first so one edit ends only once, even if focus changes while the textbox
            // is taken down.
            TextBox.LostFocus -= TextBox_LostFocus;
            TextBox.KeyDown -= TextBox_KeyDown;

            // Copied to locals and cleared before HideTextbox, so the values used below are the
            // ones from this edit.
            var graphicsText = editedText;
            var oldText = OldText;
            editedText = null;
            drawingCanvas.HideTextbox(graphicsText);

            // Removal is judged by whether HideTextbox left the text in the graphics list.
            bool isRemoved = !drawingCanvas.GraphicsList.Contains(graphicsText);
            // Removed text that had content before is sent as a delete; new text left empty and
            // removed was never sent, so nothing goes out.
            if (isRemoved && !string.IsNullOrEmpty(oldText))
            {
                HelperFunctions.SynchronizeGraphics(drawingCanvas, new GraphicsBase[] { graphicsText }, GraphicsOperation.Delete);
            }
            else if (!isRemoved && graphicsText.Text != oldText)
            {
                HelperFunctions.UpdateGraphicsIndex(drawingCanvas, graphicsText);
                var operation = string.IsNullOrEmpty(oldText) ? GraphicsOperation.Add : GraphicsOperation.Change;
                HelperFunctions.SynchronizeGraphics(drawingCanvas, new GraphicsBase[] { graphicsText }, operation);
            }

            drawingCanvas.OperateAfterReleaseMouse();
            drawingCanvas.RefreshClip();
        }
    }
}
