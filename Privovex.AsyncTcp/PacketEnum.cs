namespace Privovex.AsyncTcp
{
    public class PacketEnum
    {
        /// <summary>
        /// 数据包Kind类型
        /// </summary>
        public enum SendKind
        {
            /// <summary>
            /// The values are explicit, so reordering members keeps each code, but changing a
            /// number changes what it means to whoever reads it.
            /// </summary>
            SendNone=0,
            /// <summary>
            /// 发送命令
            /// </summary>
            SendCommand=1,
            /// <summary>
            /// 发送消息
            /// </summary>
            SendMsg = 2,
            /// <summary>
            /// 发送文件
            /// </summary>
            SendFile = 3
        }
        /// <summary>
        /// 数据包命令枚举类型
        /// </summary>
        public enum SendCommand
        {
            /// <summary>
            /// Most replies use the request's code plus one: Open 1 and Opened 2, Join 3 and Joined
            /// 4, OpeLive 10 and OpeLived 11, HeartBeate 14 and HeartBeated 15, PraisesShares 16
            /// and PraisesSharesed 17.
            /// </summary>
            None=0,
            /// <summary>
            /// 创建课堂(讲师端发送)
            /// </summary>
            Open = 1,
            /// <summary>
            /// 创建课堂返回结果(服务端收到讲师端创建后发送的返回结果) 
            /// </summary>
            Opened = 2,

            /// <summary>
            /// 加入课堂(学生端发送)
            /// </summary>
            Join = 3,
            /// <summary>
            /// 加入课堂返回结果(服务端收到学生端加入后发送的返回结果)
            /// </summary>
            Joined = 4,

            /// <summary>
            /// 离开课堂(讲师端和学生都能发送)
            /// </summary>
            Leave = 5,
            /// <summary>
            /// 发送到指定学生端(课堂所有人都能发送,发给指定学生端)
            /// </summary>
            SendToOne = 6,
            /// <summary>
            /// 发送到课堂所有学生端(讲师端和学生都能发送)
            /// </summary>
            SendToAll = 7,
            /// <summary>
            /// 请求学生列表(讲师端发送,获取服务端中该课堂的所有用户返回)
            /// </summary>
            RoomUsers=8,

            /// <summary>
            /// 更新学生状态(老师端发送到服务端,权限可更改学生(主动连接,音频)等状态)
            /// </summary>
            UpdateState=9,

            
            /// <summary>
            /// 讲师端操作教室,发送到服务端
            /// </summary>
            OpeLive = 10,
            /// <summary>
            /// 服务端收到讲师端发送调到后,转发到课堂所有学生端通知学生  
            /// </summary>
            OpeLived = 11,

            /// <summary>
            /// 发送聊天列表
            /// </summary>
            SendChatList=12,
            /// <summary>
            /// 发送答题列表
            /// </summary>
            SendQandAList=13,

            /// <summary>
            /// 发送心跳包
            /// </summary>
            HeartBeate = 14,
            /// <summary>
            /// 收到心跳包
            /// </summary>
            HeartBeated = 15,

            /// <summary>
            /// 点赞或分享
            /// </summary>
            PraisesShares = 16,
            /// <summary>
            /// 点赞或分享
            /// </summary>
            PraisesSharesed = 17,
            /// <summary>
            /// 发送消息
            /// </summary>
            RoomMessage = 18,

            /// <summary>
            /// 获取课堂学生
            /// </summary>
            RoomUsersList = 19,
        }
        /// <summary>
        /// 操作课程类型
        /// </summary>
        public enum OptLiveKind
        {
	        /// <summary>
	        /// Each code is followed by its paired form one higher, from Start 1 and Started 2
	        /// through Stop 11 and Stoped 12, and 0 is OptNone.
	        /// </summary>
	        OptNone= 0,
	        Start	= 1,
	        Started	= 2,
	        Pause	= 3,
	        Pauseed	= 4,
	        StartRecoring	= 5,
	        StartRecord	= 6,
	        PauseRecoring	= 7,
	        PauseRecord	= 8,
	        StopRecoring	= 9,
	        StopRecord	= 10,
	        Stop	= 11,
	        Stoped	= 12,
        }

         
    }
}
