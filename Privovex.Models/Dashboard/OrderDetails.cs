using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 订单详情
    /// </summary>
    [DataContract()]
    public class OrderDetails
    {
        /// <summary>
        /// 类别
        /// </summary>
        [DataMember(Name = "category")]
        public OrderType Category { get; set; }         //paramJson.getInt("category");

        /// <summary>
        /// 类别信息
        /// </summary>
        [DataMember(Name = "categoryno")]
        public string CategoryInfo { get; set; }        //paramJson.optString("categoryno");

        /// <summary>
        /// 方案编号
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }        //paramJson.optString("schemeno");

        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }               //paramJson.optString("title");

        /// <summary>
        /// 时长
        /// </summary>
        [DataMember(Name = "periods")]
        public int Periods { get; set; }                //paramJson.optInt("periods");

        /// <summary>
        /// 周期
        /// </summary>
        [DataMember(Name = "schemeinfo")]
        public object Schemeinfo { get; set; }          //paramJson.optString("schemeinfo");

        /// <summary>
        /// 价格
        /// </summary>
        [DataMember(Name = "prices")]
        public float Prices { get; set; }               //paramJson.getDouble("prices");

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember(Name = "quantity")]
        public int Quantity { get; set; }               //paramJson.getInt("quantity");

        /// <summary>
        /// 手续费
        /// </summary>
        [DataMember(Name = "fees")]
        public float Fees { get; set; }                 //paramJson.getDouble("fees");

        /// <summary>
        /// 优惠
        /// </summary>
        [DataMember(Name = "discounts")]
        public float Discounts { get; set; }            //paramJson.getDouble("discounts");

        /// <summary>
        /// 总额
        /// </summary>
        [DataMember(Name = "totalamount")]
        public float Totalamount { get; set; }          //paramJson.getDouble("totalamount");

        /// <summary>
        /// 状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }                 //paramJson.optInt("status");
    }
}
