using System.Runtime.Serialization;
using Privovex.Models.Interfaces;

namespace Privovex.Models
{
    /// <summary>
    /// 查询分析师响应
    /// </summary>
    [DataContract]
    public class ResponseQueryAllAnalysts : IResponseQueryAnalyst
    {/// <summary>
     /// 分析师ID
     /// </summary>
        [DataMember(Name = "id")]
        public int AnalystId { get; set; }
        /// <summary>
        /// 分析师地区
        /// </summary>
        [DataMember(Name = "area")]
        public string Area { get; set; }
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
    }
}
