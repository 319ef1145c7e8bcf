using System.Runtime.Serialization;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 银行卡信息
    /// </summary>
    [DataContract()]
    public class RequestBankCardInfo
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 省编号
        /// </summary>
        [DataMember(Name = "proviceid")]
        public int ProvinceId { get; set; }

        /// <summary>
        /// 市编号
        /// </summary>
        [DataMember(Name = "cityid")]
        public int CityId { get; set; }

        /// <summary>
        /// 银行编号
        /// </summary>
        [DataMember(Name = "bankid")]
        public int BankId { get; set; }

        /// <summary>
        /// 持卡人
        /// </summary>
        [DataMember(Name = "cardholder")]
        public string CardHolder { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [DataMember(Name = "cardno")]
        public string CardNumber { get; set; }

        /// <summary>
        /// 身份
        /// </summary>
        [DataMember(Name = "indentity")]
        public CredentialsType Identity { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        [DataMember(Name = "indentityno")]
        public string IdentityNumber { get; set; }
    }
}
