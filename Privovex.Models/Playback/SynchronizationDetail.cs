using System.Runtime.Serialization;
using Privovex.Models.GlobalDefines;

namespace Privovex.Models.Playback
{
    /// <summary>
    /// 回播的详情
    /// </summary>
    [DataContract]
    public class SynchronizationDetail
    {
        /// <summary>
        /// 股票代码
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// 推送的次数
        /// </summary>
        [DataMember]
        public int Count { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [DataMember]
        public string Details { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember]
        public DrawingType DrawingType { get; set; }
    }
}
