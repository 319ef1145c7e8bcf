using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 用户信息
    /// </summary>
    [DataContract]
    public class UserInfoOfPlan : UserBaseInfoOfPlan
    {/// <summary>
     /// 资格证号
     /// </summary>
        [DataMember(Name = "certificateno")]
        public string CertificateNumber { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        [DataMember(Name = "agency")]
        public string Agency { get; set; }
    }

}
