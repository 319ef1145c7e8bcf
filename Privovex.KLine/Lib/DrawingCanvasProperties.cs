/*
 * Declares the canvas's dependency properties and wraps each one in a CLR property that goes
 * through GetValue and SetValue. The static constructor registers every key with a default and,
 * for the drawing attributes and the scale, a change callback. Each attribute callback reads the
 * new value back from the canvas and passes it, with true, to the matching HelperFunctions apply
 * method. ActualScale also mirrors its value into CurrentActualScale, IsDirty raises
 * IsDirtyChanged from its setter, and Tool checks its index against the tools array before
 * storing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    public partial class DrawingCanvas
    {
        /// <summary>
        /// Key for Tool. Its default is ToolType.Pointer, so a new canvas starts with the pointer
        /// tool selected.
        /// </summary>
        public static readonly DependencyProperty ToolProperty;

        public static readonly DependencyProperty ActualScaleProperty;

        /// <summary>
        /// Key for IsDirty. It has no change callback; the event is raised only by the CLR setter.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty;

        public static readonly DependencyProperty LineWidthProperty;

        public static readonly DependencyProperty ObjectColorProperty;

        public static readonly DependencyProperty TextFontFamilyNameProperty;

        public static readonly DependencyProperty TextFontStyleProperty;

        public static readonly DependencyProperty TextFontWeightProperty;

        public static readonly DependencyProperty TextFontStretchProperty;

        public static readonly DependencyProperty TextFontSizeProperty;

        /// <summary>
        /// Undo and redo availability. Both default to false.
        /// </summary>
        public static readonly DependencyProperty CanUndoProperty;
        public static readonly DependencyProperty CanRedoProperty;

        /// <summary>
        /// Selection and deletion availability flags, read through their CLR properties.
        /// </summary>
        public static readonly DependencyProperty CanSelectAllProperty;
        public static readonly DependencyProperty CanUnselectAllProperty;
        public static readonly DependencyProperty CanDeleteProperty;
        public static readonly DependencyProperty CanDeleteAllProperty;

        /// <summary>
        /// Z-order availability flags, registered with the same false default as the other Can*
        /// flags.
        /// </summary>
        public static readonly DependencyProperty CanMoveToFrontProperty;
        public static readonly DependencyProperty CanMoveToBackProperty;

        public static readonly DependencyProperty CanSetPropertiesProperty;

        /// <summary>
        /// Also registers IsDirtyChangedEvent, which is declared in another part of this class;
        /// static readonly fields can only be assigned here.
        /// </summary>
        static DrawingCanvas()
        {
            // No change callback: the tool cursor is updated only by the Tool CLR setter.
            PropertyMetadata metadata = new PropertyMetadata(ToolType.Pointer);
            // The registered name matches the CLR property name, which WPF needs for bindings and
            // XAML to find the property.
            ToolProperty = DependencyProperty.Register("Tool", typeof(ToolType), typeof(DrawingCanvas), metadata);

            // Starts at 1.0; each change is pushed to every graphic.
            metadata = new PropertyMetadata(1.0, ActualScaleChanged);
            // WPF calls ActualScaleChanged after the new value is stored, so the callback can read
            // it back through the getter.
            ActualScaleProperty = DependencyProperty.Register("ActualScale", typeof(double), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            // Because no callback is attached, a value set through SetValue outside the CLR setter
            // does not raise IsDirtyChanged.
            IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(DrawingCanvas), metadata);

            // The change callbacks run only when the value actually differs, so setting the same
            // width, colour or font again applies nothing.
            metadata = new PropertyMetadata(3.0, LineWidthChanged);
            // The default width is 3.0. ApplyLineWidth does not run for the default itself, only
            // when a different value is later set.
            LineWidthProperty = DependencyProperty.Register("LineWidth", typeof(double), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(Colors.Orange, ObjectColorChanged);
            // The default colour is Colors.Orange and is passed to ApplyColor only when it is
            // changed.
            ObjectColorProperty = DependencyProperty.Register("ObjectColor", typeof(Color), typeof(DrawingCanvas), metadata);

            // The family is stored as a name string.
            metadata = new PropertyMetadata("宋体", TextFontFamilyNameChanged);
            // The default family name is stored as it stands and is handed unchanged to
            // ApplyFontFamily.
            TextFontFamilyNameProperty = DependencyProperty.Register("TextFontFamilyName", typeof(string), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(FontStyles.Normal, TextFontStyleChanged);
            TextFontStyleProperty = DependencyProperty.Register("TextFontStyle", typeof(FontStyle), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(FontWeights.Normal, TextFontWeightChanged);
            TextFontWeightProperty = DependencyProperty.Register("TextFontWeight", typeof(FontWeight), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(FontStretches.Normal, TextFontStretchChanged);
            TextFontStretchProperty = DependencyProperty.Register("TextFontStretch", typeof(FontStretch), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(5.0, TextFontSizeChanged);
            // The default text size is 5.0, in the units that ApplyFontSize receives.
            TextFontSizeProperty = DependencyProperty.Register("TextFontSize", typeof(double), typeof(DrawingCanvas), metadata);

            // The Can* flags stay false until UpdateState first runs. They are dependency
            // properties so the UI can bind to them; only this assembly sets them.
            metadata = new PropertyMetadata(false);
            CanUndoProperty = DependencyProperty.Register("CanUndo", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanRedoProperty = DependencyProperty.Register("CanRedo", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanSelectAllProperty = DependencyProperty.Register("CanSelectAll", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanUnselectAllProperty = DependencyProperty.Register("CanUnselectAll", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanDeleteProperty = DependencyProperty.Register("CanDelete", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanDeleteAllProperty = DependencyProperty.Register("CanDeleteAll", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanMoveToFrontProperty = DependencyProperty.Register("CanMoveToFront", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            CanMoveToBackProperty = DependencyProperty.Register("CanMoveToBack", typeof(bool), typeof(DrawingCanvas), metadata);

            metadata = new PropertyMetadata(false);
            // The last Can* flag. The registration below must also stay in this constructor, since
            // IsDirtyChangedEvent is assigned here.
            CanSetPropertiesProperty = DependencyProperty.Register("CanSetProperties", typeof(bool), typeof(DrawingCanvas), metadata);

            // The event bubbles to ancestors under the name registered here.
            IsDirtyChangedEvent = EventManager.RegisterRoutedEvent(
                "IsDirtyChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(DrawingCanvas));
        }

        public ToolType Tool
        {
            get
            {
                // The unboxing cast matches the ToolType type given at registration.
                return (ToolType)GetValue(ToolProperty);
            }

            set
            {
                // Values outside the tools array are ignored silently. The value's slot must hold
                // a tool, since that tool's cursor is applied right after.
                if ((int)value >= 0 && (int)value < tools.Length)
                {
                    // The value is stored first, so the cursor lookup below reads back the value
                    // that was just set.
                    SetValue(ToolProperty, value);
                    // Example: with five tools, value 2 stores 2 and applies tools[2]'s cursor,
                    // while value 5 fails the range check and leaves both the property and the
                    // cursor as they were.
                    tools[(int)Tool].SetCursor(this);
                }
            }
        }

        public double ActualScale
        {
            get
            {
                return (double)GetValue(ActualScaleProperty);
            }

            set
            {
                // Both stores are written together: the dependency property, which notifies the
                // graphics, and the shared static.
                SetValue(ActualScaleProperty, value);
                // SetValue has already run ActualScaleChanged at this point. During that callback,
                // CurrentActualScale still holds the previous scale.
                CurrentActualScale = value;
            }
        }
        
        /// <summary>
        /// Only graphics already in the list get the new scale; graphics added later receive it
        /// through RefreshClip.
        /// </summary>
        private static void ActualScaleChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            // The callback is registered only on this class, so the cast yields a canvas.
            var canvas = property as DrawingCanvas;
            // This reads the stored value instead of args.NewValue; both hold the same number once
            // the callback runs.
            double newActualScale = canvas.ActualScale;

            // The loop walks the list as it is at this moment. Each graphic gets its own
            // ActualScale assignment.
            foreach (GraphicsBase graphics in canvas.GraphicsList)
            {
                graphics.ActualScale = newActualScale;
            }
        }

        public bool IsDirty
        {
            get
            {
                return (bool)GetValue(IsDirtyProperty);
            }

            // Raises IsDirtyChanged on every assignment, whether or not the value changed.
            internal set
            {
                // The value is stored before the event is raised, so handlers that read IsDirty
                // see the new state.
                SetValue(IsDirtyProperty, value);
                var eventArgs = new RoutedEventArgs(IsDirtyChangedEvent);
                // The event starts at this canvas and bubbles up through its ancestors.
                RaiseEvent(eventArgs);
            }
        }

        public bool CanUndo
        {
            get
            {
                return (bool)GetValue(CanUndoProperty);
            }

            // Internal setter: callers outside the assembly can read the flag but not assign it.
            internal set
            {
                SetValue(CanUndoProperty, value);
            }
        }

        public bool CanRedo
        {
            get
            {
                return (bool)GetValue(CanRedoProperty);
            }

            // Like CanUndo, this setter only stores the value and has no callback attached.
            internal set
            {
                SetValue(CanRedoProperty, value);
            }
        }

        public bool CanSelectAll
        {
            get
            {
                return (bool)GetValue(CanSelectAllProperty);
            }

            internal set
            {
                SetValue(CanSelectAllProperty, value);
            }
        }

        public bool CanUnselectAll
        {
            get
            {
                return (bool)GetValue(CanUnselectAllProperty);
            }

            internal set
            {
                SetValue(CanUnselectAllProperty, value);
            }
        }

        public bool CanDelete
        {
            get
            {
                return (bool)GetValue(CanDeleteProperty);
            }

            internal set
            {
                SetValue(CanDeleteProperty, value);
            }
        }

        public bool CanDeleteAll
        {
            get
            {
                return (bool)GetValue(CanDeleteAllProperty);
            }

            internal set
            {
                SetValue(CanDeleteAllProperty, value);
            }
        }

        public bool CanMoveToFront
        {
            get
            {
                return (bool)GetValue(CanMoveToFrontProperty);
            }

            internal set
            {
                SetValue(CanMoveToFrontProperty, value);
            }
        }

        public bool CanMoveToBack
        {
            get
            {
                return (bool)GetValue(CanMoveToBackProperty);
            }

            internal set
            {
                SetValue(CanMoveToBackProperty, value);
            }
        }

        public bool CanSetProperties
        {
            get
            {
                return (bool)GetValue(CanSetPropertiesProperty);
            }

            internal set
            {
                SetValue(CanSetPropertiesProperty, value);
            }
        }
        public double LineWidth
        {
            get
            {
                return (double)GetValue(LineWidthProperty);
            }

            // Setting a width different from the current one triggers LineWidthChanged, which
            // applies it through HelperFunctions.
            set
            {
                SetValue(LineWidthProperty, value);
            }
        }

        /// <summary>
        /// The new width is read back from the canvas rather than from args. It is passed to
        /// ApplyLineWidth together with true.
        /// </summary>
        private static void LineWidthChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // The callbacks are registered only on DrawingCanvas, so the cast never yields null.
            HelperFunctions.ApplyLineWidth(canvas, canvas.LineWidth, true);
        }

        public Color ObjectColor
        {
            get
            {
                return (Color)GetValue(ObjectColorProperty);
            }

            // Setting a different colour triggers ObjectColorChanged. Setting the same colour
            // again does not.
            set
            {
                SetValue(ObjectColorProperty, value);
            }
        }

        private static void ObjectColorChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // Same pattern as the line width: the stored colour is read back and passed with true
            // to ApplyColor.
            HelperFunctions.ApplyColor(canvas, canvas.ObjectColor, true);
        }

        public string TextFontFamilyName
        {
            get
            {
                return (string)GetValue(TextFontFamilyNameProperty);
            }

            // A null or unknown name is stored as given. The property itself does no check before
            // ApplyFontFamily receives it.
            set
            {
                SetValue(TextFontFamilyNameProperty, value);
            }
        }
        
        private static void TextFontFamilyNameChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // Passes the stored family name, not a FontFamily object, on to ApplyFontFamily.
            HelperFunctions.ApplyFontFamily(canvas, canvas.TextFontFamilyName, true);
        }

        public FontStyle TextFontStyle
        {
            get
            {
                return (FontStyle)GetValue(TextFontStyleProperty);
            }

            set
            {
                SetValue(TextFontStyleProperty, value);
            }
        }
        
        private static void TextFontStyleChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // The stored FontStyle is passed with true, matching the other attribute callbacks.
            HelperFunctions.ApplyFontStyle(canvas, canvas.TextFontStyle, true);
        }

        public FontWeight TextFontWeight
        {
            get
            {
                return (FontWeight)GetValue(TextFontWeightProperty);
            }

            set
            {
                SetValue(TextFontWeightProperty, value);
            }
        }
        
        private static void TextFontWeightChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // The stored FontWeight is passed with true to ApplyFontWeight.
            HelperFunctions.ApplyFontWeight(canvas, canvas.TextFontWeight, true);
        }

        public FontStretch TextFontStretch
        {
            get
            {
                return (FontStretch)GetValue(TextFontStretchProperty);
            }

            set
            {
                SetValue(TextFontStretchProperty, value);
            }
        }
        
        private static void TextFontStretchChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // The stored FontStretch is passed with true to ApplyFontStretch.
            HelperFunctions.ApplyFontStretch(canvas, canvas.TextFontStretch, true);
        }

        public double TextFontSize
        {
            get
            {
                return (double)GetValue(TextFontSizeProperty);
            }

            // The size is stored without a range check, so zero or negative values also reach
            // TextFontSizeChanged when they differ from the current value.
            set
            {
                SetValue(TextFontSizeProperty, value);
            }
        }
        
        private static void TextFontSizeChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            var canvas = property as DrawingCanvas;
            // Last attribute callback: the stored size is read back and passed with true to
            // ApplyFontSize.
            HelperFunctions.ApplyFontSize(canvas, canvas.TextFontSize, true);
        }
    }
}
