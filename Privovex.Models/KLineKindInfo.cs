using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// K线指标分类
    /// </summary>
    [DataContract]
    public class KLineKindInfo
    {
        /// <summary>
        /// 编码
        /// </summary>
        [DataMember(Name = "code")]
        public int Code;
        /// <summary>
        /// 计算公式
        /// </summary>
        [DataMember(Name = "Coding")]
        public string Coding;
        /// <summary>
        /// 名称
        /// </summary>
        [DataMember(Name = "name")]
        public string Name;
        /// <summary>
        /// 父级编码
        /// </summary>
        [DataMember(Name = "parentCode")]
        public int ParentCode;
        /// <summary>
        /// 更新时间
        /// </summary>
        [DataMember(Name = "updateTime")]
        public long UpdateTime;
    }
}
