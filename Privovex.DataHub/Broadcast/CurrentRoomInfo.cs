/*
 * Holds, in one lazily created shared instance, the chat room being viewed and the current user's
 * own room, and compares their Id values to tell whether they are the same room.
 */
using Privovex.Models.Broadcast;

namespace Privovex.DataHub.Broadcast
{
    public class CurrentRoomInfo : System.IDisposable
    {
        private static CurrentRoomInfo instance;

        private CurrentRoomInfo()
        {
        }

        public static CurrentRoomInfo GetInstance
        {
            get { return instance ?? (instance = new CurrentRoomInfo()); }
        }

        /// <summary>
        ///     当前聊天室的实体信息， 聊天室可以切换
        /// </summary>
        public RoomDetail ActiveRoom { get; set; }

        /// <summary>
        ///     当前用户聊天室的实例信息
        /// </summary>
        public RoomDetail MyRoom { get; set; }

        /// <summary>
        ///     检查传入的ChatRoom是否是当前用户的聊天室
        /// </summary>
        public bool IsMyRoom
        {
            get
            {
                // If either room is unset, the result is false.
                if (null == ActiveRoom || null == MyRoom)
                {
                    return false;
                }
                return ActiveRoom.Id == MyRoom.Id;
            }
        }

        /// <summary>
        ///     实现IDisposable的方法；释放资源
        /// </summary>
        public void Dispose()
        {
            // Clears only the active room; MyRoom stays set, and GetInstance keeps returning this
            // same object.
            ActiveRoom = null;
        }

        public bool HasCompleteInfo()
        {
            return true;
        }
    }
}
