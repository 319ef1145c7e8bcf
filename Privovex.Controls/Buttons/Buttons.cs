using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Privovex.Controls.Buttons
{
    /// <summary>
    /// 图片按钮；未给内容时显示 Tag 或命令的名称
    /// </summary>
    public class ImageButton : Button
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Content == null)
            {
                var command = Command as RoutedUICommand;
                Content = Tag ?? (command == null ? null : command.Text);
            }
        }
    }

    /// <summary>
    /// 可选中的图片按钮；未给内容时显示 Tag
    /// </summary>
    public class ToggleImageButton : ToggleButton
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Content == null)
            {
                Content = Tag;
            }
        }
    }

    /// <summary>
    /// 图文按钮
    /// </summary>
    public class ImageAndTextButton : Button
    {
    }
}
