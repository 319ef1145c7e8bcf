using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 请求房间列表请求
    /// </summary>
    [DataContract]
    public class RequestRooms : QueryUserCondition
    {
        /// <summary>
        /// 标签类型编码
        /// </summary>
        [DataMember(Name = "tabcode")]
        public string TagCode { get; set; }
    }
}
