using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程详细
    /// </summary>
    [DataContract]
    public class CourseDetail : CourseInfo
    {/// <summary>
        /// 收益属性 0 全部返还 1推广受益
        /// </summary>
        [DataMember(Name = "property")]
        public int Property { get; set; }

        /// <summary>
        /// 课程ID
        /// </summary>
        [DataMember(Name = "courseno")]
        public string CourseNumber { get; set; }

        /// <summary>
        /// 是否有有试听体验课
        /// </summary>
        [DataMember(Name = "trialtime")]
        public int TrialTime { get; set; }

        /// <summary>
        /// 课程关注记录 0  未购买  1 已购买
        /// </summary>
        [DataMember(Name = "followflog")]
        public bool HasBought { get; set; }
    }
}
