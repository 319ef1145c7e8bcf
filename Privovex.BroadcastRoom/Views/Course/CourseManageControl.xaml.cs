/*
 * Only loads the XAML; course editing is handled by the view model the caller assigns as
 * DataContext.
 */
namespace Privovex.BroadcastRoom.Views.Course
{
    /// <summary>
    /// 添加或修改课程，DataContext 为 CourseManageViewModel
    /// </summary>
    public partial class CourseManageControl
    {
        public CourseManageControl()
        {
            InitializeComponent();
        }
    }
}
