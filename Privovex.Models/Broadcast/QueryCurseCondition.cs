using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程查询条件
    /// </summary>
    [DataContract]
    public class QueryCurseCondition
    {
        /// <summary>
        /// Title starts empty, not null, so a new query serializes "title" as an empty string;
        /// Category and Status stay 0.
        /// </summary>
        public QueryCurseCondition()
        {
            Title = string.Empty;
        }
        /// <summary>
        /// 课程类型 0 视讯 1直播
        /// </summary>
        [DataMember(Name = "category")]
        public int Category { get; set; }

        /// <summary>
        /// 课程名称
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 状态 1 预约中
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }
    }
}
