namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 主窗体的界面（MainViewNavigateMessage 的目标，取 ToString() 的名称），也是模块所在的主界面
    /// </summary>
    public enum MainViewType
    {
        Dashboard,
        Standalone,
        OtherPartners,
        /// <summary>
        /// 我发布的主题（评论所在的主题属于当前用户）
        /// </summary>
        MyTopic,
        /// <summary>
        /// 他人发布的主题
        /// </summary>
        TopicDetail,
        BroadcastRoom,
        PLAYBACK,
        操盘建议,
        首页
    }
}
