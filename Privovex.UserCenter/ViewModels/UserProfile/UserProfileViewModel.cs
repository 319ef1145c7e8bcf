/*
 * Edits the current user's profile: loads UserData in Activated, validates and saves nickname,
 * sex, email and introduction, and uploads a new avatar or background picked in HeadPicCutWindow.
 * Uploads run on thread-pool threads. The NeedShow properties mark an upload in progress and
 * switch the matching Enable flag off until it finishes. Avatar and profile changes are also
 * written to CurrentUser and saved locally through UpdateUserInfo; a background change only
 * updates CurrentUserData.
 */
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Interfaces;
using Privovex.Models.User;
using Privovex.Utilities.Common;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Privovex.DataHub.Broadcast;
using Privovex.Models.Broadcast;

namespace Privovex.UserCenter.ViewModels.UserProfile
{
    /// <summary>
    ///     用户配置文件实视图模型
    /// </summary>
    public class UserProfileViewModel : ViewModelBase, IView
    {
        /// <summary>
        ///     更换背景图片命令
        /// </summary>
        private ICommand changeBackgroundImageCommand;

        /// <summary>
        ///     更换头像命令
        /// </summary>
        private ICommand changeHeadImageCommand;

        /// <summary>
        ///     当前用户的数据
        /// </summary>
        private UserData currentUserData;

        /// <summary>
        ///     是否启用背景图片
        /// </summary>
        private bool isBackgroundImageEnable;

        /// <summary>
        ///     是否启用头像
        /// </summary>
        private bool isHeadImageEnable;

        /// <summary>
        ///     我的房间信息
        /// </summary>
        private RoomDetail myRoomInfo;

        /// <summary>
        ///     是否需要显示背景图片
        /// </summary>
        private bool needShowBackgroundImage;

        /// <summary>
        ///     是否需要显示头像
        /// </summary>
        private bool needShowHeadImage;

        /// <summary>
        ///     更新资料命令
        /// </summary>
        private ICommand updateProfileCommand;

        /// <summary>
        ///     构造函数
        /// </summary>
        public UserProfileViewModel()
        {
            // Both change actions start enabled. They are turned off only while an upload of that
            // kind is running.
            isHeadImageEnable = true;
            isBackgroundImageEnable = true;
        }

        /// <summary>
        ///     更新资料命令
        /// </summary>
        public ICommand UpdateProfileCommand => updateProfileCommand ?? (updateProfileCommand = new RelayCommand(OnUpdateProfile));

        /// <summary>
        ///     更换头像命令
        /// </summary>
        public ICommand ChangeHeadImageCommand => changeHeadImageCommand ?? (changeHeadImageCommand = new RelayCommand(OnChangeHeadImage));

        /// <summary>
        ///     更换背景图片命令
        /// </summary>
        public ICommand ChangeBackgroundImageCommand => changeBackgroundImageCommand ?? (changeBackgroundImageCommand = new RelayCommand(OnChangeBackgroundImage));

        /// <summary>
        ///     当前用户的数据
        /// </summary>
        public UserData CurrentUserData
        {
            get { return currentUserData; }
            set
            {
                currentUserData = value;
                OnPropertyChanged("CurrentUserData");
            }
        }

        /// <summary>
        ///     我的房间信息
        /// </summary>
        public RoomDetail MyRoomInfo
        {
            get { return myRoomInfo; }
            set
            {
                myRoomInfo = value;
                OnPropertyChanged("MyRoomInfo");
            }
        }

        /// <summary>
        ///     是否需要显示头像
        /// </summary>
        public bool NeedShowHeadImage
        {
            get { return needShowHeadImage; }
            set
            {
                needShowHeadImage = value;
                // The enable flag always mirrors this one inverted. Setting true while an upload
                // starts disables the avatar action; setting false re-enables it.
                IsHeadImageEnable = !value;
                OnPropertyChanged("NeedShowHeadImage");
            }
        }

