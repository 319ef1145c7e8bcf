using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程信息
    /// </summary>
    [DataContract]
    public class CourseInfo
    {
        /// <summary>
        /// 课程Id
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 房间ID
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 课程Title
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [DataMember(Name = "starttime")]
        public long StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [DataMember(Name = "endtime")]
        public long EndTime { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        [DataMember(Name = "price")]
        public float Price { get; set; }

        /// <summary>
        /// 节数
        /// </summary>
        [DataMember(Name = "periods")]
        public int Periods { get; set; }

        /// <summary>
        /// 类型 0 视频课程  1直播课程
        /// </summary>
        [DataMember(Name = "category")]
        public CourseCategory Category { get; set; }

        /// <summary>
        /// 计划介绍
        /// </summary>
        [DataMember(Name = "introduce")]
        public string Introduce { get; set; }

        /// <summary>
        /// 分析师Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
