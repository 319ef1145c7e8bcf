using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 带用户ID查询条件
    /// </summary>
    [DataContract]
    public class QueryUserCondition : QueryCommonCondition
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
