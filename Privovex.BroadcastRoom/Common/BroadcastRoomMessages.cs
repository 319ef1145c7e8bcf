/*
 * Carries two messenger payloads for the broadcast room: a view switch that passes target, state
 * and back flag straight to NavigateMessage, and a leave notice whose module and close mode are
 * set once in the constructor and are read-only afterward.
 */
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;

namespace Privovex.BroadcastRoom.Common
{
    /// <summary>
    /// 直播间模块（列表、详情）切换视图的消息
    /// </summary>
    public class BroadcastRoomNavigateMessage : NavigateMessage
    {
        public BroadcastRoomNavigateMessage(string targetView, object state, bool isBack)
            : base(targetView, state, isBack)
        {
        }
    }

    /// <summary>
    /// 离开直播间的消息：Module 为发出消息的模块
    /// </summary>
    public class BroadcastRoomShuttingDownMessage
    {
        public BroadcastRoomShuttingDownMessage(MainViewType module, CloseRoomMode mode)
        {
            Module = module;
            Mode = mode;
        }

        public MainViewType Module { get; private set; }

        public CloseRoomMode Mode { get; private set; }
    }
}
