/*
 * A form view model for adding or editing one course. Activated chooses the mode from its state
 * and loads CurrentCourseViewModel. InitDateTime then splits the Unix start and end times into the
 * date, hour and minute fields the view binds to. OnOk reverses that split with UpdateDateTime,
 * checks the fields in ValidateData, saves through CourseManager.UpdateCourse and sends a back
 * navigation. OnCancel sends the same back navigation without saving. Validation and save errors
 * are shown in a message box, and the form stays open.
 */
using Privovex.BroadcastRoom.Common;
using Privovex.DataApi.Broadcast;
using Privovex.DataHub;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Broadcast;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Privovex.BroadcastRoom.ViewModels.Course
{
    public class CourseManageViewModel : ViewModelBase, IView
    {
        private ICommand cancelCommand;
        private DateTime endDate;
        private int endHour;
        private int endMinute;
        private ICommand okCommand;
        private DateTime startDate;
        private int startHour;
        private int startMinute;

        /// <summary>
        /// Null until Activated assigns either a copy of the passed course or a new course.
        /// </summary>
        public CourseViewModel CurrentCourseViewModel { get; set; }

        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand ?? (this.cancelCommand = new RelayCommand(this.OnCancel));
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return this.okCommand ?? (this.okCommand = new RelayCommand(this.OnOk));
            }
        }

        /// <summary>
        /// True when Activated received no CourseViewModel; because this is an auto-property,
        /// Activated raises its change notification explicitly.
        /// </summary>
        public bool IsNewMode { get; set; }

        public List<string> DurationList
        {
            get
            {
                // A new list is built on every read: thirteen entries, a leading entry followed by
                // one for each of 1 to 12 months.
                return new List<string>
                {
                    "选择",
                    "1个月",
                    "2个月",
                    "3个月",
                    "4个月",
                    "5个月",
                    "6个月",
                    "7个月",
                    "8个月",
                    "9个月",
                    "10个月",
                    "11个月",
                    "12个月",
                };
            }
        }

        public IEnumerable<int> HourList
        {
            get
            {
                // Hours 0 to 23, the range accepted by the TimeSpan built in UpdateDateTime.
                return Enumerable.Range(0, 24);
            }
        }

        public IEnumerable<int> MinuteList
        {
            get
            {
                // Minutes 0 to 59.
                return Enumerable.Range(0, 60);
            }
        }

        public DateTime StartDate
        {
            get
            {
                return this.startDate;
            }
            set
            {
                // Like the other date and time setters, this one notifies only when the value
                // changes.
                if (this.startDate != value)
                {
                    this.startDate = value;
                    this.OnPropertyChanged("StartDate");
                }
            }
        }

        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                if (this.endDate != value)
                {
                    this.endDate = value;
                    this.OnPropertyChanged("EndDate");
                }
            }
        }

        public int StartHour
        {
            get
            {
                return this.startHour;
            }
            set
            {
                if (this.startHour != value)
                {
                    this.startHour = value;
                    this.OnPropertyChanged("StartHour");
                }
            }
        }

        public int StartMinute
        {
            get
            {
                return this.startMinute;
            }
            set
            {
                if (this.startMinute != value)
                {
                    this.startMinute = value;
                    this.OnPropertyChanged("StartMinute");
                }
            }
        }

        public int EndHour
        {
            get
            {
                return this.endHour;
            }
            set
            {
                if (this.endHour != value)
                {
                    this.endHour = value;
                    this.OnPropertyChanged("EndHour");
                }
            }
        }

        public int EndMinute
        {
            get
            {
                return this.endMinute;
            }
            set
            {
                if (this.endMinute != value)
                {
                    this.endMinute = value;
                    this.OnPropertyChanged("EndMinute");
                }
            }
        }

        public void Activated(object state)
        {
            var courseViewModel = state as CourseViewModel;
            this.IsNewMode = courseViewModel == null;
            // A passed course is edited on a copy, so Cancel or a failed OK leaves it unchanged. A
            // new course is free, belongs to the active room, and starts and ends at the current time.
            this.CurrentCourseViewModel = courseViewModel != null ? new CourseViewModel(courseViewModel.CurrentCourseInfo.DeepCopy()) :
                new CourseViewModel(new CourseInfo
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    RoomId = DataHub.Broadcast.CurrentRoomInfo.GetInstance.ActiveRoom.Id,
                    Category = CourseCategory.免费,
                    StartTime = Time.DateTimeToUnixLong(DateTime.Now),
                    EndTime = Time.DateTimeToUnixLong(DateTime.Now)
                });

            this.InitDateTime();

            this.OnPropertyChanged("CurrentCourseViewModel");
            this.OnPropertyChanged("IsNewMode");
        }

        private void InitDateTime()
        {
            this.StartDate = Time.UnixLongToDateTime(this.CurrentCourseViewModel.StartTime);
            this.EndDate = Time.UnixLongToDateTime(this.CurrentCourseViewModel.EndTime);

            // Example: a start of 14:35:20 gives StartHour 14 and StartMinute 35; the seconds are
            // dropped and return as 0 on save.
            this.StartHour = this.StartDate.Hour;
            this.StartMinute = this.StartDate.Minute;

            this.EndHour = this.EndDate.Hour;
            this.EndMinute = this.EndDate.Minute;
        }

        private void UpdateDateTime()
        {
            // Takes the date part of the picker plus the chosen hour and minute: any time on day D
            // with hour 9 and minute 30 becomes D 09:30:00.
            this.CurrentCourseViewModel.StartTime = Time.DateTimeToUnixLong(this.StartDate.Date + new TimeSpan(this.StartHour, this.StartMinute, 0));
            this.CurrentCourseViewModel.EndTime = Time.DateTimeToUnixLong(this.EndDate.Date + new TimeSpan(this.EndHour, this.EndMinute, 0));
        }

        // 取消课程设定
        private void OnCancel(object obj)
        {
            // A back navigation with no state; nothing is saved, and the copy made in Activated is
            // dropped.
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.None.ToString(), State = null, IsBack = true });
        }

        /// <summary>
        /// 数据有效性判断
        /// </summary>
        /// <param name="error">验证信息</param>
        private bool ValidateData(out string error)
        {
            // Checks run in order and the first failure wins, so only one message is shown at a
            // time.
            error = string.Empty;
            if (string.IsNullOrEmpty(this.CurrentCourseViewModel.Title) || string.IsNullOrEmpty(this.CurrentCourseViewModel.Title.Trim()))
            {
                error = "课程名称的内容不能为空！";
                return false;
            }
            // The length counts the untrimmed title, so 21 characters fails even if some of them
            // are trailing spaces.
            if (this.CurrentCourseViewModel.Title.Length > 20)
            {
                error = "课程名称的长度不能超过20个文字！";
                return false;
            }

            // Category 默认 counts as no choice made.
            if (this.CurrentCourseViewModel.Category == CourseCategory.默认)
            {
                error = "请选择一个课程类型！";
                return false;
            }

            // Every category except 免费 needs a price above 0.
            if (this.CurrentCourseViewModel.Category != CourseCategory.免费 && this.CurrentCourseViewModel.Price <= 0)
            {
                error = "费用必须输入一个有效数字！";
                return false;
            }
            // Time order is checked only for 精品, and equal start and end times fail as well.
            if (this.CurrentCourseViewModel.Category == CourseCategory.精品 && this.CurrentCourseViewModel.StartTime >= this.CurrentCourseViewModel.EndTime)
            {
                error = "结束时间必须大于开始时间！";
                return false;
            }
            // A period count is required only for 会员.
            if (this.CurrentCourseViewModel.Category == CourseCategory.会员 && this.CurrentCourseViewModel.Periods <= 0)
            {
                error = "有效期必须输入一个整数！";
                return false;
            }

            if (string.IsNullOrEmpty(this.CurrentCourseViewModel.Introduce) || string.IsNullOrEmpty(this.CurrentCourseViewModel.Introduce.Trim()))
            {
                error = "请填写课程介绍！";
                return false;
            }
            return true;
        }

        // 确认课程设定
        private void OnOk(object obj)
        {
            // Must run before ValidateData, which compares StartTime and EndTime. The edited copy
            // is updated even when validation then fails.
            this.UpdateDateTime();
            string strError;
            if (!this.ValidateData(out strError))
            {
                MessageBox.Show(strError);
                return;
            }

            try
            {
                // The same call saves both new and edited courses, using the underlying
                // CourseInfo.
                CourseManager.UpdateCourse(this.CurrentCourseViewModel.CurrentCourseInfo);
                // Navigates back only after the save returns without an exception.
                Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.None.ToString(), State = null, IsBack = true });
            }
            catch (Exception excp)
            {
                // On failure, the error is logged and shown, and the form stays open with the
                // edited values.
                strError = "更新课程时，发生错误：" + excp.Message;
                Log4NetLogger.GetInstance.Logger.Error(strError);
                MessageBox.Show(strError);
            }
        }
    }
}
