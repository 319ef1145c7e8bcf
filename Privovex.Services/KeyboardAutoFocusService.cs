/*
 * Decides whether text from an application-wide source, such as typed keys, should go to a single
 * registered IFocusControl. Class-level focus handlers on every TextBoxBase and WebBrowser keep
 * HasFocused up to date. Input forwards content to the registered control only while none of those
 * controls has keyboard focus, unless the call forces it. Callers register a control, feed it
 * through Input, and unregister it to dispose it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Privovex.Models.Interfaces;

namespace Privovex.Services
{
    public static class KeyboardAutoFocusService
    {
        private const string AutoFocusedTextBoxName = "AutoFocusedTextBox";

        /// <summary>
        /// 获取当前应用程序中的具有焦点控件，如： TextBoxBase, WebBrowser
        /// </summary>
        private static IFocusControl FocusedControl { get; set; }
        /// <summary>
        /// 是否有焦点
        /// </summary>
        public static bool HasFocused { get; set; }


        /// <summary>
        /// Passing true for handledEventsToo means focus changes are tracked even when another
        /// handler marks the event handled. The static constructor runs once, on first use of the
        /// class, so tracking starts only from that point.
        /// </summary>
        static KeyboardAutoFocusService()
        {
            EventManager.RegisterClassHandler(typeof(TextBoxBase), UIElement.GotFocusEvent, new RoutedEventHandler(GotFocus), true);
            EventManager.RegisterClassHandler(typeof(WebBrowser), UIElement.GotFocusEvent, new RoutedEventHandler(GotFocus), true);

            EventManager.RegisterClassHandler(typeof(TextBoxBase), UIElement.LostFocusEvent, new RoutedEventHandler(LostFocus), true);
            EventManager.RegisterClassHandler(typeof(WebBrowser), UIElement.LostFocusEvent, new RoutedEventHandler(LostFocus), true);
        }

        private static void OnControlLostFocus(object sender, Models.EventArg.GenericEventArgs<bool> e)
        {
            HasFocused = false;
        }

        /// <summary>
        /// 注销控件
        /// </summary>
        public static void UnregisterFocusInputControl()
        {
            // Disposes the registered control and clears it, so Input does nothing until
            // RegisterFocusInputControl is called again.
            if (FocusedControl != null)
            {
                ((IDisposable)FocusedControl).Dispose();
                FocusedControl = null;
            }
        }

        /// <summary>
        /// 注册控件
        /// </summary>
        public static void RegisterFocusInputControl(IFocusControl control)
        {
            // Replaces any earlier control without disposing it.
            FocusedControl = control;
        }

        /// <summary>
        /// 输入内容
        /// </summary>
        /// <param name="isForce">false,根据HasFocused决定是否能够输入</param>
        public static void Input(string content, bool isForce = false)
        {
            if (FocusedControl != null)
            {
                // For example, while the user is typing in a TextBox, HasFocused is true, so the
                // content is dropped unless isForce is true.
                if (isForce || !HasFocused)
                {
                    FocusedControl.GetInput(content);
                }
            }
        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        private static void GotFocus(object sender, RoutedEventArgs e)
        {
            HasFocused = true;
        }

        /// <summary>
        /// 失去焦点
        /// </summary>
        private static void LostFocus(object sender, RoutedEventArgs e)
        {
            HasFocused = false;
        }
    }
}
