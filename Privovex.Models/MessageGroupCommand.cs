/*
 * ManageMessageGroup carries a group command with a type code, acting user, group Id, name, image,
 * info, nickname and time. PacketMessageInfo packs a JSON body addressed between string Ids.
 */
using System;
namespace Privovex.Models
{
    public class ManageMessageGroup
    {
        public int FromId;
        public int GroupId;
        public string GroupImage;
        public string GroupName;
        public string Info;
        public string Nick;
        public long Time;
        public int Type;
    }

    public class PacketMessageInfo
    {
        public string FromId;
        public string Json;
        public string ToId;
    }
}
