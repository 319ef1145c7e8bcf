/*
 * Shows sixteen fixed colors as clickable swatch buttons and tracks the chosen one. Each click
 * sets SelectedColor and raises SelectedColorChanged with the old and new color, even when the
 * color does not change. Reset and the constructor set black directly and raise no event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Privovex.Controls.Others.SmithHtmlEditor.Views
{
    /// <summary>
    /// 颜色选择器
    /// </summary>
    public class ColorPicker : UserControl
    {
        /// <summary>
        /// Displayed as two rows of eight. The source lists them four per line, but the panel width
        /// sets the row length.
        /// </summary>
        private static readonly Color[] PaletteColors =
        {
            Colors.Black, Colors.Gray, Colors.Silver, Colors.White,
            Colors.Maroon, Colors.Red, Colors.Orange, Colors.Yellow,
            Colors.Olive, Colors.Lime, Colors.Green, Colors.Teal,
            Colors.Cyan, Colors.Blue, Colors.Navy, Colors.Purple
        };

        /// <summary>
        /// 构造函数
        /// </summary>
        public ColorPicker()
        {
            // Each swatch is 18 wide plus a margin of 2 on each side, which makes 22. A width of 8
            // × 22 = 176 therefore fits exactly eight swatches per row.
            var panel = new WrapPanel { Width = 8 * 22 };
            foreach (var color in PaletteColors)
            {
                var swatch = new Button
                {
                    Width = 18,
                    Height = 18,
                    Margin = new Thickness(2),
                    Background = new SolidColorBrush(color),
                    ToolTip = color.ToString()
                };
                // This per-iteration local gives each click handler its own color instead of a
                // shared loop variable.
                var swatchColor = color;
                swatch.Click += (sender, e) => SelectColor(swatchColor);
                panel.Children.Add(swatch);
            }

            Content = panel;
            // The default is set without raising an event, so subscribers never hear about the
            // starting black.
            SelectedColor = Colors.Black;
        }

        /// <summary>
        /// 选中颜色改变
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

        /// <summary>
        /// 选中的颜色
        /// </summary>
        public Color SelectedColor { get; private set; }

        /// <summary>
        /// 恢复默认颜色（黑色），不触发事件
        /// </summary>
        public void Reset()
        {
            SelectedColor = Colors.Black;
        }

        /// <summary>
        /// 每次点击都触发事件，重置后再选黑色也会生效
        /// </summary>
        private void SelectColor(Color color)
        {
            var oldColor = SelectedColor;
            SelectedColor = color;
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            var handler = SelectedColorChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs<Color>(oldColor, color));
            }
        }
    }
}
