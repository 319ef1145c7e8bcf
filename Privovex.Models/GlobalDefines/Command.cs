/*
 * Packet kinds and header command types. Kind values group by their leading digit: 1xxx for login,
 * 2xxx for data requests, 3xxx for synchronisation sends and 4xxx for group, whiteboard and letter
 * messaging.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 直播、行情服务器数据包的业务类型（Kind）；直播会话管理另用 10005
    /// </summary>
    public enum Command : short
    {
        Login = 1001,
        RequestKLineData = 2001,
        RequestTimeSharingData = 2002,
        RequestLiveMarketDetail = 2003,
        RequestIndexData = 2004,
        RequestDealStream = 2005,
        SendIndividualStockSyncData = 3001,
        SendMarketWideSyncData = 3002,
        SendCaptureScreenData = 3003,
        SendBroadcastTypeData = 3004,
        SendBroadcastTimeData = 3005,
        RequestMessageGroupManagement = 4001,
        RequestGroupMessage = 4002,
        SendMessageToWhiteBoard = 4003,
        RequestLetter = 4004
    }

    /// <summary>
    /// 包头的命令类型：请求、应答、同步、服务器推送、心跳
    /// </summary>
    public enum CommandType : byte
    {
        Request = 1,
        Response = 2,
        Synchronous = 3,
        ServerPush = 4,
        Heartbeat = 5
    }
}
