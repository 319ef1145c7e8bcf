using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 删除微广播语音的具体信息
    /// 包括需要删除的微广播语音Id 
    /// </summary>
    [DataContract]
    public class DelMicroBroadcast
    {
        /// <summary>
        /// 需要删除的微广播语音信息的Id
        /// </summary>
        [DataMember(Name = "Id")]
        public int Id;
    }
}
