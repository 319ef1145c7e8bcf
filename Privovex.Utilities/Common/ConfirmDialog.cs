/*
 * Thin wrappers over MessageBox.Show with a fixed caption. Both block until the user answers.
 */
using System.Windows;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 模态提示框
    /// </summary>
    public static class ConfirmDialog
    {
        private const string Caption = "提示";

        /// <summary>
        /// 确定返回 true，取消返回 false
        /// </summary>
        public static bool OkCancel(string message, MessageBoxImage image = MessageBoxImage.Question)
        {
            // Closing the box with its close button yields Cancel, so anything but OK returns
            // false.
            return MessageBox.Show(message, Caption, MessageBoxButton.OKCancel, image) == MessageBoxResult.OK;
        }

        public static void Ok(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
