// Stand-in for the platform's broadcast-room service (rooms 136002/136014/171058, courses 136003/136004):
// keeps the rooms that users create (one each) and their courses in memory and
// answers from them; a room's praises, audience and state come from its live session, its subscribers
// from the subscription records. Not the real server.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        /// <summary>
        /// 直播间（RoomBaseInfo 的键）；livesoundroomid 为直播服务器上的房间号
        /// </summary>
        public List<JsonObject> Rooms { get; } = new List<JsonObject>();

        /// <summary>
        /// 课程（CourseInfo 的键）
        /// </summary>
        public List<JsonObject> Courses { get; } = new List<JsonObject>();

        /// <summary>
        /// 返回的 RoomDetail：点赞、在线人数、状态和正在直播的课程取自直播服务器，订阅数取自订阅记录
        /// </summary>
        private JsonNode RoomDetail(JsonObject room)
        {
            var detail = room.DeepClone();
            int id = Int(room, "roomid"), number = Int(room, "livesoundroomid");
            LiveRoom live;
            LiveRooms.TryGetValue(number, out live);
            var owner = FindUser(Int(room, "analystId"));
            detail["lecturerid"] = Int(room, "analystId");
            detail["lecturername"] = owner == null ? "" : Str(owner.Profile, "nickname");
            detail["praises"] = live == null ? 0 : live.Praises;
            detail["status"] = live == null ? 0 : live.Status;
            detail["lineusers"] = Members(number).Count();
            // 正在直播的课程；没有时不带
            var course = live == null || live.Status != StatusSpeaker ? null : Courses.FirstOrDefault(c => Int(c, "id") == live.Course);
            if (course != null)
            {
                detail["courseinfo"] = course.DeepClone();
            }
            detail["room_indexs"] = new JsonArray(new JsonObject
            {
                ["roomid"] = id, ["subscribenum"] = Subscriptions.Count(r => Int(r, "roomid") == id && Int(r, "flag") == 1)
            });
            return detail;
        }

        private void RegisterRoomCommands()
        {
            // 每个用户一个直播间：第一次创建，以后修改；头像为空时不变
            On(136002, (q, s) =>
            {
                var room = Rooms.FirstOrDefault(r => Int(r, "analystId") == s.User.Id);
                if (room == null)
                {
                    room = new JsonObject { ["roomid"] = 101 + Rooms.Count, ["livesoundroomid"] = 8001 + Rooms.Count, ["analystId"] = s.User.Id, ["roomico"] = "" };
                    Rooms.Add(room);
                }
                foreach (var key in new[] { "title", "description", "roomtag", "isencrypt", "roompassword" })
                {
                    room[key] = q[key]?.DeepClone();
                }
                if (Str(q, "roomico") != "")
                {
                    room["roomico"] = SaveImage(new JsonObject { ["images"] = Str(q, "roomico") }, s.User.Id, "room");
                }
                return Ok(RoomDetail(room));
            });
            On(136014, (q, s) => Ok(Rooms.Where(r => Int(r, "analystId") == Int(q, "userid")).Select(RoomDetail).ToArray()));
            On(171058, (q, s) => Page(q, Rooms.Select(RoomDetail).ToList()));

            // 新课程（id 为 0）只能加在自己的直播间里，修改只能改自己的课程
            On(136003, (q, s) =>
            {
                var course = Courses.FirstOrDefault(c => Int(c, "id") == Int(q, "id") && Int(q, "id") != 0);
                if (course == null ? !Rooms.Any(r => Int(r, "roomid") == Int(q, "roomid") && Int(r, "analystId") == s.User.Id) : Int(course, "userid") != s.User.Id)
                {
                    return Details(-1, "只能管理自己直播间的课程。");
                }
                if (course == null)
                {
                    course = new JsonObject { ["id"] = Courses.Count + 1, ["roomid"] = Int(q, "roomid"), ["userid"] = s.User.Id };
                    Courses.Add(course);
                }
                foreach (var key in new[] { "title", "starttime", "endtime", "price", "periods", "category", "introduce" })
                {
                    course[key] = q[key]?.DeepClone();
                }
                return Details(1, "", course.DeepClone());
            });
            // 类型为 0 时不限
            On(136004, (q, s) => Page(q, Courses.Where(c => Int(c, "roomid") == Int(q, "roomid")
                && (Int(q["query"], "category") == 0 || Int(c, "category") == Int(q["query"], "category"))).Select(c => (JsonNode)c).ToList()));
        }
    }
}
