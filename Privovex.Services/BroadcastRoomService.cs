/*
 * Keeps the shared list of subscribed room ids in GlobalData.SubscribedRooms. One method tests
 * whether a room id is in the list. The other adds or removes a batch of ids and writes the result
 * back to GlobalData. A failure during that write-back is logged, shown in a message box and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privovex.DataHub.General;
using Privovex.Log4net;

namespace Privovex.Services
{
    public class BroadcastRoomService
    {
        /// <summary>
        /// 判断是否是订阅过的房间
        /// </summary>
        public static bool IsSubscribedRoom(int roomId)
        {
            return GlobalData.SubscribedRooms.Contains(roomId);
        }

        /// <summary>
        /// 更新订阅房间
        /// </summary>
        /// <param name="rooms">更新的房间</param>
        /// <param name="isAdd">true，添加</param>
        public static bool UpdateSubscribedRooms(List<int> rooms,bool isAdd = true)
        {
            var oldList = GlobalData.SubscribedRooms;

            // Adding skips ids already present and removing skips absent ones, so repeated ids in
            // rooms never create duplicate entries and unknown ids are ignored. An empty rooms
            // list changes nothing, but the list is still written back.
            if (isAdd)
            {
                foreach (var item in rooms)
                {
                    if (!oldList.Contains(item))
                    {
                        oldList.Add(item);
                    }
                }
            }
            else
            {
                foreach (var item in rooms)
                {
                    if (oldList.Contains(item))
                    {
                        oldList.Remove(item);
                    }
                }
            }

            try
            {
                // Only the write-back is guarded: if it throws, the error is logged and shown to
                // the user and the method returns false.
                GlobalData.SubscribedRooms = oldList;
                return true;
            }
            catch (Exception ex)
            {
                var error = "更新订阅房间时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(error);
                MessageBox.Show(error);
                return false;
            }
        }
    }
}
