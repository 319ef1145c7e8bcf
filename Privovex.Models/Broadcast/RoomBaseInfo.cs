/*
 * Data-contract model of a room's basic fields, each under a lowercase wire name. It can be built
 * empty or copied from a RoomDetail, which itself derives from this class.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 房间基本信息
    /// </summary>
    [DataContract]
    public class RoomBaseInfo
    {/// <summary>
     /// 直播Id
     /// </summary>
        [DataMember(Name = "roomid")]
        public int Id { get; set; }

        /// <summary>
        /// 语音、视频直播间Id
        /// </summary>
        [DataMember(Name = "livesoundroomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 创建者用户ID
        /// </summary>
        [DataMember(Name = "analystId")]
        public int CreateUserId { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 房间缩略头像
        /// </summary>
        [DataMember(Name = "roomico")]
        public string RoomHeadImage { get; set; }

        /// <summary>
        /// 房间原始头像
        /// </summary>
        [DataMember(Name = "orgroomico")]
        public string RoomOriginalHeadImage { get; set; }

        /// <summary>
        /// 房间标签
        /// </summary>
        [DataMember(Name = "roomtag")]
        public string RoomTag { get; set; }

        /// <summary>
        /// 房间是否加密  0-否 1-是
        /// </summary>
        [DataMember(Name = "isencrypt")]
        public int IsEncrypt { get; set; }

        /// <summary>
        /// 房间密码
        /// </summary>
        [DataMember(Name = "roompassword")]
        public string RoomPassword { get; set; }

        /// <summary>
        /// 房间简介
        /// </summary>
        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Declaring the copy constructor removes the implicit parameterless one, so this restores
        /// new RoomBaseInfo(). RoomDetail's constructor chains to it implicitly and would not
        /// compile without it.
        /// </summary>
        public RoomBaseInfo()
        {

        }

        /// <summary>
        /// Copies eight of the ten properties from the given detail. RoomId and
        /// RoomOriginalHeadImage keep their defaults (0 and null). A null argument throws
        /// NullReferenceException at the first read.
        /// </summary>
        public RoomBaseInfo(RoomDetail roomInfo)
        {
            // Id carries the wire name roomid, while RoomId carries livesoundroomid, so the two
            // are not interchangeable.
            Id = roomInfo.Id;
            Title = roomInfo.Title;
            CreateUserId = roomInfo.CreateUserId;
            RoomHeadImage = roomInfo.RoomHeadImage;
            IsEncrypt = roomInfo.IsEncrypt;
            RoomPassword = roomInfo.RoomPassword;
            RoomTag = roomInfo.RoomTag;
            Description = roomInfo.Description;
        }
    }
}
