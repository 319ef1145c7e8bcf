using System;

namespace Privovex.Models
{
    /// <summary>
    /// 万丈金版本信息类型
    /// </summary>
    [Serializable]
    public class sys_TheSysVersionInfo
    {
        /// <summary>
        /// Numbers default to 0 and strings to empty, so a new instance has no nulls.
        /// </summary>
        public int Nature; //版本性质
        public long PublishTime;//发布时间
        public string Description = ""; //描述
        public string DownUrl = ""; //下载地址
        public string VersionDesNo = "";//对外版本号
        public string VersionNo = "";   //版本号
    }
}
