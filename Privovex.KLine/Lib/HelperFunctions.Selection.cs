/*
 * Selects, deletes, reorders and edits user-drawn graphics, and the selection operations reach
 * them only through GetUserGraphics. Chart, index and mark graphics on the same canvas are
 * therefore left alone by those operations. An edit that changes anything pushes an undo command
 * onto the canvas history and recomputes each changed graphic's data position through the current
 * chart. It then records the change in the canvas synchronization state and sends it. When the
 * synchronization state is null, only the local canvas changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 图形的选择、删除、属性修改，以及用户图形与同步状态之间的衔接
    /// </summary>
    public static partial class HelperFunctions
    {
        /// <summary>
        /// 删除某类图形；All 删除全部（包括背景）。userOperation 为 true 的 UserPaint 是用户的“删除所有画线”：
        /// 可撤销，清空同步状态中的图形并发送
        /// </summary>
        public static void DeleteGraphics(DrawingCanvas drawingCanvas, GraphicsType graphicsType, bool userOperation = false)
        {
            // All clears the whole list and returns before any history or synchronization step.
            if (graphicsType == GraphicsType.All)
            {
                drawingCanvas.GraphicsList.Clear();
                return;
            }

            bool isUserDeleteAll = userOperation && graphicsType == GraphicsType.UserPaint;
            if (isUserDeleteAll)
            {
                // When the chart may not be operated on, or there are no user graphics, nothing is
                // recorded or sent, so an empty delete-all leaves no undo entry.
                if (!drawingCanvas.IsAllowedOperateChart || GetUserGraphics(drawingCanvas).Count == 0)
                {
                    return;
                }

                // The delete-all command is created while the graphics are still on the canvas,
                // before the removal loop runs.
                drawingCanvas.AddCommandToHistory(new CommandDeleteAll(drawingCanvas));
            }

            // Walking backward keeps RemoveAt from shifting the indices that have not been visited
            // yet.
            for (int i = drawingCanvas.Count - 1; i >= 0; i--)
            {
                if (drawingCanvas[i].CurrentGraphicsType == graphicsType)
                {
                    drawingCanvas.GraphicsList.RemoveAt(i);
                }
            }

            var state = drawingCanvas.SynchronizationState;
            // Only the user's delete-all clears and sends the synchronization state, and deleting
            // by other types stays local.
            if (isUserDeleteAll && state != null)
            {
                state.ClearGraphics();
                state.UpdateChanges(ChartChangeMode.GraphicsChanged);
                drawingCanvas.SendSynchronousData(state);
            }
        }

        public static void SelectAll(DrawingCanvas drawingCanvas)
        {
            foreach (var graphics in GetUserGraphics(drawingCanvas))
            {
                graphics.IsSelected = true;
            }
        }

        public static void UnselectAll(DrawingCanvas drawingCanvas)
        {
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                // 只改选中的，免得重画所有图形
                if (drawingCanvas[i].IsSelected)
                {
                    drawingCanvas[i].IsSelected = false;
                }
            }
        }

        public static void DeleteSelection(DrawingCanvas drawingCanvas)
        {
            // The selection is copied to a list first because the canvas list is changed while
            // removing.
            var selection = GetUserGraphics(drawingCanvas).Where(g => g.IsSelected).ToList();
            if (selection.Count == 0)
            {
                return;
            }

            // As in DeleteGraphics, the undo command is created before any graphic is removed.
            drawingCanvas.AddCommandToHistory(new CommandDelete(drawingCanvas));
            foreach (var graphics in selection)
            {
                drawingCanvas.GraphicsList.Remove(graphics);
            }

            SynchronizeGraphics(drawingCanvas, selection, GraphicsOperation.Delete);
        }

        public static void MoveSelectionToFront(DrawingCanvas drawingCanvas)
        {
            // Each selected graphic moves to the end of the list, which is the top layer.
            // Iterating the separate list from GetUserGraphics lets the canvas list change during
            // the loop, and the selected graphics keep their relative order.
            foreach (var graphics in GetUserGraphics(drawingCanvas).Where(g => g.IsSelected))
            {
                drawingCanvas.GraphicsList.Remove(graphics);
                drawingCanvas.GraphicsList.Add(graphics);
            }
        }

        /// <summary>
        /// 移到所有用户图形之下，仍在图表之上
        /// </summary>
        public static void MoveSelectionToBack(DrawingCanvas drawingCanvas)
        {
            var userGraphics = GetUserGraphics(drawingCanvas);
            if (userGraphics.Count == 0)
            {
                return;
            }

            // Insertion starts at the slot of the lowest user graphic and moves up one each time,
            // so the selected graphics stack in order beneath the unselected ones. For [c0, c1,
            // u1, u2, u3] with u3 selected, the index is 2 and the result is [c0, c1, u3, u1, u2].
            int index = drawingCanvas.GraphicsList.IndexOf(userGraphics[0]);
            foreach (var graphics in userGraphics.Where(g => g.IsSelected))
            {
                drawingCanvas.GraphicsList.Remove(graphics);
                drawingCanvas.GraphicsList.Insert(index++, graphics);
            }
        }

        /// <summary>
        /// 把画布当前的线宽、颜色和字体用到选中的图形上
        /// </summary>
        public static void ApplyProperties(DrawingCanvas drawingCanvas)
        {
            // 选中的是一段文字时，在记事板窗口中编辑它的文字、字号和颜色（窗口字号比图形字号大 6）
            var selection = GetUserGraphics(drawingCanvas).Where(g => g.IsSelected).ToList();
            // The dialog is used only when exactly one graphic is selected and it is a text.
            // Otherwise the canvas settings apply to every selected graphic.
            var text = selection.Count == 1 ? selection[0] as GraphicsText : null;
            if (text != null)
            {
                // A text of size 18 opens in the window as 12, and a window value of 12 is written
                // back as 18.
                var notice = new NoticeText { Text = text.Text, FontSize = text.TextFontSize - 6, Foreground = text.TextForeground.ToString() };
                var textInfo = new TextInfo(notice) { Owner = Window.GetWindow(drawingCanvas) };
                if (textInfo.ShowDialog() == true)
                {
                    ApplyToSelection(drawingCanvas, true, g =>
                    {
                        // The text is assigned inside the apply callback, so it happens only after
                        // the dialog is accepted and falls under the same change command.
                        text.Text = notice.Text;
                        // The bitwise | evaluates both setters instead of stopping at the first
                        // true. The trailing | true counts the graphic as changed even when only
                        // its text differs, so that edit is still recorded and sent.
                        return SetColor(g, (Color)ColorConverter.ConvertFromString(notice.Foreground))
                            | SetFont(g, null, null, null, null, notice.FontSize + 6) | true;
                    });
                }
                return;
            }

            // The non-short-circuit | runs all three setters on each graphic. Each setter skips
            // the kinds it does not apply to: line width is ignored for text, and fonts for
            // anything that is not text.
            ApplyToSelection(drawingCanvas, true, g =>
                SetLineWidth(g, drawingCanvas.LineWidth)
                | SetColor(g, drawingCanvas.ObjectColor)
                | SetFont(g, drawingCanvas.TextFontFamilyName, drawingCanvas.TextFontStyle, drawingCanvas.TextFontWeight,
                    drawingCanvas.TextFontStretch, drawingCanvas.TextFontSize));
        }

        public static bool CanApplyProperties(DrawingCanvas drawingCanvas)
        {
            return GetUserGraphics(drawingCanvas).Any(g => g.IsSelected);
        }

        public static void ApplyLineWidth(DrawingCanvas drawingCanvas, double value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetLineWidth(g, value));
        }

        public static void ApplyColor(DrawingCanvas drawingCanvas, Color value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetColor(g, value));
        }

        public static void ApplyFontFamily(DrawingCanvas drawingCanvas, string value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetFont(g, value, null, null, null, null));
        }

        public static void ApplyFontStyle(DrawingCanvas drawingCanvas, FontStyle value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetFont(g, null, value, null, null, null));
        }

        public static void ApplyFontWeight(DrawingCanvas drawingCanvas, FontWeight value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetFont(g, null, null, value, null, null));
        }

        public static void ApplyFontStretch(DrawingCanvas drawingCanvas, FontStretch value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetFont(g, null, null, null, value, null));
        }

        public static void ApplyFontSize(DrawingCanvas drawingCanvas, double value, bool addToHistory)
        {
            ApplyToSelection(drawingCanvas, addToHistory, g => SetFont(g, null, null, null, null, value));
        }

        /// <summary>
        /// 用户绘制的图形，按画布中的顺序（后面的在上层）
        /// </summary>
        internal static List<GraphicsBase> GetUserGraphics(DrawingCanvas drawingCanvas)
        {
            // A new list is returned, so callers may change the canvas while iterating it.
            var list = new List<GraphicsBase>();
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                if (drawingCanvas[i].CurrentGraphicsType == GraphicsType.UserPaint)
                {
                    list.Add(drawingCanvas[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// 从画布移除指定 Id 的图形，返回它原来的位置，没有则返回 -1
        /// </summary>
        internal static int RemoveGraphics(DrawingCanvas drawingCanvas, int id)
        {
            // Only the first graphic with a matching Id is removed.
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                if (drawingCanvas[i].Id == id)
                {
                    drawingCanvas.GraphicsList.RemoveAt(i);
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 按图形当前的像素位置求出它在图表数据中的位置（起点、终点取最近的K线或分时点）
        /// </summary>
        internal static void UpdateGraphicsIndex(DrawingCanvas drawingCanvas, GraphicsBase graphics)
        {
            Point start = graphics.Start;
            Point end = graphics.End;

            // Text uses the corners of its bounding box and a polyline its first and last points
            // instead of Start and End. A polyline must have at least one point here.
            var text = graphics as GraphicsText;
            var polyLine = graphics as GraphicsPolyLine;
            if (text != null)
            {
                start = new Point(text.Left, text.Top);
                end = new Point(text.Right, text.Bottom);
            }
            else if (polyLine != null)
            {
                start = polyLine.Points.First();
                end = polyLine.Points.Last();
            }

            // Both indexes come from ConvertToIndex, which first snaps each pixel point to the
            // nearest chart element.
            graphics.StartIndex = ConvertToIndex(drawingCanvas, start);
            graphics.EndIndex = ConvertToIndex(drawingCanvas, end);
        }

        /// <summary>
        /// 图形的增删改记入同步状态（变动类型为 GraphicsChanged）并发送
        /// </summary>
        internal static void SynchronizeGraphics(DrawingCanvas drawingCanvas, IEnumerable<GraphicsBase> graphicsList, GraphicsOperation operation)
        {
            var state = drawingCanvas.SynchronizationState;
            // Without a synchronization state nothing is recorded or sent.
            if (state == null)
            {
                return;
            }

            foreach (var graphics in graphicsList)
            {
                // 状态中还没有的图形只能添加
                var graphicsOperation = operation == GraphicsOperation.Change && !state.DrawnGraphicsList.ContainsKey(graphics.Id)
                    ? GraphicsOperation.Add
                    : operation;
                state.UpdateGraphics(graphics, graphicsOperation);
            }

            // The change type is marked once for the whole batch, and the state is sent once after
            // every graphic is recorded.
            state.UpdateChanges(ChartChangeMode.GraphicsChanged);
            drawingCanvas.SendSynchronousData(state);
        }

        /// <summary>
        /// 按同步状态重画用户图形，使其回到各自的数据位置
        /// </summary>
        internal static void RedrawUserGraphics(DrawingCanvas drawingCanvas)
        {
            // The redraw happens only when the canvas reports it can draw, and it passes the
            // synchronization state to the current chart to place the user graphics.
            if (drawingCanvas.CanDraw())
            {
                drawingCanvas.CurrentDrawingChart.DrawChart(OperateGraphicsType.UserPaint, drawingCanvas.SynchronizationState);
            }
        }

        private static PointToIndex ConvertToIndex(DrawingCanvas drawingCanvas, Point point)
        {
            Point nearestPoint;
            // The nearest element's point is converted, not the raw pixel, so a point between two
            // candles maps to the closer one.
            drawingCanvas.CurrentDrawingChart.GetNearestElementPoint(point, out nearestPoint);
            return drawingCanvas.CurrentDrawingChart.ConvertPointToIndex(nearestPoint);
        }

        /// <summary>
        /// 对选中的用户图形执行 apply（返回是否有改动），有改动时记录撤销并同步
        /// </summary>
        private static void ApplyToSelection(DrawingCanvas drawingCanvas, bool addToHistory, Func<GraphicsBase, bool> apply)
        {
            var selection = GetUserGraphics(drawingCanvas).Where(g => g.IsSelected).ToList();
            if (selection.Count == 0)
            {
                return;
            }

            // The command is constructed before any setter runs, and NewState is called only after
            // them, so the two calls bracket the change.
            var command = new CommandChangeState(drawingCanvas);
            var changed = new List<GraphicsBase>();
            foreach (var graphics in selection)
            {
                if (apply(graphics))
                {
                    changed.Add(graphics);
                }
            }

            // When no setter reports a change, for example when the current color is applied
            // again, no undo entry, index update or sync message is produced.
            if (changed.Count == 0)
            {
                return;
            }

            // Data positions are recomputed only when a chart is attached, because ConvertToIndex
            // goes through CurrentDrawingChart.
            if (drawingCanvas.CurrentDrawingChart != null)
            {
                changed.ForEach(g => UpdateGraphicsIndex(drawingCanvas, g));
            }

            // With addToHistory false the graphics are still changed and synchronized, but no undo
            // entry is left.
            if (addToHistory)
            {
                command.NewState(drawingCanvas);
                drawingCanvas.AddCommandToHistory(command);
            }

            // Change is passed here, and SynchronizeGraphics turns it into Add for graphics the
            // state does not hold yet.
            SynchronizeGraphics(drawingCanvas, changed, GraphicsOperation.Change);
        }

        private static bool SetLineWidth(GraphicsBase graphics, double value)
        {
            // Text graphics take no line width here, and an equal value counts as no change, so
            // nothing is recorded.
            if (graphics is GraphicsText || graphics.GraphicsLineWidth == value)
            {
                return false;
            }

            graphics.GraphicsLineWidth = value;
            return true;
        }

        private static bool SetColor(GraphicsBase graphics, Color value)
        {
            // For text, the foreground color is set instead of GraphicsObjectColor.
            var text = graphics as GraphicsText;
            if (text != null)
            {
                if (text.TextForeground == value)
                {
                    return false;
                }

                text.TextForeground = value;
                return true;
            }

            if (graphics.GraphicsObjectColor == value)
            {
                return false;
            }

            graphics.GraphicsObjectColor = value;
            return true;
        }

        /// <summary>
        /// 只改文字图形；参数为 null 的项不改
        /// </summary>
        private static bool SetFont(GraphicsBase graphics, string familyName, FontStyle? style, FontWeight? weight, FontStretch? stretch, double? size)
        {
            var text = graphics as GraphicsText;
            if (text == null)
            {
                return false;
            }

            bool changed = false;
            if (familyName != null && text.TextFontFamilyName != familyName)
            {
                text.TextFontFamilyName = familyName;
                changed = true;
            }

            if (style.HasValue && text.TextFontStyle != style.Value)
            {
                text.TextFontStyle = style.Value;
                changed = true;
            }

            if (weight.HasValue && text.TextFontWeight != weight.Value)
            {
                text.TextFontWeight = weight.Value;
                changed = true;
            }

            if (stretch.HasValue && text.TextFontStretch != stretch.Value)
            {
                text.TextFontStretch = stretch.Value;
                changed = true;
            }

            if (size.HasValue && text.TextFontSize != size.Value)
            {
                text.TextFontSize = size.Value;
                changed = true;
            }

            // The text's rectangle is recomputed only after a real change, so its bounds follow
            // the new font settings.
            if (changed)
            {
                text.UpdateRectangle();
            }

            return changed;
        }
    }
}
