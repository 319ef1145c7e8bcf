/*
 * Hosts a chart and the user's drawings on one WPF canvas. Every graphic lives in a single
 * VisualCollection that serves as the canvas's visual children, and an open editing TextBox is
 * shown on top of them. SwitchView picks the chart object, mouse input is handed to the tool
 * object chosen by Tool, and edits are recorded through an UndoManager. Selection, editing and
 * history commands each call UpdateState afterwards, which recomputes the Can* flags that
 * ShowContextMenu reads to enable menu items. Save and Load move only user drawings to and from
 * XML, and SendSynchronousData wraps chart state for SynchronizeDataHandler listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using Privovex.KLine.Utilities;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    public partial class DrawingCanvas : Canvas
    {
        #region Fields
        public static double CurrentActualScale;

        /// <summary>
        /// Holds chart graphics and user drawings alike as GraphicsBase visuals parented to this
        /// canvas. List order is drawing order, with later items on top, which is why the hit tests
        /// below walk it from the end. GraphicsType filters such as UserPaint tell the user's
        /// drawings apart from the chart's.
        /// </summary>
        private readonly VisualCollection graphicsList;

        /// <summary>
        /// Kept apart from the tools array because the canvas uses it directly: its TextBox becomes
        /// the extra visual child and is torn down in HideTextbox.
        /// </summary>
        private readonly ToolText toolText;

        /// <summary>
        /// Indexed by (int)ToolType. The mouse handlers look up the entry for the current Tool and
        /// ignore input when that entry is null.
        /// </summary>
        private readonly Tool[] tools;

        private readonly UndoManager undoManager;

        private ContextMenu contextMenu;

        /// <summary>
        /// Set once a right-button drag has queued a pan, so MouseUp skips the context menu for
        /// that release.
        /// </summary>
        private bool isMove;

        /// <summary>
        /// True only after a right press that began on this canvas, so a right drag whose press
        /// happened elsewhere neither pans nor moves the crosshair.
        /// </summary>
        private bool isRightButtonPressed;
        #endregion

        #region Properties
        /// <summary>
        /// CanDraw compares this with CurrentDrawingChart's type, and mouse presses are ignored
        /// while the two differ.
        /// </summary>
        public SynchronizationStateBase SynchronizationState { get; set; }

        public IDrawing CurrentDrawingChart { get; set; }

        public GraphicsBase CurrentDrawnGraphics { get; set; }

        /// <summary>
        /// When false, input still moves and toggles the crosshair, but tool presses, panning,
        /// zooming, text editing and the context menu are off.
        /// </summary>
        public bool IsAllowedOperateChart { get; set; }

        public bool HasCapturedMouse { get; set; }

        /// <summary>
        /// Updated on every mouse move, even before a chart exists, and used as the anchor for
        /// keyboard crosshair moves.
        /// </summary>
        private Point CurrentMousePosition { get; set; }

        #endregion

        #region Synchronizing Data Event

        /// <summary>
        /// Raised synchronously by SendSynchronousData; the argument carries the chart type and
        /// either a KLineState or a TimeSharingState.
        /// </summary>
        public event EventHandler<GenericEventArgs<SynchronizationState>> SynchronizeDataHandler;

        #endregion

        #region Constructor

        public DrawingCanvas()
        {
            graphicsList = new VisualCollection(this);
            UseLayoutRounding = true;
            CreateContextMenu();

            // Sized to ToolType.Max so every ToolType casts to a valid index; a ToolType with no
            // assignment below keeps a null slot.
            tools = new Tool[(int)ToolType.Max];
            tools[(int)ToolType.Pointer] = new ToolPointer();
            tools[(int)ToolType.GannFanLine] = new ToolGannFanLine();
            tools[(int)ToolType.GoldenSectionLine] = new ToolGoldenSectionLine();
            tools[(int)ToolType.Rectangle] = new ToolRectangle();
            tools[(int)ToolType.Ellipse] = new ToolEllipse();
            // One ToolLine class serves three tools, told apart only by the ChartChangeMode it is
            // given.
            tools[(int)ToolType.Line] = new ToolLine(ChartChangeMode.Line);
            tools[(int)ToolType.SegmentLine] = new ToolLine(ChartChangeMode.Ray);
            tools[(int)ToolType.ArrowLine] = new ToolLine(ChartChangeMode.Arrow);
            tools[(int)ToolType.PolyLine] = new ToolPolyLine();
            toolText = new ToolText(this);
            tools[(int)ToolType.Text] = toolText;

            // Subscribed here so that CanUndo, CanRedo and IsDirty follow every change in the undo
            // history.
            undoManager = new UndoManager(this);
            undoManager.StateChanged += undoManager_StateChanged;

            // Hides the default WPF focus rectangle, since the canvas takes keyboard focus on each
            // press.
            FocusVisualStyle = null;

            // Focusable is only set once the canvas has loaded; the arrow and Escape keys reach
            // KeyDown only while the canvas has focus.
            Loaded += DrawingCanvas_Loaded;
            MouseDown += DrawingCanvas_MouseDown;
            MouseMove += DrawingCanvas_MouseMove;
            MouseUp += DrawingCanvas_MouseUp;
            MouseWheel += DrawingCanvas_MouseWheel;
            KeyDown += DrawingCanvas_KeyDown;
            LostMouseCapture += DrawingCanvas_LostMouseCapture;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the chart object with a new one bound to this canvas and initialises it from
        /// state. A drawingType outside the two cases keeps the previous chart, which still
        /// receives InitCanvas.
        /// </summary>
        public void SwitchView(DrawingType drawingType, SynchronizationStateBase state)
        {
            switch (drawingType)
            {
                case DrawingType.KLine:
                    CurrentDrawingChart = new DrawingKLineChart(this);
                    break;
                case DrawingType.TimeSharing:
                    CurrentDrawingChart = new DrawingTimeSharingChart(this);
                    break;
            }

            CurrentDrawingChart.InitCanvas(state);
        }

        /// <summary>
        /// Removes chart graphics as well as user drawings and empties the undo history, then
        /// recomputes the Can* flags so the menu items turn off.
        /// </summary>
        public void Clear()
        {
            graphicsList.Clear();
            ClearHistory();
            UpdateState();
        }

        /// <summary>
        /// Writes the user's drawings, not the chart's own graphics, through SerializationHelper.
        /// IO and XmlSerializer failures are rethrown as DrawingCanvasException; other exceptions
        /// pass through unchanged.
        /// </summary>
        public void Save(string fileName)
        {
            try
            {
                var helper = new SerializationHelper(graphicsList);

                var serializer = new XmlSerializer(typeof(SerializationHelper));

                using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    serializer.Serialize(stream, helper);
                    // History is cleared only after Serialize returns, so a failed write keeps the
                    // undo stack.
                    ClearHistory();
                    UpdateState();
                }
            }
            catch (IOException exc)
            {
                throw new DrawingCanvasException(exc.Message, exc);
            }
            catch (InvalidOperationException exc)
            {
                throw new DrawingCanvasException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Deserializes the whole file before touching the canvas, so a missing file or bad XML
        /// leaves the current drawings in place. All listed failures, including an empty Graphics
        /// list, reach the caller as DrawingCanvasException.
        /// </summary>
        public void Load(string fileName)
        {
            try
            {
                SerializationHelper helper;

                var serializer = new XmlSerializer(typeof(SerializationHelper));

                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    helper = (SerializationHelper)serializer.Deserialize(stream);
                }

                // When deserialization yields no Graphics list, loading stops before anything is
                // deleted. This exception is thrown directly rather than wrapped.
                if (helper.Graphics == null)
                {
                    throw new DrawingCanvasException("NoInfoInXMLFile");
                }

                // Only the user's drawings are replaced; the chart stays. Past this point the
                // existing drawings are gone, even if CreateGraphics fails partway.
                HelperFunctions.SynchronizeGraphics(this, HelperFunctions.GetUserGraphics(this), GraphicsOperation.Delete);
                HelperFunctions.DeleteGraphics(this, GraphicsType.UserPaint);

                var loaded = new List<GraphicsBase>();
                // Each saved properties object rebuilds its own graphic, and file order becomes
                // list order, so later entries draw on top.
                foreach (PropertiesGraphicsBase propGraphics in helper.Graphics)
                {
                    var graphics = propGraphics.CreateGraphics();
                    graphicsList.Add(graphics);
                    loaded.Add(graphics);
                }

                // As after drawing: the state keeps them through redraws and sends them to the
                // listeners, and the redraw puts them at their data positions.
                HelperFunctions.SynchronizeGraphics(this, loaded, GraphicsOperation.Add);
                HelperFunctions.RedrawUserGraphics(this);

                // Clips and scale are applied only after the new graphics are in the list, so the
                // loaded graphics get them too.
                RefreshClip();
                ClearHistory();
                UpdateState();
            }
            catch (IOException exc)
            {
                throw new DrawingCanvasException(exc.Message, exc);
            }
            catch (InvalidOperationException exc)
            {
                throw new DrawingCanvasException(exc.Message, exc);
            }
            catch (ArgumentNullException exc)
            {
                throw new DrawingCanvasException(exc.Message, exc);
            }
        }

        /// <summary>
        /// This wrapper and the ones below call UpdateState after their helper, so the Can* flags
        /// match the new selection and contents.
        /// </summary>
        public void SelectAll()
        {
            HelperFunctions.SelectAll(this);
            UpdateState();
        }

        public void UnselectAll()
        {
            HelperFunctions.UnselectAll(this);
            UpdateState();
        }

        public void Delete()
        {
            HelperFunctions.DeleteSelection(this);
            UpdateState();
        }

        public void MoveToFront()
        {
            HelperFunctions.MoveSelectionToFront(this);
            UpdateState();
        }

        public void MoveToBack()
        {
            HelperFunctions.MoveSelectionToBack(this);
            UpdateState();
        }

        public void SetProperties()
        {
            HelperFunctions.ApplyProperties(this);
            UpdateState();
        }

        /// <summary>
        /// Sets a clip rectangle for each listed GraphicsType and copies ActualScale onto every
        /// graphic; graphics of other types keep their current clip. It reads
        /// CurrentDrawingChart.ChartBottom, so a chart must be set first.
        /// </summary>
        public void RefreshClip()
        {
            foreach (GraphicsBase graphics in graphicsList)
            {
                switch (graphics.CurrentGraphicsType)
                {
                    case GraphicsType.Background:
                        graphics.Clip = new RectangleGeometry(new Rect(0, 0, 333, 250));
                        break;
                    case GraphicsType.UserPaint:
                    case GraphicsType.MainChart:
                    case GraphicsType.KLine:
                        // The top edge is 8 and the height is ChartBottom - 8, so the clip ends at
                        // ChartBottom: with ChartBottom 130 the rect spans y 8 to 130.
                        graphics.Clip = new RectangleGeometry(new Rect(17, 8, 300, CurrentDrawingChart.ChartBottom - 8));
                        break;
                    case GraphicsType.Index:
                        graphics.Clip = new RectangleGeometry(new Rect(17, 143, 300, 100));
                        break;
                }

                graphics.ActualScale = ActualScale;
            }
        }

        /// <summary>
        /// Drops clipping from every graphic until RefreshClip sets it again.
        /// </summary>
        public void RemoveClip()
        {
            foreach (GraphicsBase graphics in graphicsList)
            {
                graphics.Clip = null;
            }
        }

        public void Undo()
        {
            undoManager.Undo();
            UpdateState();
        }

        public void Redo()
        {
            undoManager.Redo();
            UpdateState();
        }

        /// <summary>
        /// Any state that is not a KLineState is cast to TimeSharingState, so a state of any other
        /// type throws InvalidCastException.
        /// </summary>
        public void SendSynchronousData(object state)
        {
            var sharedState = new SynchronizationState();

            if (state is KLineState)
            {
                sharedState.Type = DrawingType.KLine;
                sharedState.KLineState = (KLineState)state;
            }
            else
            {
                sharedState.Type = DrawingType.TimeSharing;
                sharedState.TimeSharingState = (TimeSharingState)state;
            }

            // No event is raised when nobody has subscribed.
            if (SynchronizeDataHandler != null)
            {
                SynchronizeDataHandler(this, new GenericEventArgs<SynchronizationState>(sharedState));
            }
        }
        #endregion

        #region Event Handler
        private void DrawingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            Focusable = true;
        }

        /// <summary>
        /// The ContextMenuCommand in the MenuItem's Tag alone picks the action. DeleteAll goes
        /// straight to DeleteGraphics for UserPaint graphics, so chart graphics stay.
        /// </summary>
        private void contextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem == null)
            {
                return;
            }

            var command = (ContextMenuCommand)menuItem.Tag;

            switch (command)
            {
                case ContextMenuCommand.SelectAll:
                    SelectAll();
                    break;

                case ContextMenuCommand.UnselectAll:
                    UnselectAll();
                    break;

                case ContextMenuCommand.Delete:
                    Delete();
                    break;

                case ContextMenuCommand.DeleteAll:
                    HelperFunctions.DeleteGraphics(this, GraphicsType.UserPaint, true);
                    UpdateState();
                    break;

                case ContextMenuCommand.MoveToFront:
                    MoveToFront();
                    break;

                case ContextMenuCommand.MoveToBack:
                    MoveToBack();
                    break;

                case ContextMenuCommand.Undo:
                    Undo();
                    break;

                case ContextMenuCommand.Redo:
                    Redo();
                    break;

                case ContextMenuCommand.SerProperties:
                    SetProperties();
                    break;
            }
        }

        /// <summary>
        /// Mirrors the undo manager's flags onto the canvas; IsDirty is assigned only when its
        /// value differs from the manager's.
        /// </summary>
        void undoManager_StateChanged(object sender, EventArgs e)
        {
            CanUndo = undoManager.CanUndo;
            CanRedo = undoManager.CanRedo;

            if (undoManager.IsDirty != IsDirty)
            {
                IsDirty = undoManager.IsDirty;
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Built once in the constructor and reopened on each right click. ShowContextMenu and
        /// contextMenuItem_Click both unbox Tag as ContextMenuCommand, so any new MenuItem needs
        /// one; the Separator is not a MenuItem and gets no handler or enabling.
        /// </summary>
        private void CreateContextMenu()
        {
            contextMenu = new ContextMenu();

            var selectAllMenu = new MenuItem { Header = "选择所有", Tag = ContextMenuCommand.SelectAll };
            selectAllMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(selectAllMenu);

            var unselectAllMenu = new MenuItem { Header = "取消选择所有", Tag = ContextMenuCommand.UnselectAll };
            unselectAllMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(unselectAllMenu);

            var deleteMenu = new MenuItem { Header = "删除", Tag = ContextMenuCommand.Delete };
            deleteMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(deleteMenu);

            var deleteAllMenu = new MenuItem { Header = "删除所有画线", Tag = ContextMenuCommand.DeleteAll };
            deleteAllMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(deleteAllMenu);

            contextMenu.Items.Add(new Separator());

            var moveToFrontMenu = new MenuItem { Header = "置前", Tag = ContextMenuCommand.MoveToFront };
            moveToFrontMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(moveToFrontMenu);

            var moveToBackMenu = new MenuItem { Header = "置后", Tag = ContextMenuCommand.MoveToBack };
            moveToBackMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(moveToBackMenu);

            var undoMenu = new MenuItem { Header = "撤销", Tag = ContextMenuCommand.Undo };
            undoMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(undoMenu);

            var redoMenu = new MenuItem { Header = "重做", Tag = ContextMenuCommand.Redo };
            redoMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(redoMenu);

            var propertiesMenu = new MenuItem { Header = "属性", Tag = ContextMenuCommand.SerProperties };
            propertiesMenu.Click += contextMenuItem_Click;
            contextMenu.Items.Add(propertiesMenu);
        }

        /// <summary>
        /// Clicking an unselected graphic makes it the only selection, clicking a selected one
        /// keeps the whole selection, and clicking empty space clears the selection.
        /// </summary>
        private void ShowContextMenu(MouseButtonEventArgs e)
        {
            if (!IsAllowedOperateChart)
            {
                return;
            }

            Point position = e.GetPosition(this);

            GraphicsBase hitTestResult = null;

            // Walks from the end so the topmost graphic wins. A graphic of any type in the list
            // can be hit, and a MakeHitTest result of 0 counts as a hit.
            for (int index = graphicsList.Count - 1; index >= 0; index--)
            {
                if (((GraphicsBase)graphicsList[index]).MakeHitTest(position) == 0)
                {
                    hitTestResult = (GraphicsBase)graphicsList[index];
                    break;
                }
            }

            if (hitTestResult != null)
            {
                if (!hitTestResult.IsSelected)
                {
                    UnselectAll();
                }

                hitTestResult.IsSelected = true;
            }
            else
            {
                UnselectAll();
            }

            // Recomputed before the items are enabled, so they reflect the selection just changed.
            UpdateState();

            foreach (object item in contextMenu.Items)
            {
                var menuItem = item as MenuItem;

                if (menuItem != null)
                {
                    var command = (ContextMenuCommand)menuItem.Tag;

                    switch (command)
                    {
                        case ContextMenuCommand.SelectAll:
                            menuItem.IsEnabled = CanSelectAll;
                            break;

                        case ContextMenuCommand.UnselectAll:
                            menuItem.IsEnabled = CanUnselectAll;
                            break;

                        case ContextMenuCommand.Delete:
                            menuItem.IsEnabled = CanDelete;
                            break;

                        case ContextMenuCommand.DeleteAll:
                            menuItem.IsEnabled = CanDeleteAll;
                            break;

                        case ContextMenuCommand.MoveToFront:
                            menuItem.IsEnabled = CanMoveToFront;
                            break;

                        case ContextMenuCommand.MoveToBack:
                            menuItem.IsEnabled = CanMoveToBack;
                            break;

                        case ContextMenuCommand.Undo:
                            menuItem.IsEnabled = CanUndo;
                            break;

                        case ContextMenuCommand.Redo:
                            menuItem.IsEnabled = CanRedo;
                            break;

                        case ContextMenuCommand.SerProperties:
                            menuItem.IsEnabled = CanSetProperties;
                            break;
                    }
                }
            }

            contextMenu.IsOpen = true;
        }

        /// <summary>
        /// Ends in-place text editing and records the result in one of three ways. Emptied text
        /// deletes the graphic, with a history entry only if it had text before; changed existing
        /// text becomes a CommandChangeState; new text becomes a CommandAdd. Nothing is recorded
        /// when the trimmed text equals OldText, for example OldText "abc" and typed "abc ".
        /// </summary>
        internal void HideTextbox(GraphicsText graphicsText)
        {
            if (toolText.TextBox == null)
            {
                return;
            }

            // Selected before the commands below are built, because those commands are built from
            // the canvas rather than from this graphic.
            graphicsText.IsSelected = true;

            // A new text box left empty is simply dropped, with no history entry.
            if (toolText.TextBox.Text.Trim().Length == 0)
            {
                if (!string.IsNullOrEmpty(toolText.OldText))
                {
                    undoManager.AddCommandToHistory(new CommandDelete(this));
                }

                graphicsList.Remove(graphicsText);
            }
            else if (!string.IsNullOrEmpty(toolText.OldText))
            {
                if (toolText.TextBox.Text.Trim() != toolText.OldText)
                {
                    // Created before Text changes and completed with NewState after
                    // UpdateRectangle, so the command brackets the edit.
                    var command = new CommandChangeState(this);
                    graphicsText.Text = toolText.TextBox.Text.Trim();
                    graphicsText.UpdateRectangle();
                    command.NewState(this);
                    undoManager.AddCommandToHistory(command);
                }
            }
            else
            {
                graphicsText.Text = toolText.TextBox.Text.Trim();
                graphicsText.UpdateRectangle();
                undoManager.AddCommandToHistory(new CommandAdd(graphicsText));
            }

            // Clearing TextBox shrinks VisualChildrenCount back to the graphics count, and Focus
            // returns keyboard input to the canvas.
            Children.Remove(toolText.TextBox);
            toolText.TextBox = null;
            Focus();
        }

        /// <summary>
        /// Looks, topmost first, for a UserPaint GraphicsText that Contains the point and opens its
        /// text box; returning true tells MouseDown to skip the crosshair toggle.
        /// </summary>
        private bool HandleDoubleClick(MouseButtonEventArgs e)
        {
            if (IsAllowedOperateChart)
            {
                Point position = e.GetPosition(this);

                for (int index = graphicsList.Count - 1; index >= 0; index--)
                {
                    var graphics = graphicsList[index] as GraphicsText;
                    if (graphics != null && graphics.CurrentGraphicsType == GraphicsType.UserPaint && graphics.Contains(position))
                    {
                        toolText.CreateTextBox(graphics, this);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Entry point for tools to push commands onto this canvas's undo history.
        /// </summary>
        internal void AddCommandToHistory(CommandBase command)
        {
            undoManager.AddCommandToHistory(command);
        }

        private void ClearHistory()
        {
            undoManager.ClearHistory();
        }

        /// <summary>
        /// Derives the flags from the whole graphics list, chart graphics included, so any graphic
        /// present enables SelectAll, UnselectAll and DeleteAll even when none is selected. Only
        /// CanSetProperties is decided by a helper.
        /// </summary>
        private void UpdateState()
        {
            bool isNotEmpty = Count > 0;
            bool isSelection = SelectionCount > 0;

            CanSelectAll = isNotEmpty;
            CanUnselectAll = isNotEmpty;
            CanDelete = isSelection;
            CanDeleteAll = isNotEmpty;
            CanMoveToFront = isSelection;
            CanMoveToBack = isSelection;
            CanSetProperties = HelperFunctions.CanApplyProperties(this);
        }

        #endregion

        #region  Internal Propertities
        /// <summary>
        /// Returns null instead of throwing when index is out of range.
        /// </summary>
        internal GraphicsBase this[int index]
        {
            get
            {
                return index >= 0 && index < Count ? (GraphicsBase)graphicsList[index] : null;
            }
        }

        internal int Count
        {
            get
            {
                return graphicsList.Count;
            }
        }

        internal int SelectionCount
        {
            get
            {
                // The Cast requires every visual in graphicsList to be a GraphicsBase.
                return graphicsList.Cast<GraphicsBase>().Count(g => g.IsSelected);
            }
        }

        internal VisualCollection GraphicsList
        {
            get
            {
                return graphicsList;
            }
        }

        internal IEnumerable<GraphicsBase> Selection
        {
            get
            {
                // A lazy query that filters on each enumeration, so it sees selection changes made
                // after it was obtained.
                return graphicsList.Cast<GraphicsBase>().Where(o => o.IsSelected);
            }
        }
        #endregion

        #region Override Method

        /// <summary>
        /// The editing TextBox, when present, counts as one visual child beyond the graphics.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                int count = graphicsList.Count;

                if (toolText.TextBox != null)
                {
                    count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Index graphicsList.Count maps to the TextBox, so the box renders above every graphic:
        /// with 5 graphics and an open box, indexes 0-4 are graphics and 5 is the box, and any
        /// other index throws.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= graphicsList.Count)
            {
                if (toolText.TextBox != null && index == graphicsList.Count)
                {
                    return toolText.TextBox;
                }

                throw new ArgumentOutOfRangeException("index");
            }

            return graphicsList[index];
        }

        #endregion
    }
}
