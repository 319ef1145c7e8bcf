/*
 * Dialog that edits a notice-board text. It starts from the supplied NoticeText or a default, and
 * shows the text, font size and colour in NoticeTextBox. The colour menu and the font buttons
 * write to Notice as soon as they are used. Submit strips line breaks, stores the text and size,
 * and sets DialogResult to true only when the text is not empty. The box always shows the stored
 * font size plus OffsetFontSize.
 */
using Privovex.DataHub;
using System.Windows;
using System.Windows.Media;
using Privovex.Utilities.Common;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 记事板文本定义
    /// </summary>
    public class NoticeText
    {
        /// <summary>
        /// 记事板文本
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 记事板文本颜色
        /// </summary>
        public string Foreground { get; set; }
    }

    /// <summary>
    /// Interaction logic for TextInfo.xaml
    /// </summary>
    public partial class TextInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="notice">记事板文本</param>
        public TextInfo(NoticeText notice = null)
        {
            InitializeComponent();
            this.Owner = CommonFuntions.GetParentControl<Window>(this);
            //设置并初始化属性值
            InitNotice(notice);
            NoticeTextBox.Focus();
        }

        #region 属性
        /// <summary>
        /// 记事板文本
        /// </summary>
        public NoticeText Notice { get; set; }

        #endregion

        #region 方法

        /// <summary>
        /// 设置并初始化记事板文本
        /// </summary>
        /// <param name="notice">记事板文本</param>
        private void InitNotice(NoticeText notice)
        {
            // The default notice has empty text, stored size 8 (shown as 14) and a fixed colour
            // string.
            if (notice == null)
                notice = new NoticeText
                    {
                        Text = string.Empty,
                        FontSize = 8,
                        Foreground = "#FF0000FF"
                    };

            // Notice is the caller's own object when one is passed in, so colour and font-size
            // changes made before Cancel remain on it.
            Notice = notice;
            NoticeTextBox.Text = Notice.Text;
            // Shown size = stored size + 6; for example, stored 8 is shown as 14.
            NoticeTextBox.FontSize = Notice.FontSize + OffsetFontSize;
            NoticeTextBox.Foreground =
                (Brush)(new BrushConverter()).ConvertFrom(Notice.Foreground);

        }
        #endregion

        #region 事件及处理

        private void OnFontColorClick(object sender, RoutedEventArgs e)
        {
            var ele = sender as FrameworkElement;
            if (ele != null && FontColorContextMenu != null)
            {
                FontColorContextMenu.PlacementTarget = ele;
                FontColorContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                FontColorContextMenu.IsOpen = true;
            }
        }

        private void OnFontColorContextMenuOpened(object sender, RoutedEventArgs e)
        {
            FontColorPicker.Reset();
        }

        private void FontColorPicker_OnSelectedColorChanged(object sender, Controls.Others.SmithHtmlEditor.Views.PropertyChangedEventArgs<Color> e)
        {
            // Color.ToString yields an #AARRGGBB string, which BrushConverter parses back here and
            // in InitNotice.
            Notice.Foreground = e.NewValue.ToString();
            NoticeTextBox.Foreground =
                (Brush)(new BrushConverter()).ConvertFrom(Notice.Foreground);
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SubmitButton_OnClick(object sender, RoutedEventArgs e)
        {
            //删除文本换行符
            string text = NoticeTextBox.Text.RemoveNewLine(true);
            Notice.Text = text.RemoveNewLine(true);
            // Converts the shown size back to the stored size; for example, shown 14 is stored as
            // 8.
            Notice.FontSize = NoticeTextBox.FontSize - OffsetFontSize;
            // Empty text after stripping gives false, so callers can treat the result as nothing
            // to add.
            DialogResult = (!string.IsNullOrEmpty(text));
            Close();
        }

        /// <summary>
        /// The limits bound the shown size, so after a button click the stored size lies between 4
        /// and 14.
        /// </summary>
        private const double OffsetFontSize = 6;
        private const double MaxFontSize = 20;
        private const double MinFontSize = 10;

        private void IncreaseFontSize_OnClick(object sender, RoutedEventArgs e)
        {
            var fontSize = NoticeTextBox.FontSize + 2;
            // Example: a shown size of 19 + 2 = 21 is clamped to 20, and 14 is stored.
            if (fontSize > MaxFontSize)
                fontSize = MaxFontSize;

            // The notice keeps the stored size, as SubmitButton_OnClick sets it.
            Notice.FontSize = fontSize - OffsetFontSize;
            NoticeTextBox.FontSize = fontSize;
        }

        private void DecreaseFontSize_OnClick(object sender, RoutedEventArgs e)
        {
            var fontSize = NoticeTextBox.FontSize - 2;
            // Example: a shown size of 11 − 2 = 9 is raised to 10, and 4 is stored.
            if (fontSize < MinFontSize)
                fontSize = MinFontSize;

            Notice.FontSize = fontSize - OffsetFontSize;
            NoticeTextBox.FontSize = fontSize;
        }
        #endregion
    }
}
