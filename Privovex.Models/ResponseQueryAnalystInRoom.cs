using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 查询分析师响应
    /// </summary>
    [DataContract]
    public class ResponseQueryAnalystInRoom
    {
        /// <summary>
        /// Fields and properties are mixed here; each takes part only through its DataMember, whose
        /// name is the wire key.
        /// </summary>
        [DataMember(Name = "acceptflag")]
        public int acceptflag;

        /// <summary>
        /// 个人身份;1 助手；2讲师
        /// </summary>
        [DataMember(Name = "identity")]
        public int identity;

        /// <summary>
        /// 是否接受邀请
        /// </summary>
        [DataMember(Name = "isaccept")]
        public int isaccept;

        /// <summary>
        /// Int room number, separate from the LiveId used by the other room classes.
        /// </summary>
        [DataMember(Name = "roomNo")]
        public int roomNo;


        /// <summary>
        /// 邀请分析师ID
        /// </summary>
        [DataMember(Name = "inviterid")]
        public int InviterId { get; set; }


        /// <summary>
        /// 分析师头像
        /// </summary>
        [DataMember(Name = "headimg")]
        public string HeadImage { get; set; }
        /// <summary>
        /// 分析师昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string NickName { get; set; }
        /// <summary>
        /// 分析师地区
        /// </summary>
        [DataMember(Name = "area")]
        public string Area { get; set; }
        /// <summary>
        /// 分析师ID
        /// </summary>
        [DataMember(Name = "invitedid")]
        public int AnalystId { get; set; }
    }
}
