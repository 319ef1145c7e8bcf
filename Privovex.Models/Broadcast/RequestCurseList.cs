using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 请求课程请求
    /// </summary>
    [DataContract]
    public class RequestCurseList : RequestRoomInfo
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        [DataMember(Name = "query")]
        public QueryCurseCondition Query { get; set; }
    }
}
