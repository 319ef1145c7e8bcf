/*
 * Lets WPF views enter a broadcast room and drop rooms from a bound list. EnterRoomCommand builds
 * one shared RelayCommand whose handler takes the room from a ListBox's selection in click event
 * args, or uses the parameter directly, then asks BroadcastInfo to enter it and logs any failure.
 * UpdateRoom, in delete mode, removes the room with the same Id unless it is subscribed.
 */
using System.Windows.Controls;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Utilities.Common;
using Privovex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Privovex.BroadcastRoom.Common
{
    public class ManageRoomService
    {
        private static RelayCommand enterRoomCommand;
        public static ICommand EnterRoomCommand
        {
            // Built on first read, then the same command is returned to every binding.
            get { return enterRoomCommand ?? (enterRoomCommand = new RelayCommand(OnEnterRoom)); }
        }

        private static void OnEnterRoom(object para)
        {
            try
            {
                RoomDetail room; 
                //获取参数
                var args = para as EventToCommandArgs<MouseButtonEventArgs>;
                if (args!=null)
                {//事件参数
                    // If Sender is not a ListBox, target is null, so the next line throws and the
                    // catch below logs it.
                    var target = args.Sender as ListBox;
                    room = target.SelectedItem as RoomDetail;
                }
                else
                {//直接传入的RoomDetail对象
                    room = para as RoomDetail;
                }
                // room is null when the parameter is neither form, and it is passed on as null.
                BroadcastInfo.GetInstance.RequestEnterRoom(room, "", null);
            } catch (Exception ex)
            {
                Log4net.Log4NetLogger.GetInstance.Logger.Error("进入直播间时，发生错误：" + ex.Message);
            }
        }

        public static  void UpdateRoom(object data, ObservableCollection<RoomDetail> list, bool deleteMode = false)
        {
            var roomDetail = data as RoomDetail;
            if (roomDetail == null || list == null)
            {
                return;
            }

            // Runs on a thread-pool task, so UpdateRoom returns before the room is removed, and
            // exceptions here are logged instead of reaching the caller. The bound list itself is
            // changed on the UI thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Matches by Id, so a separate RoomDetail with the same Id still finds the
                    // bound instance; only that first match is removed.
                    var room = list.FirstOrDefault(r => r.Id == roomDetail.Id);
                    if (room == null)
                    {
                        return;
                    }

                    // Without deleteMode the lookup has no effect.
                    if (!deleteMode)
                    {
                        return;
                    }
                    //判断是否删除
                    if (BroadcastRoomService.IsSubscribedRoom(roomDetail.Id))//订阅
                    {
                        // Subscribed rooms stay in the list even in delete mode.
                        return;
                    }
                    // Invoke blocks this task until the removal has run on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(() => list.Remove(room)));
                }
                catch (Exception ex)
                {

                    var msg = "操作直播间时，发生错误：" + ex.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(msg);
                }

            });

        }
    }
}
