using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 城市信息
    /// </summary>
    [DataContract]
    public class CityInfo
    {
        /// <summary>
        /// 城市ID
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 城市名称
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
}
