using System.Runtime.Serialization;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 提出申请信息
    /// </summary>
    [DataContract()]
    public class RequestWithdraw
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        [DataMember(Name = "category")]
        public WithdrawMode Category { get; set; }

        /// <summary>
        /// 卡编号
        /// </summary>
        [DataMember(Name = "cardid")]
        public int CardId { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [DataMember(Name = "amount")]
        public double Amount { get; set; }
    }
}
