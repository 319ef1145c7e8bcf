/*
 * Attached properties that bind any CLR event of an element to an ICommand without code-behind.
 * Setting Command looks up the event named by EventName (Click by default) through reflection. It
 * then closes the generic OnEvent over that event's args type and subscribes the result as a typed
 * handler. When the event fires, OnEvent reads the element's current Command and runs it with the
 * sender and the event args wrapped together. EventName must already hold its final value when
 * Command is set.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Privovex.Models.EventArg;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 附加属性：控件的 EventName 事件发生时执行 Command，参数为 EventToCommandArgs&lt;事件参数类型&gt;（发送者和事件参数）
    /// </summary>
    public static class EventToCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventToCommand), new PropertyMetadata(null, OnCommandChanged));

        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.RegisterAttached("EventName", typeof(string), typeof(EventToCommand), new PropertyMetadata("Click"));

        public static ICommand GetCommand(DependencyObject element)
        {
            return (ICommand)element.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject element, ICommand value)
        {
            element.SetValue(CommandProperty, value);
        }

        public static string GetEventName(DependencyObject element)
        {
            return (string)element.GetValue(EventNameProperty);
        }

        public static void SetEventName(DependencyObject element, string value)
        {
            element.SetValue(EventNameProperty, value);
        }

        private static void OnCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                // Only a change away from null subscribes. A later swap reuses the existing
                // handler, which reads Command afresh on every event.
                return;
            }

            // 事件名在 XAML 中先于命令设置
            var eventInfo = element.GetType().GetEvent(GetEventName(element));
            // The second parameter of the delegate's Invoke is the event-args type, for example
            // RoutedEventArgs for Click. Closing OnEvent<T> over it makes the created delegate
            // match the event's handler type exactly.
            var argsType = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType;
            var handler = typeof(EventToCommand).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(argsType).CreateDelegate(eventInfo.EventHandlerType);
            eventInfo.AddEventHandler(element, handler);
        }

        private static void OnEvent<T>(object sender, T args) where T : EventArgs
        {
            var command = GetCommand((DependencyObject)sender);
            var parameter = new EventToCommandArgs<T>(sender, args);
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
