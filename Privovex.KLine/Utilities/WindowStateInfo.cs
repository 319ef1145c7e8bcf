/*
 * Holds a window's left and top position, width, height and WPF WindowState as plain settable
 * values, storing each exactly as given.
 */
using System.Windows;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 窗体状态信息
    /// </summary>
    public class WindowStateInfo
    {
        public WindowStateInfo()
        {
            // Only State needs setting here; Left, Top, Width and Height keep the default 0 until
            // assigned, so a new instance describes a zero-sized window at the origin.
            this.state = WindowState.Normal;
        }

        private double left;

        public double Left
        {
            get { return left; }
            set { left = value; }
        }
        private double top;

        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        private double width;

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        private double height;

        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        private WindowState state;
        /// <summary>
        /// 获取或设置一个值，表示窗口的状态
        /// </summary>
        public WindowState State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
