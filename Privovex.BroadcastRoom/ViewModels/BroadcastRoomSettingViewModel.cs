/*
 * Edits the broadcast room held in CurrentRoomInfo, or creates one when none exists. Activation
 * loads that room, or starts a blank one owned by the current user and switches to create mode.
 * Choosing a picture stores its file path on the room. Saving validates the fields and sends a
 * copy with the picture URL-encoded, or empty when unchanged. The returned room is then stored
 * back in CurrentRoomInfo.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using Privovex.Controls.Others;
using Privovex.DataApi.Broadcast;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Broadcast;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class BroadcastRoomSettingViewModel : ViewModelBase, IView
    {
        private ICommand changeRoomImageCommand;
        private RoomDetail roomInfo;
        private ICommand updateRoomInfoCommand;

        public RoomDetail CurrentRoom
        {
            get { return roomInfo; }
            set
            {
                roomInfo = value;
                // Assigning null switches to create mode. Assigning a room never switches back;
                // only a successful create does that.
                if (roomInfo == null)
                {
                    NeedCreateRoom = true;
                }
                OnPropertyChanged("CurrentRoom");
            }
        }

        public string ButtonName
        {
            get { return NeedCreateRoom ? "创建房间" : "修改资料"; }
        }

        public ICommand ChangeRoomImageCommand
        {
            get { return changeRoomImageCommand ?? (changeRoomImageCommand = new RelayCommand(OnChangeRoomImage)); }
        }

        public ICommand UpdateRoomInfoCommand
        {
            get { return updateRoomInfoCommand ?? (updateRoomInfoCommand = new RelayCommand(OnUpdateRoomInfo)); }
        }

        /// <summary>
        /// True once a new picture has been chosen and not yet saved; it makes the save read the
        /// file and send it.
        /// </summary>
        private bool IsUpdateHeadImage { get; set; }
        private bool NeedCreateRoom { get; set; }

        #region IView Members

        public void Activated(object state)
        {
            CurrentRoom = CurrentRoomInfo.GetInstance.MyRoom;
            if (CurrentRoom == null)
            {
                // The blank room carries only the creator's user id, so title and description
                // start empty and must be filled before saving.
                CurrentRoom = new RoomDetail
                    {
                        CreateUserId = CurrentUser.GetInstance.UserId
                    };
                NeedCreateRoom = true;
            }
        }

        #endregion

        private void OnChangeRoomImage(object para)
        {
            try
            {
                var useSecondControl = false;
                var dlg = new HeadPicCutWindow(useSecondControl);
                // A cancelled or closed dialog leaves the room and the picture flag unchanged.
                if (dlg.ShowDialog() != true)
                {
                    return;
                }
                IsUpdateHeadImage = true;
                // RoomHeadImage holds the chosen file's path until saving reads the file. Raising
                // CurrentRoom refreshes bindings to the room.
                CurrentRoom.RoomHeadImage = dlg.ImageFile;
                OnPropertyChanged("CurrentRoom");
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error(ex.Message);
                MessageBox.Show(ex.Message);
            }
        }

        private void OnUpdateRoomInfo(object para)
        {
            try
            {
                if (NeedCreateRoom && IsUpdateHeadImage == false)
                {
                    ConfirmDialog.Ok("请设置直播间头像。");
                    return;
                }

                if (!CheckRoomSetting())
                {
                    return;
                }

                // The title is trimmed after the empty check and written back to CurrentRoom
                // before RoomBaseInfo copies it.
                CurrentRoom.Title = CurrentRoom.Title.Trim();
                var room = new RoomBaseInfo(CurrentRoom);
                if (IsUpdateHeadImage)
                {
                    var image = System.IO.File.ReadAllBytes(room.RoomHeadImage);
                    // The file named by the path is read whole and sent URL-encoded in place of
                    // the path.
                    room.RoomHeadImage = ImageHelper.GetUrlEncodeImage(image);
                }
                else
                {
                    // 头像不改变时为空
                    room.RoomHeadImage = string.Empty;
                }
                // Create and update use the same call; the first element of its result becomes
                // MyRoom.
                CurrentRoomInfo.GetInstance.MyRoom = Room.CreateRoomStepTwo(room)[0];
                // The picture is saved; a later save without a new one keeps it.
                IsUpdateHeadImage = false;
                OnPropertyChanged("ButtonName");

                if (NeedCreateRoom)
                {
                    // After a create, the form switches to the room the server returned.
                    CurrentRoom = CurrentRoomInfo.GetInstance.MyRoom;
                }
                // The message is chosen before create mode is cleared, so it tells a create apart
                // from an update.
                MessageBox.Show(NeedCreateRoom ? "恭喜您，直播间创建成功!" : "直播间设置成功。");

                if (NeedCreateRoom)
                {
                    NeedCreateRoom = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as reading the picture file or the server call, is shown in a
                // message box.
                MessageBox.Show(ex.Message);
            }
        }

        private bool CheckRoomSetting()
        {
            if (NeedCreateRoom && IsUpdateHeadImage == false)
            {
                MessageBox.Show("创建直播间时，必须上传直播间头像！");
                return false;
            }

            if (string.IsNullOrEmpty(CurrentRoom.Title))
            {
                MessageBox.Show("请设置直播间标题！");
                return false;
            }
            if (string.IsNullOrEmpty(CurrentRoom.Description))
            {
                MessageBox.Show("请设置直播间简介内容！");
                return false;
            }
            // Length counts UTF-16 characters: 100 passes and 101 is rejected.
            if (CurrentRoom.Description.Length > 100)
            {
                MessageBox.Show("直播间简介内容不能超过100字。");
                return false;
            }
            return true;
        }
    }
}
