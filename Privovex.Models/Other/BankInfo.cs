using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 银行支行列表
    /// </summary>
    [DataContract]
    public class BankInfo
    {
        /// <summary>
        /// 银行ID
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 银行全名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 银行简称
        /// </summary>
        [DataMember(Name = "briefname")]
        public string BriefName { get; set; }
    }
}
