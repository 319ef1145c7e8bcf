using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 后台统一管理代码
    /// </summary>
    [DataContract]
    public class LiveSessionManagement
    {
        /// <summary>
        /// 操作类型
        /// 3.换行 4.发消息 5.重绘 6.退课房间
        /// </summary>
        [DataMember(Name = "Code")]
        public int Code;

        /// <summary>
        /// 课程编号
        /// </summary>
        [DataMember(Name = "CourseNumber")]
        public int CourseNumber;

        /// <summary>
        /// 操作类型
        /// 消息类型4 = 添加内容 7 = 删除最后一条内容
        /// </summary>
        [DataMember(Name = "Data")]
        public string Data;

        /// <summary>
        /// 私有云Key
        /// </summary>
        [DataMember(Name = "Domain")]
        public string Domain;

        /// <summary>
        /// 发送消息类型
        /// </summary>
        [DataMember(Name = "Json")]
        public string Json;

        /// <summary>
        /// 消息内容
        /// </summary>
        [DataMember(Name = "Msg")]
        public string Msg;

        /// <summary>
        /// 消息Id
        /// </summary>
        [DataMember(Name = "MsgId")]
        public int MsgId;

        /// <summary>
        /// 房间Id
        /// </summary>
        [DataMember(Name = "RoomNumber")]
        public int RoomNumber;

        /// <summary>
        /// 发送Code
        /// 3 = 改变状态 6 = 发消息
        /// </summary>
        [DataMember(Name = "SendCommand")]
        public int SendCommand;

        /// <summary>
        /// 客户端类型
        /// 发送消息客户端类型 1=大数据
        /// </summary>
        [DataMember(Name = "SendKind")]
        public int SendKind;
    }
}
