using System.Runtime.Serialization;
namespace Privovex.Models.Playback
{
    /// <summary>
    /// 截屏
    /// </summary>
    [DataContract]
    public class CaptureScreenImage
    {
        /// <summary>
        /// 图片
        /// </summary>
        [DataMember]
        public byte[] ImageData { get; set; }
    }

    /// <summary>
    /// 广播室类型
    /// </summary>
    [DataContract]
    public class BroadcastType
    {
        /// <summary>
        /// 类型
        /// </summary>
        [DataMember]
        public Privovex.Models.GlobalDefines.DrawingType Type { get; set; }
    }

    /// <summary>
    /// 回播索引
    /// </summary>
    public class PlaybackIndex
    {
        /// <summary>
        /// 数据长度
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// 数据偏移位置
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// 同步数据的类型
        /// </summary>
        public Synchronization Type { get; set; }
    }
}
