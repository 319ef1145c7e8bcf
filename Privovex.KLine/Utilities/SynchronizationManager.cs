/*
 * Relays live chart drawing from a presenter to viewers. On the sending side,
 * OnSendSynchronizationData deep-copies the K-line or time-sharing state and puts it on a send
 * queue. The queue later calls SendSynchronousData, which serializes the state to JSON, numbers it
 * with a running counter, sends it through RequestData and raises SynchronizationDataSent. On the
 * receiving side, OnReceiveSynchronousData deserializes the state and raises
 * ChangeDrawingTypeHandler and then SynchronouslyDrawKLineHandler. OnReceiveCaptureImage
 * decompresses screenshot bytes meant for the active room. StartSpeaking resets the counter, and
 * StartHearing makes the next received package be drawn even when it holds no changes.
 */
using Privovex.AsyncTcp;
using Privovex.DataHub;
using Privovex.DataHub.Broadcast;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Playback;
using Privovex.Utilities.Common;
using System;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// A value type, so every assignment or event argument read yields a separate copy of these
    /// four members; the state objects inside are still shared references.
    /// </summary>
    public struct SynchronizationState
    {
        /// <summary>
        /// 判断是否为刚接收的第一个数据包
        /// </summary>
        public bool IsFirstReceivedPackage { get; set; }

        /// <summary>
        /// 绘图类型
        /// </summary>
        public DrawingType Type { get; set; }

        /// <summary>
        /// 一屏K线画面状态
        /// </summary>
        public KLineState KLineState { get; set; }

        /// <summary>
        /// 一屏分时画面状态
        /// </summary>
        public TimeSharingState TimeSharingState { get; set; }
    }

    /// <summary>
    /// 绘图实时同步管理：发送接收绘图信息
    /// </summary>
    public class SynchronizationManager : IDisposable
    {
        public SynchronizationManager()
        {
            // The queue is built with SendSynchronousData as its callback, so every queued state
            // that reaches the network passes through that method.
            sendSynchronizationDataQueue = new ConcurrentSendSynchronizationDataQueue(SendSynchronousData, 500);
        }

        #region 事件

        /// <summary>
        /// 绘制K线（接收K线信息）
        /// </summary>
        public event EventHandler<GenericEventArgs<SynchronizationState>> SynchronouslyDrawKLineHandler;

        /// <summary>
        /// 显示收到的图片（接收截屏信息）
        /// </summary>
        public event EventHandler<GenericEventArgs<byte[]>> ShowCaptureImageHandler;

        /// <summary>
        /// 切换绘图类型
        /// </summary>
        public event EventHandler<GenericEventArgs<DrawingType>> ChangeDrawingTypeHandler;

        /// <summary>
        /// 已发出同步绘图信息（录制回放时保存）
        /// </summary>
        public event EventHandler<GenericEventArgs<SynchronizationDetail>> SynchronizationDataSent;

        #endregion

        #region 字段

        /// <summary>
        /// 线程安全发送队列（绘图仅保留最后的绘图操作，这样可以减少很多不必要的操作，降低网络数据流）
        /// </summary>
        private readonly ConcurrentSendSynchronizationDataQueue sendSynchronizationDataQueue;

        #endregion

        #region 属性

        /// <summary>
        /// 是否允许发送同步绘图信息
        /// </summary>
        public bool AllowSendSynchronizationData { private get; set; }

        /// <summary>
        /// 已发送的同步绘图信息计数
        /// </summary>
        private int SynchronizeCount { get; set; }

        /// <summary>
        /// 是否为刚接收的第一个数据包
        /// </summary>
        private bool IsFirstReceivedPackage { get; set; }

        #endregion

        #region 方法

        public void Dispose()
        {
            sendSynchronizationDataQueue.Dispose();
        }

        /// <summary>
        /// 停止发送队列的工作
        /// </summary>
        public void StopWork()
        {
            // Only forwards to the queue; Dispose does the same for disposal.
            sendSynchronizationDataQueue.StopWork();
        }

        /// <summary>
        /// 开始发送同步绘图信息
        /// </summary>
        public void StartSpeaking()
        {
            // SendSynchronousData pre-increments the counter, so after this reset the first detail
            // sent carries Count 1.
            SynchronizeCount = 0;
        }

        /// <summary>
        /// 开始接收同步绘图信息
        /// </summary>
        public void StartHearing()
        {
            // While this flag is set, the next package passes the empty-change filter in
            // OnReceiveSynchronousData, so a viewer that starts listening gets a full first
            // picture.
            IsFirstReceivedPackage = true;
        }

        #endregion

        #region 事件处理

        private void OnSynchronouslyDrawKLine(GenericEventArgs<SynchronizationState> e)
        {
            // The delegate is copied before the null check, so an unsubscribe between the check
            // and the call cannot leave a null to invoke; OnShowCaptureImage and
            // OnChangeDrawingType do the same.
            var handler = SynchronouslyDrawKLineHandler;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnShowCaptureImage(GenericEventArgs<byte[]> e)
        {
            var handler = ShowCaptureImageHandler;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnChangeDrawingType(GenericEventArgs<DrawingType> e)
        {
            var handler = ChangeDrawingTypeHandler;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// 发送实时绘图动作
        /// </summary>
        public void OnSendSynchronizationData(object sender, GenericEventArgs<SynchronizationState> e)
        {
            //判断是否允许发送同步绘图信息
            if (!AllowSendSynchronizationData) return;
            // e.Data is a struct, so this is a copy: swapping in deep copies below leaves the
            // sender's own struct untouched.
            SynchronizationState syncState = e.Data;

            //根据绘图类型对数据对象进行克隆拷贝，以防发送异步下修改绘图对象数据
            switch (syncState.Type)
            {
                // Any drawing type other than these two is queued without copying.
                case DrawingType.DtKLineState:
                    syncState.KLineState = syncState.KLineState.DeepCopy();
                    break;
                case DrawingType.DtTimeSharingState:
                    syncState.TimeSharingState = syncState.TimeSharingState.DeepCopy();
                    break;
            }

            sendSynchronizationDataQueue.AddOperation(syncState);
        }

        /// <summary>
        /// 真正的发送操作，具体的操作异步线程操作
        /// </summary>
        private void SendSynchronousData(SynchronizationState state)
        {
            // Wraps the counter. For example, a value of 999999 gives a detail with Count 1000000;
            // on the next call the value is reset to 0, and that detail gets Count 1.
            if (SynchronizeCount == 1000000)
                SynchronizeCount = 0;

            string jsonCode;
            string jsonDetails;
            //判断是否是K线绘图
            if (state.Type == DrawingType.DtKLineState)
            {
                jsonCode = state.KLineState.Code;
                jsonDetails = state.KLineState.SerializeJson();
            }
            else
            {
                jsonCode = state.TimeSharingState.Code;
                jsonDetails = state.TimeSharingState.SerializeJson();
            }

            var detail = new SynchronizationDetail
                {
                    Code = jsonCode,
                    Count = ++SynchronizeCount,
                    Details = jsonDetails,
                    DrawingType = state.Type
                };
            // The event fires only after the send call returns, and it carries the same detail
            // object that was sent.
            RequestData.GetInstance.SendSynchronousData(detail);
            var sent = SynchronizationDataSent;
            if (sent != null) sent(this, new GenericEventArgs<SynchronizationDetail>(detail));
        }

        /// <summary>
        /// 共享端接收同步实时绘图信息
        /// </summary>
        public void OnReceiveSynchronousData(object sender, GenericEventArgs<SynchronousInfo, DrawingType> e)
        {
            SynchronousInfo syncInfo = e.Data1;
            // A null payload raises no events and leaves the first-package flag as it was.
            if (syncInfo == null) return;

            // The first-package flag is captured here, before it is cleared below, so handlers see
            // true for the first package drawn after StartHearing.
            var syncState = new SynchronizationState
                {
                    Type = e.Data2,
                    IsFirstReceivedPackage = IsFirstReceivedPackage
                };

            // After the first package, a package whose state has zero changes is dropped without
            // events. For example, right after StartHearing a package with 0 changes is still
            // drawn, but a later one with 0 changes is skipped.
            int changeCount;
            //判断是否是K线绘图
            if (e.Data2 == DrawingType.DtKLineState)
            {
                // e.Data2, not the payload, decides which type to deserialize; every value other
                // than DtKLineState is read as time-sharing state.
                syncState.KLineState = syncInfo.SynchronousData.DeserializeJson<KLineState>();
                changeCount = syncState.KLineState.Changes.Count;
            }
            else
            {
                syncState.TimeSharingState = syncInfo.SynchronousData.DeserializeJson<TimeSharingState>();
                changeCount = syncState.TimeSharingState.Changes.Count;
            }

            //如果不是刚从服务器接收的第一个数据包，
            //并且数据包没有改变的画面状态，则立即返回
            if ((!IsFirstReceivedPackage) && (changeCount == 0))
                return;

            //更改是否是刚接收的第一个数据包状态
            if (IsFirstReceivedPackage)
                IsFirstReceivedPackage = false;

            //通知修改当前的绘图类型
            OnChangeDrawingType(new GenericEventArgs<DrawingType>(e.Data2));

            //通知绘制K线
            OnSynchronouslyDrawKLine(new GenericEventArgs<SynchronizationState>(syncState));
        }

        /// <summary>
        /// 共享端接收同步截屏信息
        /// </summary>
        public void OnReceiveCaptureImage(object sender, GenericEventArgs<CaptureScreenData> e)
        {
            var data = e.Data;
            // Screenshots are ignored when there is no payload or no active room.
            if (data == null || CurrentRoomInfo.GetInstance.ActiveRoom == null)
                return;

            var roomId = CurrentRoomInfo.GetInstance.ActiveRoom.RoomId;
            // A screenshot that carries another room's id is dropped.
            if (roomId != data.RoomId)
                return;

            var imageBytes = data.ImageBytes;
            try
            {
                // The bytes are passed by ref, and afterwards imageBytes is what gets shown. The
                // drawing type is switched before the image event, the same order the drawing path
                // uses.
                Zip.DecompressByte(ref imageBytes);
                OnChangeDrawingType(new GenericEventArgs<DrawingType>(DrawingType.DtCaptureImage));
                OnShowCaptureImage(new GenericEventArgs<byte[]>(imageBytes));
            }
            catch (Exception ex)
            {
                // Any failure in decompression or in either handler is logged and not rethrown;
                // the events after the failing step are not raised.
                var msg = ("接收截屏的图像数据时，发生错误：" + ex.Message);
                Log4NetLogger.GetInstance.Logger.Error(msg);
            }
        }

        #endregion
    }
}
