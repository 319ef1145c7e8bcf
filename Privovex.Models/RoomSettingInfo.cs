/*
 * Data contract of room settings. Several fields bind to keys that differ from their names: RoomId
 * reads LiveId, OriginalRoomIco reads OrgRoomIco and Password reads assistantToken.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct RoomSettingInfo
    {
        // 1: 开启密码; 0: 关闭密码
        [DataMember(Name = "isOpenPassword")]
        public int IsOpenPassword;

        // 房间原始头像
        [DataMember(Name = "OrgRoomIco")]
        public int OriginalRoomIco;

        // 云帮手口令
        [DataMember(Name = "assistantToken")]
        public int Password;

        // 房间号
        [DataMember(Name = "LiveId")]
        public int RoomId;

        // 主题
        public int Title;
    }
}
