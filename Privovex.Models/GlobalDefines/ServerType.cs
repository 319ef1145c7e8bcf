namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 服务器类型，服务器列表（GetServerList）中的Key即为成员名
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// 接口服务器（ApiDefines.SysVersionConfig）
        /// </summary>
        API,
        Update,
        Media,
        LIVE,
        Market
    }
}
