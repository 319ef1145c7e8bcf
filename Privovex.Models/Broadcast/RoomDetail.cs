/*
 * Data-contract model of a full room, built on RoomBaseInfo. It adds presenter and speaker
 * details, counters, a lecture status and a list of per-room statistics. It also embeds a
 * CourseDetail under the wire name courseinfo. NeedShowSubscriptionButton has no DataMember
 * attribute, so data-contract serialization neither writes nor reads it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 房间详细
    /// </summary>
    [DataContract]
    public class RoomDetail : RoomBaseInfo
    {
        /// <summary>
        /// Chains implicitly to RoomBaseInfo's parameterless constructor before these assignments
        /// run.
        /// </summary>
        public RoomDetail()
        {
            // An instance made with new starts with both image strings empty instead of null.
            // Every other string property here still starts null.
            RoomHeadImage = string.Empty;
            RoomOriginalHeadImage = string.Empty;
        }

        /// <summary>
        /// 是否需要显示预约按钮
        /// </summary>
        public bool NeedShowSubscriptionButton { get; set; }

        /// <summary>
        /// 主播昵称
        /// </summary>
        [DataMember(Name = "analystname")]
        public string Analystname { get; set; }

        /// <summary>
        /// 分析师头像url
        /// </summary>
        [DataMember(Name = "analystheadimg")]
        public string Analystheadimg { get; set; }

        /// <summary>
        /// 讲师ID
        /// </summary>
        [DataMember(Name = "lecturerid")]
        public int SpeakerId { get; set; }

        /// <summary>
        /// 讲师name
        /// </summary>
        [DataMember(Name = "lecturername")]
        public string SpeakerName { get; set; }

        /// <summary>
        /// 讲师Headimage
        /// </summary>
        [DataMember(Name = "lecturerheadimg")]
        public string SpeakerHeadimage { get; set; }

        /// <summary>
        /// 房间点赞数（网友刷的）
        /// </summary>
        [DataMember(Name = "praises")]
        public int Praises { get; set; }

        /// <summary>
        /// 阿拉丁灵通分享
        /// </summary>
        [DataMember(Name = "shares")]
        public int Shares { get; set; }

        /// <summary>
        /// 在线观众人数
        /// </summary>
        [DataMember(Name = "lineusers")]
        public int LineUsers { get; set; }

        /// <summary>
        /// 讲座状态0-讲座未开始 1-讲座开始 2-讲座暂停 3-讲座结束
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }
        /// <summary>
        /// 统计数据列表
        /// </summary>
        [DataMember(Name = "room_indexs")]
        public List<RoomStatisticalData> StatisticalData { get; set; }

        /// <summary>
        /// Unlike its neighbours, this member has no summary. It maps wire name courseinfo to a
        /// CourseDetail, which can be null when the payload omits it.
        /// </summary>
        [DataMember(Name = "courseinfo")]
        public CourseDetail CourseInfo { get; set; }
    }
}
