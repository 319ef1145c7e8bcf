/*
 * Exposes IsDirtyChanged as a CLR event whose add and remove forward handlers to the
 * IsDirtyChangedEvent routed event on this canvas.
 */
using System.Windows;

namespace Privovex.KLine.Lib
{
    public partial class DrawingCanvas
    {
        public static readonly RoutedEvent IsDirtyChangedEvent;

        public event RoutedEventHandler IsDirtyChanged
        {
            add
            {
                AddHandler(IsDirtyChangedEvent, value);
            }

            remove
            {
                RemoveHandler(IsDirtyChangedEvent, value);
            }
        }
    }
}
