using System.Runtime.Serialization;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 银行卡信息
    /// </summary>
    [DataContract()]
    public class BankCarkInfo
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 卡编号
        /// </summary>
        [DataMember(Name = "id")]
        public int CardId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [DataMember(Name = "cardno")]
        public string CardNumber { get; set; }

        /// <summary>
        /// 银行
        /// </summary>
        [DataMember(Name = "bank")]
        public string Bank { get; set; }

        /// <summary>
        /// 持卡人
        /// </summary>
        [DataMember(Name = "cardholder")]
        public string CardHolder { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        [DataMember(Name = "cardtype")]
        public string CardType { get; set; }

        /// <summary>
        /// 卡子类型
        /// </summary>
        [DataMember(Name = "cardsubclass")]
        public string CardSubclass { get; set; }
    }
}
