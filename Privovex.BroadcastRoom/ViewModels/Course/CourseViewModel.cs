/*
 * Wraps a course record for data binding. Most properties read and write straight through to
 * CurrentCourseInfo and raise PropertyChanged under their own name. A CourseInfo passed in is kept
 * as the same object, so edits here change it. A CourseDetail instead has its fields copied into a
 * new CourseInfo. UserId and IsNotOnGoing are separate auto-properties: UserId is not linked to
 * CurrentCourseInfo.UserId, and neither raises notification.
 */
using Privovex.Models.Broadcast;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels.Course
{
    public class CourseViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Edits made through this view model land in the caller's object. No null check is made,
        /// so with null every wrapping getter fails on first use.
        /// </summary>
        public CourseViewModel(Models.Broadcast.CourseInfo info)
        {
            CurrentCourseInfo = info;
        }
        public CourseViewModel(CourseDetail detail)
        {
            // Ten fields are copied here. Edits made afterwards change only this new object, never
            // the source detail.
            CurrentCourseInfo = new Models.Broadcast.CourseInfo()
                                                                 {
                                                                     Id = detail.Id,
                                                                     Category = detail.Category,
                                                                     Title = detail.Title,
                                                                     UserId = detail.UserId,
                                                                     RoomId = detail.RoomId,
                                                                     Price = detail.Price,
                                                                     StartTime = detail.StartTime,
                                                                     EndTime = detail.EndTime,
                                                                     Periods = detail.Periods,
                                                                     Introduce = detail.Introduce
                                                                 };
        }
        /// <summary>
        /// Replacing the whole record raises no PropertyChanged, so bound views keep showing the
        /// old values until some wrapping property is set.
        /// </summary>
        public Models.Broadcast.CourseInfo CurrentCourseInfo { get; set; }

        /// <summary>
        /// 表示当前课程数据是否在过去发生的。
        /// 当是在当前的时间，或在将来发生时，是表示 正在进行 或 未进行
        /// 当是在过去发生了的课程，则表示为以发生。
        /// </summary>
        public bool IsNotOnGoing { get; set; }

        /// <summary>
        /// 课程ID。
        /// </summary>
        public int Id
        {
            // Read-only: the id can only change by replacing CurrentCourseInfo.
            get { return CurrentCourseInfo.Id; }
        }
        /// <summary>
        /// 直播间课题。
        /// </summary>
        public string Title
        {
            get { return CurrentCourseInfo.Title; }
            set
            {
                // Title, Price, Periods, Category and Introduce notify on every set, even when the
                // value is unchanged; no validation is applied.
                CurrentCourseInfo.Title = value;
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// 课程的价格。
        /// </summary>
        public float Price
        {
            get { return CurrentCourseInfo.Price; }
            set
            {
                CurrentCourseInfo.Price = value;
                OnPropertyChanged("Price");
            }
        }
        /// <summary>
        /// 课程时间。
        /// </summary>
        public long StartTime
        {
            get { return CurrentCourseInfo.StartTime; }
            set
            {
                // An unchanged value returns early, so bindings are not notified. For example,
                // setting StartTime to the value it already holds raises nothing.
                if (CurrentCourseInfo.StartTime == value)
                {
                    return;
                }
                CurrentCourseInfo.StartTime = value;
                OnPropertyChanged("StartTime");
            }
        }
        /// <summary>
        /// 课程的结束时间。
        /// </summary>
        public long EndTime
        {
            get { return CurrentCourseInfo.EndTime; }
            set
            {
                // Same early return as StartTime; no ordering check is made between the start and
                // end values.
                if (CurrentCourseInfo.EndTime == value)
                {
                    return;
                }
                CurrentCourseInfo.EndTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// 课程节数。
        /// </summary>
        public int Periods
        {
            get { return CurrentCourseInfo.Periods; }
            set
            {
                CurrentCourseInfo.Periods = value;
                OnPropertyChanged("Periods");
            }
        }
        /// <summary>
        /// 课程类别。
        /// </summary>
        public CourseCategory Category
        {
            get { return CurrentCourseInfo.Category; }
            set
            {
                CurrentCourseInfo.Category = value;
                OnPropertyChanged("Category");
            }
        }
        /// <summary>
        /// 课程介绍
        /// </summary>
        public string Introduce
        {
            get { return CurrentCourseInfo.Introduce; }
            set
            {
                CurrentCourseInfo.Introduce = value;
                OnPropertyChanged("Introduce");
            }
        }

        /// <summary>
        /// 直播间的发起者。
        /// </summary>
        public int UserId { get; set; } 
        #endregion
    }
}
