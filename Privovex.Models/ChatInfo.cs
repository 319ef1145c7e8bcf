using System;
using System.Collections.Generic;

namespace Privovex.Models
{
    /// <summary>
    /// Token分享信息实体类
    /// </summary>
    [Serializable]
    public class ChatInfoList  
    {
        /// <summary>
        /// 记录总条数
        /// </summary>
        public int count;
        /// <summary>
        /// 聊天记录列表
        /// </summary>
        public List<ChatInfo> chart_records = new List<ChatInfo>();
    }

    /// <summary>
    /// Token分享信息实体类
    /// </summary>
    public class ChatInfo
    {
        /// <summary>
        /// 接收的用户ID
        /// </summary>
        public long accountFrom { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        public long chartTime { set; get; }
        /// <summary>
        /// 发送的消息
        /// </summary>
        public string chatMsg { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nickName { set; get; }
        /// <summary>
        /// 消息类型（0文字，1语音，2图片）
        /// </summary>
        public int pattern { set; get; }
        /// <summary>
        /// 图片访问地址（若pattern=2）
        /// </summary>
        public string imgUrl { set; get; }
        /// <summary>
        /// 语音长度（若pattern=1）
        /// </summary>
        public int soundLong { set; get; }
        /// <summary>
        /// 语音访问地址（若pattern=1）
        /// </summary>
        public string soundUrl { set; get; }

    }
}
