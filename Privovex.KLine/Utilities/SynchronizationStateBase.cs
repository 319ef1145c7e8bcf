/*
 * Holds a chart's drawings in two forms. The first is serializable Line and Text lists, grouped by
 * drawing kind and sent as a data contract. The second is two dictionaries keyed by graphic Id,
 * pairing each drawn object with its serializable counterpart. InitGraphicsList builds the
 * dictionaries from the lists on construction and after deserialization, while UpdateGraphics and
 * ClearGraphics edit the dictionaries and then rebuild the lists from them. Changes records which
 * kinds of change a state carries and is merged through UpdateChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Privovex.KLine.Lib;
using ChartChangeMode = Privovex.Models.GlobalDefines.ChartChangeMode;
using DrawingType = Privovex.Models.GlobalDefines.DrawingType;

namespace Privovex.KLine.Utilities{
    [Serializable]
    [DataContract]
    public abstract class SynchronizationStateBase {
        /// <summary>
        /// DataContract serialization writes only DataMember members, so the dictionaries and the
        /// two flags are never sent; receivers rebuild the dictionaries in OnDeserialized.
        /// </summary>
        [NonSerialized]
        public Dictionary<int, GraphicsBase> DrawnGraphicsList;
        [DataMember]
        public DrawingType DrawingType { get; set; }
        [NonSerialized]
        public Dictionary<int, IGraphicsBase> SynchronousGraphicsList;
        [DataMember]
        public List<ChartChangeMode> Changes { get; set; }
        public bool IsFirstReceivedPackage { get; set; }
        public bool IsSynchronous { get; set; }
        [DataMember]
        public string Code { get; set; }
        /// <summary>
        /// Null lists are left out of the output. ManageSynchronousGraphicsList sets a list to null
        /// when it has no items, so empty kinds are not sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Line> GannLineList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> GoldenLineList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> LineList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> RectangleList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> SegmentLineList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> EllipseList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Line> ArrowLineList { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Text> TextList { get; set; }
        [DataMember]
        public long EndDateTime { get; set; }
        [DataMember]
        public long ScreenFirstDateTime { get; set; }
        [DataMember]
        public int ScreenFirstIndex { get; set; }
        [DataMember]
        public long StartDateTime { get; set; }
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Changes starts as AddData alone. The lists are still null here, so InitGraphicsList
        /// leaves both dictionaries empty.
        /// </summary>
        protected SynchronizationStateBase(string code) {
            Changes = new List<ChartChangeMode>{ ChartChangeMode.AddData };
            Code = code;
            InitGraphicsList();
        }

        public void InitGraphicsList() {
            DrawnGraphicsList = new Dictionary<int, GraphicsBase>();
            SynchronousGraphicsList = new Dictionary<int, IGraphicsBase>();
            UpdateGraphicsFromSynchronousData(CreateLineList());
            UpdateGraphicsFromSynchronousData(CreateTextList());
        }

        /// <summary>
        /// Each element is stamped with the kind it came from, because the seven line kinds share
        /// the Line type. It is then stored, along with the graphics it creates, under the created
        /// graphics' Id. A repeated Id overwrites the earlier entry, and a null list is skipped.
        /// </summary>
        private void UpdateGraphicsFromSynchronousData(Dictionary<ChartChangeMode, List<ISynchronousGraphics>> graphicsList) {
            foreach (var type in graphicsList.Keys) {
                
                var graphics = graphicsList[type];
                if(graphics == null) continue;
                foreach (var ele in graphics) {
                    ele.CurrentChartChangeType = type;
                    var element = ele.CreateGraphics();
                    
                    DrawnGraphicsList[element.Id] = element;
                    SynchronousGraphicsList[element.Id] = ele;
                }
            }
        }

        /// <summary>
        /// Pairs each line-based kind with a copy of its list, or with null when the list is
        /// absent.
        /// </summary>
        private Dictionary<ChartChangeMode, List<ISynchronousGraphics>> CreateLineList() {
            return new Dictionary<ChartChangeMode, List<ISynchronousGraphics>> {
                { ChartChangeMode.DrawLine, LineList != null ? new List<ISynchronousGraphics>(LineList) : null },
                { ChartChangeMode.DrawSegment, SegmentLineList != null ? new List<ISynchronousGraphics>(SegmentLineList) : null },
                { ChartChangeMode.DrawArrow, ArrowLineList != null ? new List<ISynchronousGraphics>(ArrowLineList) : null },
                { ChartChangeMode.DrawGoldenLine, GoldenLineList != null ? new List<ISynchronousGraphics>(GoldenLineList) : null },
                { ChartChangeMode.DrawGannLine, GannLineList != null ? new List<ISynchronousGraphics>(GannLineList) : null },
                { ChartChangeMode.DrawRectangle, RectangleList != null ? new List<ISynchronousGraphics>(RectangleList) : null },
                { ChartChangeMode.DrawEllipse, EllipseList != null ? new List<ISynchronousGraphics>(EllipseList) : null }
            };
        }

        /// <summary>
        /// Text is kept apart because it uses the Text type rather than Line.
        /// </summary>
        private Dictionary<ChartChangeMode, List<ISynchronousGraphics>> CreateTextList() {
            return new Dictionary<ChartChangeMode, List<ISynchronousGraphics>> {
                { ChartChangeMode.DrawText, TextList != null ? new List<ISynchronousGraphics>(TextList) : null },
            };
        }

        /// <summary>
        /// 收到的状态在反序列化后重建图形字典；图形是 WPF 对象，须在界面线程上创建
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context) {
            // Invoke blocks until the rebuild finishes, so the dictionaries are ready once
            // deserialization returns; with no Application, the rebuild runs inline.
            var application = Application.Current;
            if (application != null && !application.Dispatcher.CheckAccess()) {
                application.Dispatcher.Invoke(new Action(InitGraphicsList));
            } else {
                InitGraphicsList();
            }
        }

        /// <summary>
        /// Clears both flags. They are not DataMembers, so a deserialized state also starts with
        /// them false.
        /// </summary>
        public void InitState() {
            IsFirstReceivedPackage = false;
            IsSynchronous = false;
        }

        /// <summary>
        /// Returns each kind that had at least one drawn graphic, once per kind; two lines and a
        /// text give DrawLine and DrawText. With nothing drawn, the result is empty. All typed
        /// lists end up null.
        /// </summary>
        public List<ChartChangeMode> ClearGraphics() {
            var changes = new Dictionary<ChartChangeMode, int>();
            foreach (var graphics in DrawnGraphicsList.Values) {
                changes[graphics.CurrentChartChangeType] = 1;
            }
            DrawnGraphicsList.Clear();
            SynchronousGraphicsList.Clear();
            ManageSynchronousGraphicsList();
            return changes.Keys.ToList();
        }

        /// <summary>
        /// Rebuilds every typed list from SynchronousGraphicsList, so each list holds the same
        /// objects as the dictionary. Kinds with no element stay null, and other change modes are
        /// ignored. An element that does not match its kind's cast throws InvalidCastException.
        /// </summary>
        private void ManageSynchronousGraphicsList() {
            LineList = null;
            SegmentLineList = null;
            ArrowLineList = null;
            GoldenLineList = null;
            GannLineList = null;
            RectangleList = null;
            EllipseList = null;
            TextList = null;
            foreach (var synchronousGraphics in SynchronousGraphicsList.Values) {
                switch (synchronousGraphics.CurrentChartChangeType) {
                    case ChartChangeMode.DrawLine:
                        if (LineList == null) {
                            LineList = new List<Line>();
                        }
                        LineList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawSegment:
                        if (SegmentLineList == null) {
                            SegmentLineList = new List<Line>();
                        }
                        SegmentLineList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawArrow:
                        if (ArrowLineList == null) {
                            ArrowLineList = new List<Line>();
                        }
                        ArrowLineList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawGoldenLine:
                        if (GoldenLineList == null) {
                            GoldenLineList = new List<Line>();
                        }
                        GoldenLineList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawGannLine:
                        if (GannLineList == null) {
                            GannLineList = new List<Line>();
                        }
                        GannLineList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawRectangle:
                        if (RectangleList == null) {
                            RectangleList = new List<Line>();
                        }
                        RectangleList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawEllipse:
                        if (EllipseList == null) {
                            EllipseList = new List<Line>();
                        }
                        EllipseList.Add((Line)synchronousGraphics);
                        break;
                    case ChartChangeMode.DrawText:
                        if (TextList == null) {
                            TextList = new List<Text>();
                        }
                        TextList.Add((Text)synchronousGraphics);
                        break;
                }
            }
            
        }

        /// <summary>
        /// Example: with Changes as [AddData], UpdateChanges(DrawLine, false) gives [AddData,
        /// DrawLine], and a second AddData with false changes nothing. The default needClear
        /// replaces the list with [DrawLine].
        /// </summary>
        public void UpdateChanges(ChartChangeMode change, bool needClear = true) {
            if (needClear) {
                Changes = new List<ChartChangeMode> { change };
                return;
            }
            if (Changes.Contains(change)) {
                return;
            }
            Changes.Add(change);
        }

        /// <summary>
        /// graphics must be a GraphicsText when its type is Text, or the cast throws.
        /// </summary>
        public void UpdateGraphics(GraphicsBase graphics, GraphicsOperation operation) {
            IGraphicsBase element;
            var type = graphics.SynchronousGraphicsType;
            if (type == SynchronousGraphicsType.Text) {
                element = new Text((GraphicsText)graphics);
            } else {
                element = new Line(graphics);
            }
            // For Change, the freshly built element only supplies values to the stored one and is
            // then dropped.
            UpdateGraphicsList(DrawnGraphicsList, graphics, operation);
            UpdateGraphicsList(SynchronousGraphicsList, element, operation);
            // Change edits the stored objects in place, and the typed lists hold those same
            // objects. Only Add and Delete, which change membership, need the lists rebuilt.
            if (operation != GraphicsOperation.Change) {
                ManageSynchronousGraphicsList();
            }
        }

        /// <summary>
        /// Add stores the graphic under its Id, replacing any entry with that Id. Change looks the
        /// Id up with the indexer, so a missing Id throws KeyNotFoundException, and an entry that
        /// is not ISynchronousGraphics is left as it is. Deleting a missing Id does nothing.
        /// </summary>
        private void UpdateGraphicsList<T>(Dictionary<int, T> list, T graphics, GraphicsOperation operation)
            where T : IGraphicsBase {
            switch (operation) {
                case GraphicsOperation.Add:
                    list[graphics.Id] = graphics;
                    break;
                case GraphicsOperation.Change: {
                    var currentGraphics = list[graphics.Id] as ISynchronousGraphics;
                    if (currentGraphics != null) {
                        currentGraphics.Update((ISynchronousGraphics)graphics);
                    }

                    break;
                }
                case GraphicsOperation.Delete:
                    list.Remove(graphics.Id);
                    break;
            }
        }
    }
}
