namespace Privovex.Models
{
    /// <summary>
    /// 单个消息内容
    /// </summary>
    public class MessageModel
    {
        /// <summary>
        /// 消息Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 房间号
        /// </summary>
        public int RoomId { get; set; }

        /// <summary>
        /// 消息来源
        /// </summary>
        public MessageCategory Category { get; set; }

        /// <summary>
        /// 发送者Id
        /// </summary>
        public int FromId { get; set; }

        /// <summary>
        /// 发送者昵称
        /// </summary>
        public string FromUserName { get; set; }

        /// <summary>
        /// 发送者头像
        /// </summary>
        public string FromUserHeadImage { get; set; }

        /// <summary>
        /// 接收者Id
        /// </summary>
        public int ToId { get; set; }

        /// <summary>
        /// 接收者昵称
        /// </summary>
        public string ToUserName { get; set; }

        /// <summary>
        /// 接收者头像
        /// </summary>
        public string ToUserHeadImage { get; set; }

        /// <summary>
        /// 消息类型
        /// 1.文本 2.语音 3.图片 4.群聊组推荐消息
        /// </summary>
        public int Pattern { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 语音消息链接地址
        /// </summary>
        public string SoundUrl { get; set; }

        /// <summary>
        /// 语音消息时长
        /// </summary>
        public int SoundLong { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// 消息是否发送成功
        /// </summary>
        public int IsSend { get; set; }
    }
}
