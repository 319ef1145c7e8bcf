// Stand-in for the platform's live server: room sessions (kind 10005, LiveSessionManagement JSON
// whose SendCommand tells the request or push apart: join, leave, chat, live operations, praise and
// the owner kicking a member out), the time a broadcast has run, room chat, group messages and letters,
// kept in memory and relayed to the room's members or the receiver (a letter to a receiver who is
// not linked waits for its login). Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public class LiveRoom
    {
        public int Number;
        public int Lecturer;
        public int Status;
        public int Praises;
        public int Course;
        public DateTime Started;
        public List<JsonObject> Chats = new List<JsonObject>();
    }

    public partial class ApiServer
    {
        public const short LiveSessionKind = 10005;
        public const short GroupMessageKind = 4002;
        public const short LetterKind = 4004;
        public const short BroadcastTimeKind = 3005;

        // PacketEnum.SendCommand of the client
        private const int Join = 3, Joined = 4, Leave = 5, SendToOne = 6, SendToAll = 7, UpdateState = 9,
            OpeLive = 10, OpeLived = 11, SendChatList = 12, PraisesShares = 16, PraisesSharesed = 17, RoomMessage = 18, RoomUsersList = 19;

        // AudienceUserInfo.status of the client: joined, left, kicked out
        private const int UserJoined = 101, UserLeft = 107, UserKicked = 110;

        // OperateBroadcastType and RoomStatus of the client
        private const int DataInit = 1, Speaker = 2, Play = 3, Stop = 5, UserOutBrocast = 7, Replay = 8, StopReplay = 9;
        private const int StatusDefault = 0, StatusSpeaker = 1, StatusReplayTeach = 2;

        public Dictionary<int, LiveRoom> LiveRooms { get; } = new Dictionary<int, LiveRoom>();

        /// <summary>
        /// 收信人不在线时留下的私信包体，按收信人Id，在其登录时送出
        /// </summary>
        public Dictionary<string, List<byte[]>> PendingLetters { get; } = new Dictionary<string, List<byte[]>>();

        private void OnLivePacket(Link link, short kind, byte command, int sessionId, byte[] body)
        {
            if (kind == LoginKind)
            {
                int userId;
                int.TryParse(new Body(body).Str32(), out userId);
                link.UserId = userId;
                List<byte[]> letters;
                if (PendingLetters.Remove(userId.ToString(), out letters))
                {
                    foreach (var letter in letters) link.Send(LetterKind, ServerPush, 1, letter);
                }
            }
            else if (kind == LiveSessionKind && body.Length > 0)
            {
                OnSession(link, JsonNode.Parse(Encoding.UTF8.GetString(body)));
            }
            else if (kind == LetterKind)
            {
                // 私信：转给收信人的所有连接（不在线时留到其登录），并回复发送状态（1 为已送达）
                var toId = ToId(body);
                var receivers = Links.Where(l => l.Port == LivePort && l.UserId.ToString() == toId).ToList();
                foreach (var receiver in receivers) receiver.Send(LetterKind, ServerPush, 1, body);
                if (receivers.Count == 0)
                {
                    if (!PendingLetters.ContainsKey(toId)) PendingLetters[toId] = new List<byte[]>();
                    PendingLetters[toId].Add(body);
                }
                link.Send(LetterKind, Response, sessionId, new[] { (byte)(receivers.Count > 0 ? 1 : 0) });
            }
            else if (kind == GroupMessageKind)
            {
                // 群消息：转给该直播间里的其他人
                foreach (var member in Members(int.Parse(ToId(body))).Where(l => l != link)) member.Send(GroupMessageKind, ServerPush, 1, body);
            }
        }

        private static string ToId(byte[] body)
        {
            var reader = new Body(body);
            reader.Str16();
            return reader.Str16();
        }

        private void OnLiveClosed(Link link)
        {
            LeaveRoom(link);
        }

        private IEnumerable<Link> Members(int room)
        {
            return Links.Where(l => l.RoomId == room && room != 0).ToList();
        }

        private LiveRoom Room(int number)
        {
            LiveRoom room;
            if (!LiveRooms.TryGetValue(number, out room))
            {
                room = LiveRooms[number] = new LiveRoom { Number = number };
            }
            return room;
        }

        private static byte[] Session(int sendCommand, int room, JsonNode json = null, int code = 0, string msg = "")
        {
            var session = new JsonObject
            {
                ["Code"] = code, ["CourseNumber"] = 0, ["Data"] = "", ["Domain"] = "", ["Json"] = json == null ? "" : json.ToJsonString(),
                ["Msg"] = msg, ["MsgId"] = 0, ["RoomNumber"] = room, ["SendCommand"] = sendCommand, ["SendKind"] = 1
            };
            return Encoding.UTF8.GetBytes(session.ToJsonString());
        }

        private void Push(IEnumerable<Link> links, byte[] session)
        {
            foreach (var member in links) member.Send(LiveSessionKind, ServerPush, 1, session);
        }

        private JsonObject RoomState(LiveRoom room)
        {
            return new JsonObject
            {
                ["curr_lecturer"] = room.Lecturer, ["lineuses"] = Members(room.Number).Count(), ["praises"] = room.Praises, ["status"] = room.Status
            };
        }

        /// <summary>
        /// 名单的变化：这些用户及其状态（进入、离开、被踢出）
        /// </summary>
        private JsonObject UserList(int room, IEnumerable<int> ids, int status)
        {
            var users = new JsonArray();
            foreach (var id in ids.Distinct())
            {
                var user = FindUser(id);
                users.Add(new JsonObject
                {
                    ["account"] = id, ["status"] = status, ["nickname"] = user == null ? "" : Str(user.Profile, "nickname"),
                    ["headimg"] = user == null ? "" : Str(user.Profile, "headImg"), ["identity"] = user == null ? 0 : Int(user.Profile, "identity")
                });
            }
            return new JsonObject { ["count"] = Members(room).Count(), ["line_users"] = users };
        }

        private void OnSession(Link link, JsonNode q)
        {
            var room = link.RoomId == 0 ? null : Room(link.RoomId);
            switch (Int(q, "SendCommand"))
            {
                case Join:
                    LeaveRoom(link);
                    room = Room(Int(q, "RoomNumber"));
                    link.RoomId = room.Number;
                    link.Send(LiveSessionKind, Response, 1, Session(Joined, room.Number, RoomState(room)));
                    link.Send(LiveSessionKind, ServerPush, 1, Session(SendChatList, room.Number,
                        new JsonObject { ["count"] = room.Chats.Count, ["chart_records"] = new JsonArray(room.Chats.Select(c => c.DeepClone()).ToArray()) }));
                    Push(Members(room.Number), Session(RoomUsersList, room.Number, UserList(room.Number, Members(room.Number).Select(l => l.UserId), UserJoined)));
                    Push(Members(room.Number), Session(UpdateState, room.Number, RoomState(room)));
                    if (room.Lecturer != 0) PushPlayTime(new[] { link }, room);
                    break;
                case Leave:
                    LeaveRoom(link);
                    break;
                case SendToAll:
                    if (room == null) return;
                    var user = FindUser(link.UserId);
                    var chat = new JsonObject
                    {
                        ["accountFrom"] = link.UserId, ["chartTime"] = Now(), ["chatMsg"] = Str(q, "Msg"),
                        ["nickName"] = user == null ? "" : Str(user.Profile, "nickname"), ["imgUrl"] = user == null ? "" : Str(user.Profile, "headImg")
                    };
                    room.Chats.Add(chat);
                    Push(Members(room.Number), Session(RoomMessage, room.Number,
                        new JsonObject { ["count"] = 1, ["chart_records"] = new JsonArray(chat.DeepClone()) }));
                    break;
                case OpeLive:
                    if (room == null) return;
                    OperateLive(link, room, Int(q, "Code"), Int(q, "CourseNumber"));
                    break;
                case PraisesShares:
                    if (room == null) return;
                    room.Praises++;
                    Push(Members(room.Number), Session(UpdateState, room.Number, RoomState(room)));
                    Push(Members(room.Number), Session(PraisesSharesed, room.Number,
                        new JsonObject { ["count"] = room.Praises, ["operatorId"] = link.UserId, ["opttime"] = Now(), ["opttype"] = Int(q, "Code") }));
                    break;
                case UpdateState:
                    // 踢出（Data 为用户号）：只有房主可以；被踢出的人也收到名单的变化
                    int kicked;
                    if (room == null || !int.TryParse(Str(q, "Data"), out kicked)
                        || !Rooms.Any(r => Int(r, "livesoundroomid") == room.Number && Int(r, "analystId") == link.UserId)) return;
                    foreach (var member in Members(room.Number).Where(l => l.UserId == kicked))
                    {
                        LeaveRoom(member, UserKicked);
                        member.Send(LiveSessionKind, ServerPush, 1, Session(RoomUsersList, room.Number, UserList(room.Number, new[] { kicked }, UserKicked)));
                    }
                    break;
            }
        }

        /// <summary>
        /// 直播已进行的时间（str16 "00:01:05"），再是房间号（int64）
        /// </summary>
        private static void PushPlayTime(IEnumerable<Link> links, LiveRoom room)
        {
            var time = new Body().Str16(TimeSpan.FromSeconds((int)(DateTime.Now - room.Started).TotalSeconds).ToString()).Put((long)room.Number).ToArray();
            foreach (var member in links) member.Send(BroadcastTimeKind, ServerPush, 1, time);
        }

        /// <summary>
        /// 开始、结束直播或回放：改变房间状态，通知房间里的所有人（回放时其他人收到 Speaker，像听直播一样收听），开始时送出直播时间
        /// </summary>
        private void OperateLive(Link link, LiveRoom room, int operation, int course)
        {
            int active;
            switch (operation)
            {
                case DataInit:
                    if (room.Lecturer != link.UserId) room.Started = DateTime.Now;
                    room.Lecturer = link.UserId;
                    room.Status = StatusSpeaker;
                    room.Course = course;
                    active = Speaker;
                    break;
                case Replay:
                    if (room.Lecturer != link.UserId) room.Started = DateTime.Now;
                    room.Lecturer = link.UserId;
                    room.Status = StatusReplayTeach;
                    active = Play;
                    break;
                case UserOutBrocast:
                case StopReplay:
                    if (room.Lecturer != link.UserId)
                    {
                        link.Send(LiveSessionKind, Response, 1, Session(OpeLived, room.Number, null, 1, "您没有在直播。"));
                        return;
                    }
                    room.Lecturer = 0;
                    room.Status = StatusDefault;
                    active = Stop;
                    break;
                default:
                    active = operation;
                    break;
            }

            var user = FindUser(link.UserId);
            var operate = new JsonObject
            {
                ["active"] = active, ["createtime"] = Now(), ["operatorId"] = link.UserId,
                ["operatorname"] = user == null ? "" : Str(user.Profile, "nickname"), ["roomid"] = room.Number.ToString()
            };
            foreach (var member in Members(room.Number))
            {
                // 回放的 Play 只对请求者本人有用，其他人收到直播的 Speaker 而收听
                operate["active"] = active == Play && member.UserId != link.UserId ? Speaker : active;
                member.Send(LiveSessionKind, ServerPush, 1, Session(OpeLived, room.Number, operate));
            }
            Push(Members(room.Number), Session(UpdateState, room.Number, RoomState(room)));
            if (active == Speaker || active == Play) PushPlayTime(Members(room.Number), room);
        }

        private void LeaveRoom(Link link, int status = UserLeft)
        {
            var number = link.RoomId;
            if (number == 0) return;
            link.RoomId = 0;
            var room = Room(number);
            if (room.Lecturer == link.UserId)
            {
                OperateLive(link, room, UserOutBrocast, 0);
            }
            Push(Members(number), Session(RoomUsersList, number, UserList(number, new[] { link.UserId }, status)));
        }
    }
}