        /// <summary>
        ///     是否需要显示背景图片
        /// </summary>
        public bool NeedShowBackgroundImage
        {
            get { return needShowBackgroundImage; }
            set
            {
                needShowBackgroundImage = value;
                // Works the same way as NeedShowHeadImage, but for the background action.
                IsBackgroundImageEnable = !value;
                OnPropertyChanged("NeedShowBackgroundImage");
            }
        }

        /// <summary>
        ///     是否启用头像
        /// </summary>
        public bool IsHeadImageEnable
        {
            get { return isHeadImageEnable; }
            set
            {
                isHeadImageEnable = value;
                OnPropertyChanged("IsHeadImageEnable");
            }
        }

        /// <summary>
        ///     是否启用背景图片
        /// </summary>
        public bool IsBackgroundImageEnable
        {
            get { return isBackgroundImageEnable; }
            set
            {
                isBackgroundImageEnable = value;
                OnPropertyChanged("IsBackgroundImageEnable");
            }
        }

        /// <summary>
        ///     头像文件
        /// </summary>
        private string HeadImageFile { get; set; }

        /// <summary>
        ///     方形头像图片字节
        /// </summary>
        private byte[] SquareHeadImageArray { get; set; }

        /// <summary>
        ///     长方形头像图片字节
        /// </summary>
        private byte[] RectangleHeadImageArray { get; set; }

        /// <summary>
        ///     背景图片文件
        /// </summary>
        private string BackgroundImageFile { get; set; }

        /// <summary>
        ///     激活
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            // 获取当前用户的数据
            Action act = () =>
            {
                // CurrentUserData stays null if this fails. OnUpdateProfile then refuses to send
                // anything.
                try
                {
                    CurrentUserData = UserInfoManager.GetUserData(new Models.Other.UserIdInfo { UserId = CurrentUser.GetInstance.UserId });
                }
                catch (Exception ex)
                {
                    MessageBox.Show("获取个人信息时，发生错误：" + ex.Message);
                }
            };
            ThreadableItemViewModel unifiedTask = new ThreadableItemViewModel { TaskAction = act };
            unifiedTask.Run();
        }

