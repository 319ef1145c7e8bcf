using System.Runtime.Serialization;
namespace Privovex.Models
{
    /// <summary>
    /// 直播房间信息
    /// </summary>
    [DataContract()]
    public class LiveRoomInfo
    {
        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(Name = "area")]
        public string Area { get; set; }               

        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "headimg")]
        public string HeadImage { get; set; }        

        /// <summary>
        /// 进入方式
        /// </summary>
        [DataMember(Name = "identity")]
        public int Identity { get; set; }            

        /// <summary>
        /// 被邀请方编号
        /// </summary>
        [DataMember(Name = "invitedid")]
        public int InvitedId { get; set; }              

        /// <summary>
        /// 邀请方编号
        /// </summary>
        [DataMember(Name = "inviterid")]
        public int InviterId { get; set; }          

        /// <summary>
        /// 直播间编号
        /// </summary>
        [DataMember(Name = "liveId")]
        public int LiveId { get; set; }              

        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string NickName { get; set; }           

        /// <summary>
        /// 公告内容
        /// </summary>
        [DataMember(Name = "noticeCon")]
        public string NoticeContent { get; set; }     

        /// <summary>
        /// 公告编号
        /// </summary>
        [DataMember(Name = "noticeId")]
        public int NoticeId { get; set; }           

        /// <summary>
        /// 房间编号
        /// </summary>
        [DataMember(Name = "roomNo")]
        public int RoomId { get; set; }           

        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }   
    }

    /// <summary>
    /// 邀请我的房间信息
    /// </summary>
    [DataContract()]
    public class InviteMeRoomInfo : LiveRoomInfo
    {
        /// <summary>
        /// 接受状态
        /// </summary>
        [DataMember(Name = "acceptflag")]
        public int AcceptFlag { get; set; }      

        /// <summary>
        /// 是否接受
        /// </summary>
        [DataMember(Name = "isaccept")]
        public int IsAccept { get; set; }     
    }
}
