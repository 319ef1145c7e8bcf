using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 请求解绑银行卡信息
    /// </summary>
    [DataContract()]
    public class RequestUnbindBankCardInfo : UserIdInfo
    {
        /// <summary>
        /// 卡编号
        /// </summary>
        [DataMember(Name = "cardid")]
        public int CardId { get; set; }
    }
}
