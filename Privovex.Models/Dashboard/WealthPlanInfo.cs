using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 理财计划信息
    /// </summary>
    [DataContract]
    public class WealthPlanInfo : WealthPlanBaseInfo
    {
        /// <summary>
        /// 方案Id
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }

        /// <summary>
        /// 理财方案状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        /// <summary>
        /// 订阅人数
        /// </summary>
        [DataMember(Name = "singlenum")]
        public int SignNumber { get; set; }

        /// <summary>
        /// 分析师生成者信息
        /// </summary>
        [DataMember(Name = "markerinfo")]
        public List<UserInfoOfPlan> MakerInfo { get; set; }
    }
}
