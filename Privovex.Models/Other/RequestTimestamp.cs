using System.Runtime.Serialization;
namespace Privovex.Models.Other
{
    /// <summary>
    /// TimeContentParameters
    ///  时间内容请求参数(历史内容的下拉刷新会使用此参数,下拉刷新获取的是历史记录,传入的值为列表中当前存储的最早的时间戳)
    /// </summary>
    [DataContract]
    public class RequestTimestamp
    {
        /// <summary>
        /// 时间戳
        /// </summary>
        [DataMember(Name = "timestamp")]
        public long Timestamp { get; set; }
    }

    /// <summary>
    /// 带Id的时间请求参数
    /// </summary>
    [DataContract]
    public class RequestTimestampWithUserId : RequestTimestamp
    {
        /// <summary>
        /// 用户id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
