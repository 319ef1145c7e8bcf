namespace Privovex.Message.Others
{
    /// <summary>
    /// 对会话的操作
    /// </summary>
    public enum MessageOperationType
    {
        /// <summary>
        /// 会话已被查看：清除其未读数
        /// </summary>
        UpDate
    }
}
