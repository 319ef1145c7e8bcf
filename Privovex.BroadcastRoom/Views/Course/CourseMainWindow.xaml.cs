/*
 * Course window code-behind; its constructor only builds the markup-defined content through
 * InitializeComponent.
 */
namespace Privovex.BroadcastRoom.Views.Course
{
    /// <summary>
    /// 课程管理窗口，DataContext 为 CourseMainViewModel
    /// </summary>
    public partial class CourseMainWindow
    {
        public CourseMainWindow()
        {
            InitializeComponent();
        }
    }
}
