/*
 * Builds the course list view model from the XAML Paging control and the currently ongoing course
 * view model that the caller supplies.
 */
using Privovex.BroadcastRoom.ViewModels.Course;

namespace Privovex.BroadcastRoom.Views.Course
{
    /// <summary>
    /// 我的直播间的课程，按类型分页；双击或“开始直播”选中要直播的课程
    /// </summary>
    public partial class CourseListControl
    {
        public CourseListControl(CourseViewModel ongoingCourseViewModel)
        {
            InitializeComponent();
            DataContext = new CourseListViewModel(Paging, ongoingCourseViewModel);
        }
    }
}
