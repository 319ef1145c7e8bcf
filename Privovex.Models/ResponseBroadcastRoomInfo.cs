namespace Privovex.Models
{
    /// <summary>
    /// 直播室响应信息
    /// </summary>
    public class ResponseBroadcastRoomInfo
    {
        /// <summary>
        /// 分析师头像
        /// </summary>
        public string AnalystHeadImg;
        /// <summary>
        /// 分析师ID
        /// </summary>
        public int AnalystId;
        /// <summary>
        /// 分析师昵称
        /// </summary>
        public string AnalystNickName;
        /// <summary>
        /// 直播室热度
        /// </summary>
        public int AttentionNum;
        /// <summary>
        /// 讲座结束时间
        /// </summary>
        public long EndTime;
        /// <summary>
        /// This class carries no DataContract, so each field binds by its exact name, lower-case
        /// ones included; renaming a field changes the key it reads or writes.
        /// </summary>
        public string GSLiveRoomAnalystPassword;
        /// <summary>
        /// Held as a string, unlike the int LiveId and room IDs below.
        /// </summary>
        public string GSLiveRoomId;
        /// <summary>
        /// 热度
        /// </summary>
        public int Hots;
        /// <summary>
        /// Int flag with no values fixed here, kept apart from IsClose and IsOpen.
        /// </summary>
        public int IsCancel;
        /// <summary>
        /// 是否关闭
        /// </summary>
        public int IsClose;
        /// <summary>
        /// 是否开通直播室
        /// </summary>
        public int IsOpen;
        /// <summary>
        /// 直播间的数据来源，0表示视讯，1表示直播sdk，2代表房间不可用
        /// </summary>
        public int IsVideoLive;
        /// <summary>
        /// 在线观众人数
        /// </summary>
        public int LineUserCount;
        /// <summary>
        /// 域名
        /// </summary>
        public string LiveDomain;
        /// <summary>
        /// 直播间ID
        /// </summary>
        public int LiveId;
        /// <summary>
        /// 房间分析师密码
        /// </summary>
        public string LiveRoomAnalystPassword;
        /// <summary>
        /// 房间密码
        /// </summary>
        public string LiveRoomPassword;
        /// <summary>
        /// 声音直播室Id
        /// </summary>
        public int LiveSoundRoomId;
        /// <summary>
        /// 讲座状态
        /// </summary>
        public int LiveStatus;
        /// <summary>
        /// 视频直播室ID
        /// </summary>
        public int LiveVideoRoomId;
        /// <summary>
        /// 原始直播室的Ico
        /// </summary>
        public string OrgRoomIco;
        /// <summary>
        /// 房间点赞数（分析师自己刷的）
        /// </summary>
        public int Praises;
        /// <summary>
        /// 录音地址
        /// </summary>
        public string RecordUrl;
        /// <summary>
        /// 直播室缩略Ico
        /// </summary>
        public string RoomIco;
        /// <summary>
        /// A string ID, so compare it as text, not as a number.
        /// </summary>
        public string SDKId;
        /// <summary>
        /// 阿拉丁灵通分享
        /// </summary>
        public int Shares;
        /// <summary>
        /// 讲座起始时间
        /// </summary>
        public long StartTime;
        /// <summary>
        /// 开播/停播
        /// </summary>
        public int Status;
        /// <summary>
        /// 直播室标签
        /// </summary>
        public string Tag;
        /// <summary>
        /// 直播标题
        /// </summary>
        public string Title;
        /// <summary>
        /// 授权令牌
        /// </summary>
        public string assistantToken;
        /// <summary>
        /// 简介
        /// </summary>
        public string description;
        /// <summary>
        /// musician.media.generalSound中播放函数的后两个参数
        /// </summary>
        public int duration;
        /// <summary>
        /// 0关闭/1开启
        /// </summary>
        public int isOpenPassword;
        /// <summary>
        /// 讲座公告
        /// </summary>
        public string noticeCon;
        /// <summary>
        /// Stays 0 when the payload has no noticeId; noticeCon holds the notice text.
        /// </summary>
        public int noticeId;
        public string scheduleinfo;
        /// <summary>
        /// 主播简介
        /// </summary>
        public string speakerinfo;
        /// <summary>
        /// Int with no range checked in this class.
        /// </summary>
        public int uiMode;
    }
}
