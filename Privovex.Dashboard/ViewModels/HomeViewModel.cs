/*
 * Backs the dashboard home screen. It loads the user's profile, room, order summaries, account,
 * plan stocks and recent conversations, and pages the room's course list three items at a time.
 * Activated starts each load inside a ThreadableItemViewModel with its own try/catch, and the
 * loads fill the properties and observable collections the view binds to. After construction,
 * market pushes update plan stock prices in place, MessageManager notifications re-insert
 * conversations, and OngoingCourseNavigateMessage replaces the ongoing course; OnDispose removes
 * these three subscriptions. Course paging is shared with a GridPaging control that is handed
 * ExecuteQuery as its query function, and the room id comes from CurrentRoomInfo.MyRoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.AsyncTcp;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Broadcast;
using Privovex.DataApi.Dashboard;
using Privovex.DataApi.User;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.General;
using Privovex.DataHub.Stock;
using Privovex.DataHub.User;
using Privovex.Dashboard.ViewModels.WealthPlan;
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.Forecast.ViewModels;
using Privovex.Log4net;
using Privovex.Message.Others;
using Privovex.Message.ViewModels;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.Dashboard;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Models.Stock;
using Privovex.Models.User;
using Privovex.UserCenter.Others;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels
{
    public class HomeViewModel : ViewModelBase, IView
    {
        #region 私有变量

        // 每页课程列表项数
        private const int PageSize = 3;

        private RelayCommand broadcastCommand;
        private CourseCategory category;

        private RoomDetail currentRoom;
        // For pagination
        private int index;
        private UserAccountInfo myUserAccountInfo;
        private CourseViewModel ongoingCourseViewModel;
     
        private ICommand planDetailsCommand;
        private RelayCommand publishForecastCommand;
        private RelayCommand publishPlanCommand;
        private RelayCommand showConversationCommand;
        private int totalCount;
        private RelayCommand withdrawCommand;

        #endregion

        #region 构造函数

        /// <summary>
        /// The paging control is wired first, then the messenger registration, then the
        /// collections, and the singleton event subscriptions come last.
        /// </summary>
        public HomeViewModel(GridPaging gridPagingBar)
        {
            // InitPaging writes PageSize and ExecuteQueryFunc onto this control, so the field must
            // be assigned before that call.
            CurrentGridPagingControl = gridPagingBar;
            // InitPaging only wires the grid and sets the page to 1. It runs no query, so it is
            // fine that Courses is created a few lines later.
            InitPaging();

            Messenger.Default.Register<OngoingCourseNavigateMessage>
                (this, OngoingCourseChanged);

            PlanList = new ObservableCollectionEx<StockListOfPlans>();
            MyOrderSummaryList = new ObservableCollectionEx<OrderSummaryInfo>();
            // The collection is built with ConversationComparer, so how conversations are compared
            // or ordered depends on that comparer and not on insertion alone.
            Conversations = new ObservableCollectionEx<Message.ViewModels.ConversationViewModel>(new ConversationComparer());
            Courses = new ObservableCollectionEx<CourseViewModel>();

            // These handlers touch PlanList and Conversations, so they are attached only after
            // those collections exist. OnDispose detaches them; otherwise the singletons keep a
            // reference to this view model.
            MarketData.GetInstance.MarketDataChangedHandler += OnMarketDataChanged;
            MessageManager.GetInstance.NotifyMessageHandler += OnReceiveMessage;
        }
        #endregion

        #region 公有属性
        public ObservableCollectionEx<StockListOfPlans> PlanList { get; set; }

        public ObservableCollectionEx<OrderSummaryInfo> MyOrderSummaryList { get; set; }

        public ObservableCollectionEx<Message.ViewModels.ConversationViewModel> Conversations { get; set; }

        public ObservableCollectionEx<CourseViewModel> Courses { get; set; }

        public ICommand BroadcastCommand
        {
            // Each command is created lazily on first get and cached in its field, so bindings
            // always receive the same instance.
            get { return broadcastCommand ?? (broadcastCommand = new RelayCommand(OnBroadcast)); }
        }

        public ICommand SelectCourseCommand
        {
            get { return selectCourseCommand ?? (selectCourseCommand = new RelayCommand(OnSelectCourse)); }
        }

        public ICommand PublishPlanCommand
        {
            get { return publishPlanCommand ?? (publishPlanCommand = new RelayCommand(OnPublishPlan)); }
        }

        public ICommand PublishForecastCommand
        {
            get { return publishForecastCommand ?? (publishForecastCommand = new RelayCommand(OnPublishForecast)); }
        }

        public ICommand PlanDetailsCommand
        {
            get { return planDetailsCommand ?? (planDetailsCommand = new RelayCommand(OnPlanDetails)); }
        }

        public ICommand WithdrawCommand
        {
            get { return withdrawCommand ?? (withdrawCommand = new RelayCommand(OnWithdraw)); }
        }

        public ICommand ShowConversationCommand
        {
            get { return showConversationCommand ?? (showConversationCommand = new RelayCommand(OnOpenConversation)); }
        }

        public bool ShowManageArea
        {
            // The getter is a constant, so any area bound to this property stays hidden.
            get { return false; }
        }

        public RoomDetail CurrentRoom
        {
            get { return currentRoom; }
            set
            {
                currentRoom = value;
                OnPropertyChanged("CurrentRoom");
            }
        }

        private UserData currentUserData;
        public UserData CurrentUserData
        {
            get { return currentUserData; }
            set
            {
                currentUserData = value;
                OnPropertyChanged("CurrentUserData");
            }
        }

        public UserAccountInfo MyUserAccountInfo
        {
            get { return myUserAccountInfo; }
            set
            {
                myUserAccountInfo = value;
                OnPropertyChanged("MyUserAccountInfo");
            }
        }

        /// <summary>
        /// 当前选中的课程类别。
        /// </summary>
        public CourseCategory Category
        {
            get { return category; }
            set
            {
                // The page is reset before querying, because a new category may have fewer pages
                // than the old one. Example: on page 4 of 全部, switching to 免费 queries page 1 of
                // 免费.
                category = value;
                CurrentPageIndex = 1;

                // This starts the query from the setter itself, so every assignment reloads
                // Courses, even one that repeats the current category.
                UpdateCourseListData();

                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// 对应于左侧直播间，当前节目列表
        /// </summary>
        public CourseViewModel OngoingCourseViewModel
        {
            get { return ongoingCourseViewModel; }
            set
            {
                ongoingCourseViewModel = value;
                OnPropertyChanged("OngoingCourseViewModel");
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Starts five independent loads. Their completion order is not fixed, and a failure in one
        /// does not stop the others.
        /// </summary>
        public void Activated(object state)
        {
            Action loadUserData = () =>{
                try
                {
                    // Unlike the other loads, a failure here shows a message box instead of being
                    // logged.
                    CurrentUserData = UserInfoManager.GetUserData(new UserIdInfo() { UserId = CurrentUser.GetInstance.UserId });
                }
                catch (Exception ex)
                {
                    MessageBox.Show("获取个人信息时，发生错误：" + ex.Message);
                }
                
            };
            var userDataTask = new ThreadableItemViewModel { TaskAction = loadUserData };
            userDataTask.Run();

            Action loadRoom = () =>{
                try
                {
                    var roomdatalist = Room.GetMyRoom(new UserIdInfo { UserId = CurrentUser.GetInstance.UserId });
                    // When there is no room, CurrentRoom becomes an empty RoomDetail, so bindings
                    // never see null. CurrentRoomInfo.MyRoom is left as it was.
                    if (roomdatalist == null || roomdatalist.Count == 0)
                    {
                        CurrentRoom = new RoomDetail();
                    }
                    else
                    {
                        CurrentRoom = roomdatalist[0];
                        // Only a real room is published to the shared CurrentRoomInfo, which
                        // ExecuteQuery and OnSelectCourse later read.
                        CurrentRoomInfo.GetInstance.MyRoom = CurrentRoom;
                    }

                    // This reads the field just assigned above. The ongoing course is taken from
                    // the room, and a room without CourseInfo clears it to null, which in turn
                    // enables OnSelectCourse.
                    OngoingCourseViewModel = currentRoom.CourseInfo == null ? null :
                        new CourseViewModel(currentRoom.CourseInfo);
                }
                catch (Exception ex)
                {
                    var msg = "获取直播间信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                }
            };
            var roomTask = new ThreadableItemViewModel { TaskAction = loadRoom };
            roomTask.Run();

            // Setting the category runs the first course query right away. That query reads
            // CurrentRoomInfo.MyRoom, which the login has loaded (ClientStartup.LoadUserData). For a
            // user without a room it is null, which gives an empty list with total 0.
            Category = CourseCategory.全部;
            
            Action loadOrderSummaries = () =>{
                try
                {
                    var responseOrderInfo = WealthPlanManager.GetOrderSummaryInfo(new UserIdInfo { UserId = CurrentUser.GetInstance.UserId });

                    // The list is padded so that it always contains a NewOrder entry and a
                    // BusinessOrder entry. Example: a reply holding only BusinessOrder gets an
                    // empty NewOrder entry appended at the end, giving two items.
                    var newOrderSummaryInfo = responseOrderInfo.FirstOrDefault(o => o.OrderSummaryType == OrderSummaryType.NewOrder);
                    if (newOrderSummaryInfo == null)
                    {
                        responseOrderInfo.Add(new OrderSummaryInfo { OrderSummaryType = OrderSummaryType.NewOrder });
                    }
                    newOrderSummaryInfo = responseOrderInfo.FirstOrDefault(o => o.OrderSummaryType == OrderSummaryType.BusinessOrder);
                    if (newOrderSummaryInfo == null)
                    {
                        responseOrderInfo.Add(new OrderSummaryInfo { OrderSummaryType = OrderSummaryType.BusinessOrder });
                    }
                    // The list is cleared before adding, so running Activated again replaces the
                    // summaries instead of appending to them.
                    MyOrderSummaryList.Clear();
                    MyOrderSummaryList.AddRange(responseOrderInfo);
                }
                catch (Exception ex)
                {
                    var msg = "获取新订单信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                }
            };
            var orderTask = new ThreadableItemViewModel { TaskAction = loadOrderSummaries };
            orderTask.Run();

            Action loadUserAccount = () => {
                try
                {
                    MyUserAccountInfo = UserInfoManager.GetUserAccountInfo(new UserIdInfo { UserId = CurrentUser.GetInstance.UserId });
                }
                catch (Exception ex)
                {
                    var msg = "获取个人账户信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                }
            };
            var userAccountTask = new ThreadableItemViewModel { TaskAction = loadUserAccount };
            userAccountTask.Run();

            // 我的计划的股票，价格随行情推送更新
            new ThreadableItemViewModel { TaskAction = () => {
                try
                {
                    int total;
                    var plans = WealthPlanManager.GetStockListOfPlans(new QueryUserCondition { UserId = CurrentUser.GetInstance.UserId }, out total);
                    PlanList.Clear();
                    PlanList.AddRange(plans.Select(plan => new StockListOfPlans(plan)));
                    // 向行情服务器订阅这些股票，价格随推送更新
                    var codes = PlanList.SelectMany(plan => plan.Stocks).Select(stock => stock.Code).Distinct().ToList();
                    // With no stocks in any plan, no live-market request is sent at all.
                    if (codes.Count > 0)
                    {
                        // The stocks subscribed here are the ones OnMarketDataChanged later
                        // matches by Code to refresh prices in PlanList.
                        RequestData.GetInstance.RequestLiveMarket(new ClientRequestLiveMarket
                        {
                            IsReceive = 1,
                            KindNumber = 1,
                            Stocks = codes.Select(code => new StockCode { Market = StockHelper.GetMarket(code), Code = code }).ToList()
                        });
                    }
                }
                catch (Exception ex)
                {
                    Log4NetLogger.GetInstance.Logger.Error("获取我的计划的股票时，发生错误：" + ex.Message);
                }
            } }.Run();

            // 最近会话取自私信会话
            Conversations.Clear();
            // This copies MessageManager's conversations as they stand at activation. Later
            // changes arrive only through OnReceiveMessage.
            Conversations.AddRange(MessageManager.GetInstance.Conversations);
        }
        #endregion

        private void OngoingCourseChanged(OngoingCourseNavigateMessage message)
        {
            // State is cast directly, so it must be a CourseViewModel or null. Any other type
            // throws InvalidCastException here.
            OngoingCourseViewModel = (CourseViewModel)message.State;
        }

        private void OnPlanDetails(object para)
        {
            try
            {
                int wealthPlanId;
                // The parameter is parsed from its ToString, so both the int 42 and the string
                // "42" give id 42. Null or non-numeric input returns silently.
                if (para == null || !int.TryParse(para.ToString(), out wealthPlanId))
                {
                    return;
                }
                List<WealthPlanInfo> plans = WealthPlanManager.GetWealthPlan(new IdInfo { Id = wealthPlanId });
                if (plans == null || plans.Count == 0)
                {
                    return;
                }
                // Only the first plan returned is passed, as the navigation state for the
                // wealth-plan details view.
                Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.财富计划.ToString(), new NavigateMessage(WealthPlanDetailsViewModel.ViewName, plans[0], false)));
            }
            catch (Exception ex)
            {
                var msg = "获取财富计划详情时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(msg);
                MessageBox.Show(msg);
            }
        }

        private void OnSelectCourse(object para)
        {
            // While a course is ongoing in the room, clicking another course does nothing.
            if (OngoingCourseViewModel!=null)
            {
                return;
            }

            //直播间选择直播课程
            var args = para as EventToCommandArgs<MouseButtonEventArgs>;
            if (args == null)
            {
                return;
            }

            //取出当前选中的课程
            var sender = args.Sender as ListBox;
            var selectedCourse = sender.SelectedItem as CourseViewModel;

            if (selectedCourse == null)
            {
                return;
            }
            string categoryPrefix = string.Empty;
            // Categories without a case, such as 全部, leave the prefix empty, so the title appears
            // with no label.
            switch (selectedCourse.Category)
            {
                case CourseCategory.免费:
                    categoryPrefix = "免费课程:";
                    break;
                case CourseCategory.收费包月:
                    categoryPrefix = "收费包月课程:";
                    break;
                case CourseCategory.收费精品:
                    categoryPrefix = "收费精品课程:";
                    break;
            }

            var sb = new StringBuilder();
            sb.Append("这将要开始一个新的直播。");
            sb.AppendLine();
            sb.Append(categoryPrefix);
            sb.Append(selectedCourse.Title);
            sb.AppendLine();
            sb.Append("确定要继续吗?");
            // The dialog text reads: start a new broadcast, the labelled course title, then a
            // confirmation question. Cancelling returns before any room request is made.
            var isEnter = ConfirmDialog.OkCancel(sb.ToString(), MessageBoxImage.Asterisk);
            if (isEnter == false)
            {
                return;
            }

            // The room comes from the shared CurrentRoomInfo set during the room load, not from
            // CurrentRoom.
            BroadcastInfo.GetInstance.RequestEnterRoom(CurrentRoomInfo.GetInstance.MyRoom, string.Empty, selectedCourse);
        }

        private void OnBroadcast(object para)
        {
            // Outside a broadcast, the button asks to enter the room. During one, it navigates to
            // the live-management view instead.
            if (BroadcastInfo.GetInstance.IsInBroadcast == false)
            {
                BroadcastInfo.GetInstance.RequestEnterRoom();
                return;
            }
            Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.直播管理.ToString(), null));
        }

        private void OnPublishPlan(object para)
        {
            //资质控制
            if (!QualificationHelper.QualificateUserInfo())
            {
                return;
            }
            // Navigation happens only if the qualification check above passed. The target is the
            // publish-plan sub-view of the wealth-plan page, with no state.
            Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.财富计划.ToString(), new NavigateMessage(WealthPlanViewType.发布财富计划.ToString(), null, false)));
        }

        private void OnPublishForecast(object para)
        {
            //资质控制
            if (!QualificationHelper.QualificateUserInfo())
            {
                return;
            }
            // This is gated by the same qualification check as publishing a plan, but it opens the
            // publish-advice sub-view of the forecast page.
            Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.走势预测.ToString(), new NavigateMessage(ForecastsViewType.发布操盘建议.ToString(), null, false)));
        }

        private void OnWithdraw(object obj)
        {
            // Unlike the other commands, withdrawing has no qualification check.
            Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.账户中心.ToString(), new NavigateMessage(Finance.ViewModels.AccountViewType.提现.ToString())));
        }

        private void OnOpenConversation(object para)
        {
            var args = para as EventToCommandArgs<MouseButtonEventArgs>;
            if (args == null)
            {
                return;
            }

            //取出当前选中的会话
            var sender = args.Sender as ListBox;
            if (sender == null)
            {
                return;
            }

            var clickedItem = sender.SelectedItem as ConversationViewModel;

            if (clickedItem != null)
            {
                // The clicked conversation's room becomes MessageManager's current room before the
                // chat view opens.
                MessageManager.GetInstance.CurrentRoomId = clickedItem.RoomId;
                var item = new ChatSceneInfo { Id = clickedItem.ChatToUserId, Title = clickedItem.Title, RoomImage = clickedItem.RoomImage };

                //清除消息未读提示数量 
                MessageManager.GetInstance.UpdateConversation(clickedItem, MessageOperationType.UpDate);
                clickedItem.UnreadMessageAmount = 0;

                // The chat scene carries the peer's user id, title and room image to the chat
                // view.
                Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.消息管理.ToString(), new MessageNavigateMessage(MessageViewType.聊天.ToString(), item, false)));
            }

        }

        private void OnMarketDataChanged(object sender, GenericEventArgs<List<StockInfo>> e)
        {
            // Null or empty pushes are ignored. Otherwise every plan's stocks are checked against
            // the pushed list.
            if (e.Data == null || e.Data.Count == 0)
            {
                return;
            }
            foreach (StockListOfPlans plan in PlanList)
            {
                UpdateItems(plan.Stocks, e.Data);
            }
        }

        private void UpdateItems(IEnumerable<StockDetail> toUpdatedStocks, List<StockInfo> list)
        {
            foreach (var stockDetail in toUpdatedStocks)
            {
                // Stocks are matched by Code, and the first match wins. Stocks missing from the
                // push keep their old prices, so a partial push updates only part of the list.
                var stockInfo = list.FirstOrDefault(n => n.Code == stockDetail.Code);
                if (stockInfo != null)
                {
                    stockDetail.LastClosedPrice = stockInfo.KLineInfo.LastClosedPrice;
                    stockDetail.LastPrice = stockInfo.KLineInfo.LastPrice;
                }
            }
        }
        private void OnReceiveMessage(object sender, MessageConversationEventArgs e)
        {
            // Removing before adding means a conversation already in the list is re-inserted
            // rather than duplicated. A new conversation is simply added.
            Conversations.Remove(e.Conversation);
            Conversations.Add(e.Conversation);
        }

        #region 分页相关逻辑
        /// <summary>
        /// The grid shown in the view. It receives TotalCount and PageIndex from ExecuteQuery and
        /// calls ExecuteQuery when the user changes page.
        /// </summary>
        private GridPaging CurrentGridPagingControl { get; set; }

        // 仅用于内部记录
        private int CurrentPageIndex { get; set; }

        /// <summary>
        /// 页总数
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }
        /// <summary>
        /// 页索引
        /// </summary>
        public int PageIndex
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("PageIndex");
            }
        }
        /// <summary>
        /// This undoes exactly the three subscriptions made in the constructor.
        /// </summary>
        protected override void OnDispose()
        {
            MarketData.GetInstance.MarketDataChangedHandler-=OnMarketDataChanged;
            MessageManager.GetInstance.NotifyMessageHandler -= OnReceiveMessage;
            Messenger.Default.Unregister<OngoingCourseNavigateMessage>(
                this, OngoingCourseChanged);
        }
        /// <summary>
        /// After this runs, the grid's page size matches the PageSize the view model queries with,
        /// and page changes in the grid go to ExecuteQuery.
        /// </summary>
        private void InitPaging()
        {
            CurrentPageIndex = 1;
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        // 用来初始化课程列表
        // 由切换标签的响应函数调用
        private ICommand selectCourseCommand;
        /// <summary>
        /// This re-queries the current page of the current category. The Category setter calls it
        /// after resetting the page to 1.
        /// </summary>
        private void UpdateCourseListData(bool isFirst = false)
        {
            // Example: with isFirst false and CurrentPageIndex 2, page 2 is requested with 3
            // items.
            var pageIndex = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(pageIndex, PageSize);
        }
        // 查询调用的函数
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            Action task = () =>
            {
                try
                {
                    List<CourseDetail> result;
                    int total;
                    // Without a room, no request is sent; the list comes back empty with total 0,
                    // so the grid shows no pages.
                    if (CurrentRoomInfo.GetInstance.MyRoom == null)
                    {
                        total = 0;
                        result = new List<CourseDetail>();
                    }
                    else
                    {
                        // The request carries the page, the page size, the room id and the
                        // category as an int.
                        var request = new RequestCurseList
                        {
                            PageIndex = pageIndex,
                            PageSize = pageSize,
                            RoomId = CurrentRoomInfo.GetInstance.MyRoom.Id,
                            Query = new QueryCurseCondition {Category = (int) Category},
                        };
                        result = CourseManager.GetCourseList(request, out total);
                    }

                    // The grid's properties are set through its Dispatcher with BeginInvoke, so
                    // they are updated on the control's own thread whichever thread runs this
                    // action.
                    CurrentGridPagingControl.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CurrentGridPagingControl.TotalCount = total;
                        CurrentGridPagingControl.PageIndex = pageIndex;
                    }));

                    // The page index is recorded only after the query succeeds. A failed query
                    // leaves CurrentPageIndex at the last page that loaded.
                    CurrentPageIndex = pageIndex;
                    // Courses is cleared and refilled, so it holds only the current page, at most
                    // PageSize items.
                    Courses.Clear();

                    var courseList = result.Select(
                        (courseDetail) => new CourseViewModel(courseDetail)).ToList();
                    Courses.AddRange(courseList);
                }
                catch (Exception ex)
                {
                    var msg = "获取课程列表时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    // A course-list failure is logged and also shown to the user.
                    MessageBox.Show(msg);
                }
            };
            var threadableItem = new ThreadableItemViewModel { TaskAction = task };
            threadableItem.Run();
            // The return value does not wait for the query. True is returned right after the task
            // is handed to Run, whatever its outcome.
            return true;
        }      
        #endregion

    }
}
