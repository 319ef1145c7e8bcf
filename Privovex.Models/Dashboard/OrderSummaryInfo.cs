using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 订单概况
    /// </summary>
    [DataContract()]
    public class OrderSummaryInfo
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }         //paramJson.optInt("userid");

        /// <summary>
        /// 订单类型
        /// </summary>
        [DataMember(Name = "mtype")]
        public OrderSummaryType OrderSummaryType { get; set; }  //paramJson.optInt("mtype");

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember(Name = "quantity")]
        public int Quantity { get; set; }       //paramJson.getInt("quantity");

        /// <summary>
        /// 总花费
        /// </summary>
        [DataMember(Name = "totalcost")]
        public float TotalCost { get; set; }    //paramJson.getDouble("totalcost");
    }
}
