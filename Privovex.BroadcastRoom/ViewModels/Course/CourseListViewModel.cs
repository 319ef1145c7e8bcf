/*
 * A view model for the paged course list of the user's own room, shown four rows at a time in a
 * GridPaging control. The constructor sets the control's ExecuteQueryFunc to ExecuteQuery, so page
 * changes made in the control and category changes made here both end in the same query.
 * ExecuteQuery puts a new function on the single shared ThreadableItemViewModel and runs it. That
 * function fetches one page through CourseManager, refills Items, and posts the total and page
 * index back to the control through its Dispatcher. Commands reach the hosting window only by
 * sending CourseNavigateMessage through the MVVM Light Messenger. A subscription to
 * OngoingCourseNavigateMessage keeps OngoingCourseViewModel current and is removed in OnDispose.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privovex.BroadcastRoom.Common;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Broadcast;
using Privovex.DataHub;
using Privovex.DataHub.Broadcast;
using Privovex.Log4net;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Privovex.BroadcastRoom.ViewModels.Course
{
    public class CourseListViewModel : ViewModelBase, IView
    {
        /// <summary>
        /// Rows per page; given to the GridPaging control and passed to every query.
        /// </summary>
        private const int PageSize = 4;

        /// <summary>
        /// A single task object reused for every query; each ExecuteQuery call replaces its
        /// TaskFunc before calling Run.
        /// </summary>
        private readonly ThreadableItemViewModel<List<CourseViewModel>> taskCourse;
        private ICommand addCourseCommand;
        private ICommand cancelCommand;
        private CourseCategory category;
        private int index;
        private ObservableCollectionEx<CourseViewModel> items;
        /// <summary>
        /// While true, the Category setter only stores the value, without resetting the page or
        /// querying.
        /// </summary>
        private bool notRaiseEvent;
        private ICommand okCommand;
        private CourseViewModel ongoingCourseViewModel;
        private ICommand selectCourseCommand;
        private CourseViewModel selectedCourseViewModel;
        private int totalCount;
        private ICommand updateCourseCommand;

        public CourseListViewModel(GridPaging gridPagingBar, CourseViewModel courseViewModel)
        {
            CurrentGridPagingControl = gridPagingBar;
            // Sets page 1, the page size and the query callback on the control, so gridPagingBar
            // must not be null.
            this.InitPaging();

            this.taskCourse = new ThreadableItemViewModel<List<CourseViewModel>>();

            // A course passed in counts as ongoing only when its IsNotOnGoing is false; a course
            // that is not ongoing is otherwise ignored.
            NoSelectedCourse = courseViewModel == null;
            if (courseViewModel != null && !courseViewModel.IsNotOnGoing)
            {
                OngoingCourseViewModel = courseViewModel;
            }

            // With notRaiseEvent set, assigning the category only records it, so the constructor
            // runs no query.
            this.notRaiseEvent = true;
            this.Category = CourseCategory.默认;
            this.notRaiseEvent = false;

            // The registration is tied to this instance and is removed in OnDispose.
            Messenger.Default.Register<OngoingCourseNavigateMessage>(this, this.OngoingCourseChanged);
            
        }

        // 用于可编辑列表绑定的数据
        public ObservableCollectionEx<CourseViewModel> Items
        {
            get
            {
                return this.items ?? (this.items = new ObservableCollectionEx<CourseViewModel>());
            }
        }

        // 获得课程列表数据的后台线程
        public ThreadableItemViewModel<List<CourseViewModel>> ThreadVm
        {
            get
            {
                return this.taskCourse;
            }
        }

        // 相应处理区域的可见性
        public bool ShowManageArea
        {
            get
            {
                return true;
            }
        }

        // 没有选中状态
        public bool NoSelectedCourse { get; set; }

        #region 绑定属性

        // 课程类型
        public CourseCategory Category
        {
            get
            {
                return this.category;
            }
            set
            {
                // Assigning the same category again does nothing: no page reset, no query, no
                // notification.
                if (this.category != value)
                {
                    this.category = value;
                    if (!this.notRaiseEvent)
                    {
                        // A new category always starts again from page 1 before querying.
                        this.CurrentPageIndex = 1;
                        this.UpdateCurrentListData();
                    }

                    this.OnPropertyChanged("Category");
                }
            }
        }

        // 正进行中的课程
        public CourseViewModel OngoingCourseViewModel
        {
            get
            {
                return this.ongoingCourseViewModel;
            }
            set
            {
                this.ongoingCourseViewModel = value;
                this.OnPropertyChanged("OngoingCourseViewModel");
            }
        }

        // 选中的课程
        public CourseViewModel SelectedCourseViewModel
        {
            get
            {
                return this.selectedCourseViewModel;
            }
            set
            {
                this.selectedCourseViewModel = value;
                this.OnPropertyChanged("SelectedCourseViewModel");
            }
        }

        #endregion

        public ICommand AddCourseCommand
        {
            get
            {
                return this.addCourseCommand ?? (this.addCourseCommand = new RelayCommand(this.OnAddCourse));
            }
        }

        public ICommand UpdateCourseCommand
        {
            get
            {
                return this.updateCourseCommand ?? (this.updateCourseCommand = new RelayCommand(this.OnUpdateCourse));
            }
        }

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
                // OK is enabled only while a course is selected.
                return this.okCommand ?? (this.okCommand = new RelayCommand(this.OnOk, p => this.SelectedCourseViewModel != null));
            }
        }

        public ICommand SelectCourseCommand
        {
            get
            {
                return this.selectCourseCommand ?? (this.selectCourseCommand = new RelayCommand(this.OnSelectCourse));
            }
        }

        public bool ShowAddCourseArea
        {
            get
            {
                // There is no setter here; ExecuteQuery raises the change notification after
                // refilling Items.
                return this.Items.Count > 0;
            }
        }


        public void Activated(object state)
        {
            var isFirstActivated = false;

            // A state of true, or any state that is not a bool (null included), counts as a first
            // activation and loads page 1. A state of false reloads the remembered page, so
            // Activated(false) while on page 3 queries page 3 again.
            if (state is bool)
            {
                if ((bool)state)
                {
                    isFirstActivated = true;
                }
            }
            else
            {
                isFirstActivated = true;
            }

            // The category is reset silently so that the single query below covers it, instead of
            // the setter querying a second time.
            this.notRaiseEvent = true;
            this.Category = CourseCategory.默认;
            this.notRaiseEvent = false;

            this.UpdateCurrentListData(isFirstActivated);
        }

        // 添加课程
        private void OnAddCourse(object para)
        {
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.课程详情.ToString(), State = null });
        }

        private void OnUpdateCourse(object para)
        {
            // Same target as OnAddCourse; only the State differs, carrying the command parameter
            // instead of null.
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.课程详情.ToString(), State = para });
        }

        // 关闭窗体
        private void OnCancel(object para)
        {
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.CloseWindow.ToString(), State = null });
        }

        // 双击选择一个课程
        private void OnSelectCourse(object para)
        {
            // 如果有课程正在进行中，则不让选择课程
            if (this.OngoingCourseViewModel != null)
            {
                return;
            }

            // Only a mouse event forwarded as EventToCommandArgs<MouseButtonEventArgs> is handled;
            // any other parameter is ignored.
            var eventCmdPara = para as EventToCommandArgs<MouseButtonEventArgs>;
            if (eventCmdPara == null)
            {
                return;
            }

            var lb = eventCmdPara.Sender as ListBox;
            // If no item is selected, or the item is not a CourseViewModel, cvm is null and the
            // message is sent with a null state.
            var cvm = lb.SelectedItem as CourseViewModel;

            // CourseMainViewModel turns a CloseWindow message into RequestClosedWindow, with this
            // course as its argument.
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.CloseWindow.ToString(), State = cvm });
        }

        // 确定选择进行中的课程信息
        private void OnOk(object para)
        {
            Messenger.Default.Send(new CourseNavigateMessage { TargetView = CourseViewType.CloseWindow.ToString(), State = this.SelectedCourseViewModel });
        }

        private void OngoingCourseChanged(OngoingCourseNavigateMessage message)
        {
            // The State must be a CourseViewModel or null for this cast to succeed.
            this.OngoingCourseViewModel = (CourseViewModel)message.State;
        }

        protected override void OnDispose()
        {
            // Removes the constructor's Messenger registration before the base cleanup runs.
            Messenger.Default.Unregister<OngoingCourseNavigateMessage>(this, this.OngoingCourseChanged);

            base.OnDispose();
        }

        #region GridPaging处理

        /// <summary>
        /// 当前GridPaging控件
        /// </summary>
        private GridPaging CurrentGridPagingControl
        {
            get;
            set;
        }

        /// <summary>
        /// 当前页索引
        /// </summary>
        private int CurrentPageIndex
        {
            get;
            set;
        }

        public int TotalCount
        {
            get
            {
                return this.totalCount;
            }
            set
            {
                this.totalCount = value;
                this.OnPropertyChanged("TotalCount");
            }
        }

        public int PageIndex
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
                this.OnPropertyChanged("PageIndex");
            }
        }

        private void InitPaging()
        {
            this.CurrentPageIndex = 1;
            this.CurrentGridPagingControl.PageSize = PageSize;

            // The control calls ExecuteQuery itself when the user changes page.
            this.CurrentGridPagingControl.ExecuteQueryFunc = this.ExecuteQuery;
        }

        /// <summary>
        /// 更新课程数据
        /// </summary>
        /// <param name="isFirst"></param>
        private void UpdateCurrentListData(bool isFirst = false)
        {
            // A first load ignores the remembered page and always asks for page 1.
            var pageIndex = isFirst ? 1 : this.CurrentPageIndex;
            this.ExecuteQuery(pageIndex, PageSize);
        }

        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            // The function captures pageIndex and pageSize; taskCourse.Run below executes it.
            this.taskCourse.TaskFunc = () =>
            {
                try
                {
                    // Without an own room, the function returns null and leaves Items and the page
                    // state untouched.
                    if (CurrentRoomInfo.GetInstance.MyRoom == null)
                    {
                        return null;
                    }

                    var request = new RequestCurseList();
                    request.PageIndex = pageIndex;
                    request.PageSize = pageSize;
                    request.RoomId = CurrentRoomInfo.GetInstance.MyRoom.Id;
                    // The category is sent as its integer enum value.
                    request.Query = new QueryCurseCondition { Category = (int)this.Category };

                    var total = 0;
                    var courses = CourseManager.GetCourseList(request, out total);
                    // Posted with BeginInvoke to the control's Dispatcher, so the total and page
                    // index are applied later on that control's thread.
                    this.CurrentGridPagingControl.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.CurrentGridPagingControl.TotalCount = total;
                        this.CurrentGridPagingControl.PageIndex = pageIndex;
                    }));
                    // Remembered so that a later UpdateCurrentListData without isFirst repeats
                    // this page.
                    this.CurrentPageIndex = pageIndex;

                    // Items is replaced as a whole on every query; for example, page 2 with a
                    // total of 10 holds courses 5 to 8.
                    this.Items.Clear();
                    var courseViewModels = courses.Select(courseDetail => new CourseViewModel(courseDetail)).ToList();
                    this.Items.AddRange(courseViewModels);

                    // ShowAddCourseArea is computed from Items.Count and has no setter, so its
                    // change is raised here.
                    this.OnPropertyChanged("ShowAddCourseArea");

                    return new ThreadableItem<List<CourseViewModel>>(courseViewModels);
                }
                catch (Exception excp)
                {
                    var strError = "获取课程列表时，发生错误：" + excp.Message;
                    Log4NetLogger.GetInstance.Logger.Error(strError);
                    // On failure, the result carries null plus the message; Items may already be
                    // cleared if the exception came after Clear.
                    return new ThreadableItem<List<CourseViewModel>>(null, excp.Message);
                }
            };

            this.taskCourse.Run();

            // Always returns true, because the query has only been started at this point.
            return true;
        }

        #endregion
    }
}
