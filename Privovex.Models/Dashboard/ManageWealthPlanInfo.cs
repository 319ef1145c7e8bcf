using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 管理计划请求：id 为计划Id，status 为暂停(0)、开通(1)后的状态，删除为 -1
    /// </summary>
    [DataContract]
    public class ManageWealthPlanInfo : UserIdAndIdInfo
    {
        /// <summary>
        /// 操作后的状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }
    }
}
