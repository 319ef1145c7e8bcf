using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 分析师房间设置
    /// </summary>
    [DataContract]
    public class AnalystRoomSettingInfo
    {
        /// <summary>
        /// 分析师ID
        /// </summary>
        [DataMember(Name = "AnalystId")]
        public int AnalystId;
        /// <summary>
        /// 主播简介
        /// </summary>
        [DataMember(Name = "description")]
        public string Description;
        /// <summary>
        /// 是否开启房间密码
        /// </summary>
        [DataMember(Name = "isOpenPassword")]
        public int HasPassword;
        /// <summary>
        /// 直播ID
        /// </summary>
        [DataMember(Name = "LiveId")]
        public int LiveId;
        /// <summary>
        /// 直播室类型
        /// </summary>
        [DataMember(Name = "liveType")]
        public string LiveType;
        /// <summary>
        /// 房间公告
        /// </summary>
        [DataMember(Name = "Content")]
        public string Notice;
        /// <summary>
        /// 直播室原始Ico
        /// </summary>
        [DataMember(Name = "OrgRoomIco")]
        public string OriginalRoomIco;
        /// <summary>
        /// 开启房间密码cookies传"assistantToken":cookies
        /// </summary>
        [DataMember(Name = "assistantToken")]
        public string Password;
        /// <summary>
        /// 直播室缩略Ico
        /// </summary>
        [DataMember(Name = "RoomIco")]
        public string ThumbnailRoomIco;
        /// <summary>
        /// 直播标题
        /// </summary>
        [DataMember(Name = "Title")]
        public string Title;
        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version")]
        public string Version;

    }
}
