using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 订单信息
    /// </summary>
    [DataContract()]
    public class OrderInfo
    {
        /// <summary>
        /// 购买者编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }             //bundle.putInt("userid",info.getInt("buyerid"));

        /// <summary>
        /// 购买者信息
        /// </summary>
        [DataMember(Name = "userinfo")]
        public List<UserBaseInfoOfPlan> UserInfo { get; set; }      //paramJson.getJSONArray("userinfo")  可有可无 如果没有则需为所有字段填充默认值

        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "orderno")]
        public string OrderNumber { get; set; }     //paramJson.optString("orderno")

        /// <summary>
        /// 优惠金额
        /// </summary>
        [DataMember(Name = "discounts")]
        public float Discounts { get; set; }        //getDouble("discounts");

        /// <summary>
        /// 手续费
        /// </summary>
        [DataMember(Name = "fees")]
        public float Fees { get; set; }             //paramJson.getDouble("fees");

        /// <summary>
        /// 总花费
        /// </summary>
        [DataMember(Name = "totalcost")]
        public float TotalCost { get; set; }        //paramJson.getDouble("totalcost");

        /// <summary>
        /// 付款方式
        /// </summary>
        [DataMember(Name = "ways")]
        public int Ways { get; set; }               //paramJson.optInt("ways",-1);

        /// <summary>
        /// 出售者编号
        /// </summary>
        [DataMember(Name = "sellerid")]
        public int SellerId { get; set; }           //paramJson.optInt("sellerid");

        /// <summary>
        /// 出售者信息
        /// </summary>
        [DataMember(Name = "sellerinfo")]
        public string SellerInfo { get; set; }      //paramJson.optString("sellerinfo");

        /// <summary>
        /// 详细信息
        /// </summary>
        [DataMember(Name = "details")]
        public List<OrderDetails> Details { get; set; }     //paramJson.getJSONArray("details")

        /// <summary>
        /// 状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }             //paramJson.optInt("status");

        /// <summary>
        /// 成交状态
        /// </summary>
        [DataMember(Name = "prostatus")]
        public int Prostatus { get; set; }          //paramJson.optInt("prostatus");

        /// <summary>
        /// 下单时间
        /// </summary>
        [DataMember(Name = "ordertime")]
        public long OrderTime { get; set; }         //paramJson.getLong("ordertime");
    }
}
