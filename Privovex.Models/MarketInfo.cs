namespace Privovex.Models
{
    /// <summary>
    /// 行情信息
    /// </summary>
    public class MarketInfo
    {
        /// <summary>
        /// iD
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// markerId
        /// </summary>
        public int MarketId { get; set; }


        /// <summary>
        /// No DataContract here; a code string kept beside the int MarketId.
        /// </summary>
        public string MarketCode { get; set; }

        /// <summary>
        /// 市场名称
        /// </summary>
        public string MarketName { get; set; }
    }
}
