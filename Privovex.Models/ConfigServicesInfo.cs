using System;

namespace Privovex.Models
{
    /// <summary>
    /// 配置参数信息
    /// </summary>
    [Serializable]
    public class ConfigServicesInfo 
    {
        /// <summary>
        /// Strings start empty, so a new instance holds no nulls.
        /// </summary>
        public string Description="";//值描述
        public string Key="";//参数Key
        public string Value="";//参数值
    }
}
