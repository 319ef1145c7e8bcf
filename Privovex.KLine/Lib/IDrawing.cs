using System.Collections.Generic;
using System.Windows;
using Privovex.KLine.Utilities;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Market;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// K线图接口
    /// </summary>
    public interface IDrawing
    {
        /// <summary>
        /// 获取或设置图表底端
        /// </summary>
        double ChartBottom { get; set; }

        /// <summary>
        /// 初始化数据
        /// </summary>
        void InitData();

        /// <summary>
        /// 初始化画布
        /// </summary>
        /// <param name="state">图表状态</param>
        void InitCanvas(SynchronizationStateBase state);

        /// <summary>
        /// 获取快照数据（显示在侧边栏的部分）
        /// </summary>
        /// <param name="timestamp">要提取数据的时刻</param>
        /// <returns>快照数据</returns>
        long GetSnapshotData(long timestamp);

        /// <summary>
        /// 判定点是否落在有效区域内
        /// </summary>
        /// <param name="point">鼠标指针</param>
        /// <returns>如果落在有效区域内返回true，否则返回false</returns>
        bool IsInValidRegion(Point point);

        /// <summary>
        /// 显示实时数据的队列
        /// </summary>
        List<object> RealtimeDataList { get; set; }

        /// <summary>
        /// 获取或设置当前操作需求画图的类型
        /// </summary>
        DrawingType CurrentDrawingType { get; set; }

        /// <summary>
        /// 获取或设置当前十字线的状态
        /// </summary>
        CrossLine CurrentCrossLine { get; set; }

        /// <summary>
        /// 绘图操作队列
        /// </summary>
        DrawingOperationQueue DrawingOperationQueue { get; set; }

        /// <summary>
        /// 绘制十字线
        /// </summary>
        /// <param name="p">鼠标指针</param>
        /// <param name="needRefresh">进入十字线模式时需要先刷新一下图表为第二个参数赋值为true</param>
        void DrawCrossLine(Point p, bool needRefresh = false);

        /// <summary>
        /// 移动十字线
        /// </summary>
        /// <param name="p">鼠标指针</param>
        void MoveCrossLine(Point p);

        /// <summary>
        /// 键盘操作十字线
        /// </summary>
        /// <param name="steps">移动的步数</param>
        /// <param name="mousePoint">鼠标指针</param>
        /// <param name="isAllowedOperateChart">是否能操作图形（收集操作队列）：当因为本控件内部缺少实时数据时，不能操作图形，只能操作十字线</param>
        void MoveCrossLineByKeyboard(int steps, Point mousePoint, bool isAllowedOperateChart);

        /// <summary>
        /// 清除十字线
        /// </summary>
        void ClearCrossLine();

        /// <summary>
        /// 移动图表
        /// </summary>
        /// <param name="span">移动的跨度规格（横向移动）</param>
        void MoveGraphics(double span);

        /// <summary>
        /// 缩放图表
        /// </summary>
        /// <param name="mode">缩放的方式</param>
        void ZoomGraphics(ScaleMode mode);

        /// <summary>
        /// 获取最近的数据点时刻
        /// </summary>
        /// <param name="originalPoint">鼠标点坐标</param>
        /// <paramref name="actualPoint">经处理后调整到最近数据点的坐标</paramref>
        /// <returns>如果成功返回true，否则返回false</returns>
        bool GetNearestElementPoint(Point originalPoint, out Point actualPoint,bool isActualKLine=false);

        /// <summary>
        /// 根据图形上的像素坐标返回相关数据的索引
        /// </summary>
        /// <param name="p">定位的图形下的像素坐标</param>
        /// <returns>返回落在图形下的数据索引</returns>
        PointToIndex ConvertPointToIndex(Point p);

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="operation">绘图方式（不绘制实时数据）</param>
        /// <param name="state">绘图状态（数据和规格）</param>
        /// <param name="isSynchronized">是否同步</param>
        void DrawChart(OperateGraphicsType operation, object state, bool isSynchronized=true);

        /// <summary>
        /// 绘制实时数据
        /// </summary>
        /// <param name="realtimeData">实时数据</param>
        void DrawRealtimeData(object realtimeData);

        /// <summary>
        /// 需求额外数据事件
        /// </summary>
        event System.EventHandler<GenericEventArgs<RequestDrawingData>> RerequestAddtionalDataHandler;
    }
}
