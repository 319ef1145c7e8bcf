using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 用户信息
    /// </summary>
    [DataContract]
    public class UserIdInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
