using System.Runtime.Serialization;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 提现记录
    /// </summary>
    [DataContract()]
    public class WithdrawRecord
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "drawno")]
        public string DrawNumber { get; set; }

        /// <summary>
        /// 类目
        /// </summary>
        [DataMember(Name = "category")]
        public WithdrawMode Category { get; set; }

        /// <summary>
        /// 类目编号
        /// </summary>
        [DataMember(Name = "categoryno")]
        public string CategoryNumber { get; set; }

        /// <summary>
        /// 申请时间
        /// </summary>
        [DataMember(Name = "drawtime")]
        public long DrawTime { get; set; }

        /// <summary>
        /// 持卡人姓名
        /// </summary>
        [DataMember(Name = "holdername")]
        public string HolderName { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [DataMember(Name = "cardno")]
        public string CardNumber { get; set; }

        /// <summary>
        /// 提取金额
        /// </summary>
        [DataMember(Name = "amount")]
        public double DrawAmount { get; set; }

        /// <summary>
        /// 验证状态
        /// </summary>
        [DataMember(Name = "status")]
        public VerifyWithdrawingStatus Status { get; set; }

        /// <summary>
        /// 验证描述
        /// </summary>
        [DataMember(Name = "verifydes")]
        public string VerifyDescription { get; set; }
    }
}
