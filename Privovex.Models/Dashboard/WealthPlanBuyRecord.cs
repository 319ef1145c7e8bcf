using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 投顾宝购买记录
    /// </summary>
    [DataContract()]
    public class WealthPlanBuyRecord
    {
        /// <summary>
        /// 用户信息
        /// </summary>
        [DataMember(Name = "userinfo")]
        public List<UserBaseInfoOfPlan> UserInfo { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        [DataMember(Name = "prices")]
        public float Price { get; set; }                            //10.00

        /// <summary>
        /// 手续费
        /// </summary>
        [DataMember(Name = "fees")]
        public float Fees { get; set; }                             //0.10

        /// <summary>
        /// 优惠
        /// </summary>
        [DataMember(Name = "discounts")]
        public float Discounts { get; set; }                        //0.00

        /// <summary>
        /// 合计花费
        /// </summary>
        [DataMember(Name = "totalcost")]
        public float TotalCost { get; set; }                        //10.10

        /// <summary>
        /// 支付方式
        /// </summary>
        [DataMember(Name = "ways")]
        public int Ways { get; set; }                               //0:未知(应该不存在) 1:余额支付 2:网银支付 -1:缺席支付  

        /// <summary>
        /// 状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }                             //0:未购买任何服务
                                                                    //1:发布者，发布停服务
                                                                    //2:发布者，发布优质服务
                                                                    //3:阅读者，查阅付费投顾宝

        [DataMember(Name = "prostatus")]
        public int ProStatus { get; set; }                          //1:成功,2:失败 3:处理中--这个数要转换，1:交易成功,2:交易失败

        /// <summary>
        /// 成交时间
        /// </summary>
        [DataMember(Name = "ordertime")]
        public long OrderTime { get; set; }                         //1441683358812
    }
}
