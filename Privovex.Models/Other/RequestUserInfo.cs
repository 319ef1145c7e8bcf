using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 用于托管端请求服务器的请求参数
    /// 适用于只有用户Id的请求
    /// </summary>
    [DataContract]
    public class RequestUserInfo : QueryBaseCondition
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