        /// <summary>
        ///     更改头像
        /// </summary>
        /// <param name="obj"></param>
        private void OnChangeHeadImage(object obj)
        {
            try
            {
                HeadPicCutWindow headWindow = new HeadPicCutWindow(false);

                // ShowDialog returns a nullable bool, so both a cancel (false) and a null result
                // end here without uploading.
                if (headWindow.ShowDialog() != true)
                {
                    return;
                }

                // The bytes are kept in properties because UploadHeadImage reads them later on a
                // thread-pool thread.
                SquareHeadImageArray = headWindow.ResultSquareImage;
                RectangleHeadImageArray = headWindow.ResultRectangleImage;

                ThreadPool.QueueUserWorkItem(UploadHeadImage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        ///     加载头像
        /// </summary>
        /// <param name="args"></param>
        private void UploadHeadImage(object args)
        {
            try
            {
                // Set before the request so the avatar action is disabled during the upload.
                NeedShowHeadImage = true;
                var result = UserInfoManager.UpdateUserHeadImage(new RequestUserHeadInfo
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    Image = ImageHelper.GetUrlEncodeImage(SquareHeadImageArray)
                });
                // The object is changed in place, not through the setter. The explicit property
                // change makes bindings re-read CurrentUserData.
                CurrentUserData.HeadImage = result.HeadImage;
                OnPropertyChanged("CurrentUserData");
                // 更新内存里的用户头像信息
                CurrentUser.GetInstance.User.HeadImage = result.HeadImage;
                // 保存并更新本地的头像数据
                CurrentUser.GetInstance.UpdateUserInfo();
            }
            catch (Exception ex)
            {
                string msg = "修改头像时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(msg);
                MessageBox.Show(msg);
            }
            // This runs after both success and failure, because the catch does not return. The
            // avatar action is therefore always re-enabled.
            NeedShowHeadImage = false;
        }

        /// <summary>
        ///     更改背景图片
        /// </summary>
        /// <param name="obj"></param>
        private void OnChangeBackgroundImage(object obj)
        {
            try
            {
                HeadPicCutWindow headWindow = new HeadPicCutWindow(true);

                // The true argument opens the cutter in background mode. Only its square result is
                // uploaded.
                if (headWindow.ShowDialog() != true)
                {
                    return;
                }

                // The background bytes go to the upload as its state, so a queued avatar upload
                // keeps its own image.
                ThreadPool.QueueUserWorkItem(UploadBackgroundImage, headWindow.ResultSquareImage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        ///     加载背景
        /// </summary>
        /// <param name="state"></param>
        private void UploadBackgroundImage(object state)
        {
            try
            {
                NeedShowBackgroundImage = true;
                var result = UserInfoManager.UpdateUserBackgroundImage(new RequestUserHeadInfo
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    Image = ImageHelper.GetUrlEncodeImage((byte[])state)
                });
                // Unlike the avatar, the new background is not copied into CurrentUser or saved
                // locally.
                CurrentUserData.BgHeadImage = result.BackgroundHeadImage;
                OnPropertyChanged("CurrentUserData");
            }
            catch (Exception ex)
            {
                string msg = "修改背景图片时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(msg);
                MessageBox.Show(msg);
            }
            // As with the avatar, this always runs, so a failed upload also re-enables the action.
            NeedShowBackgroundImage = false;
        }

        /// <summary>
        ///     更新资料
        /// </summary>
        /// <param name="para"></param>
        private void OnUpdateProfile(object para)
        {
            // Nothing is sent before Activated has loaded the data, which validation reads
            // outside the try.
            if (CurrentUserData == null || !ValidateData())
            {
                return;
            }
            try
            {
                // Nickname and Introduction passed ValidateData as non-empty, so Trim has a value
                // here. Email may be null or empty, hence the null-conditional. Sex is sent as its
                // integer value.
                var request = new RequestUserBaseInfo()
                {
                    UserId = CurrentUserData.UserId,
                    Nickname = CurrentUserData.Nickname.Trim(),
                    Sex = (int)CurrentUserData.Sex,
                    Email = CurrentUserData.Email?.Trim(),
                    Introduction = CurrentUserData.Introduction.Trim()
                };
                UserInfoManager.UpdateUserBaseInfo(request);
                // Only the nickname is copied into the in-memory user. The other fields live in
                // CurrentUserData alone.
                CurrentUser.GetInstance.User.Nickname = request.Nickname;
                // 保存并更新本地的数据
                CurrentUser.GetInstance.UpdateUserInfo();
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error(ex.Message);
                MessageBox.Show(ex.Message);
                // Returning here means the success message appears only when the update and the
                // local save both finished without throwing.
                return;
            }
            MessageBox.Show("资料更新成功");
        }

        /// <summary>
        /// Checks in order: nickname, then introduction, then email, stopping at the first failure
        /// with a message box. An empty or null email is allowed and skips the format check. For
        /// example, Nickname "a", Introduction "b" and Email "" passes, while Email "x" fails
        /// IsValidEmail.
        /// </summary>
        private bool ValidateData()
        {
            if (string.IsNullOrEmpty(CurrentUserData.Nickname))
            {
                MessageBox.Show("昵称不能为空。");
                return false;
            }
            if (string.IsNullOrEmpty(CurrentUserData.Introduction))
            {
                MessageBox.Show("个人简介不能为空。");
                return false;
            }
            ValidateEmailUtility validator = new ValidateEmailUtility();
            if (string.IsNullOrEmpty(CurrentUserData.Email))
            {
                return true;
            }
            if (!validator.IsValidEmail(CurrentUserData.Email))
            {
                MessageBox.Show("请输入有效的邮箱地址！");
                return false;
            }
            return true;
        }
    }
}
