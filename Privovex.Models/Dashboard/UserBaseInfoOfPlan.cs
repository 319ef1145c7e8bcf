using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 回复该理财方案留言的用户的信息
    /// </summary>
    [DataContract]
    public class UserBaseInfoOfPlan
    {/// <summary>
     /// 用户ID
     /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        [DataMember(Name = "realname")]
        public string RealName { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "headimg")]
        public string HeadImage { get; set; }

        /// <summary>
        /// 优惠券头像
        /// </summary>
        [DataMember(Name = "prxheadimg")]
        public string PrxHeadImage { get; set; }
    }
}
