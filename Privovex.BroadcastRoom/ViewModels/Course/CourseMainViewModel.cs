/*
 * A window-level view model for the course dialog. It switches between the course list and course
 * detail views in response to CourseNavigateMessage. Init registers the two menu titles, and
 * CreateView builds the matching control, giving the list control the ongoing course received by
 * the constructor. A message targeting CloseWindow is not navigated; it raises RequestClosedWindow
 * with the message State, possibly null, as the chosen course. Every other message goes to the
 * base navigation.
 */
using System;
using System.Collections.ObjectModel;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.Views.Course;
using Privovex.Models.EventArg;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels.Course
{
    public class CourseMainViewModel : MainViewModelBase<CourseNavigateMessage>
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event EventHandler<GenericEventArgs<CourseViewModel>> RequestClosedWindow = (sender, e) => { };

        public CourseMainViewModel(CourseViewModel ongoingCourseViewModel)
        {
            this.Init();

            this.IsShowViewMenu = false;
            this.OngoingCourseViewModel = ongoingCourseViewModel;
        }

        private CourseViewModel OngoingCourseViewModel { get; set; }

        protected override void CreateView(string viewName)
        {
            switch (viewName)
            {
                // The case labels are literal strings that match the CourseViewType names; any
                // other name creates no view.
                case "课程列表":
                    base.SetupView(viewName, new CourseListControl(this.OngoingCourseViewModel));
                    break;
                case "课程详情":
                    base.SetupView(viewName, new CourseManageControl(), new CourseManageViewModel());
                    break;
                default:
                    return;
            }
        }

        protected override void OnNavigate(CourseNavigateMessage message)
        {
            if (message.TargetView == CourseViewType.CloseWindow.ToString())
            {
                // The State must be a CourseViewModel or null for this cast to succeed.
                this.RequestClosedWindow(this, new GenericEventArgs<CourseViewModel>((CourseViewModel)message.State));
                return;
            }

            base.OnNavigate(message);
        }

        private void Init()
        {
            base.MenuItems = new ObservableCollection<MainMenuItem>
            {
                new MainMenuItem{Title = CourseViewType.课程列表.ToString()}, 
                new MainMenuItem{Title = CourseViewType.课程详情.ToString()}, 
            };
        }
    }
}
