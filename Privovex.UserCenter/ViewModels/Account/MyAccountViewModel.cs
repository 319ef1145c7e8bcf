/*
 * Loads the account page: the account info, the order summaries and one page of trade records,
 * each handed to a ThreadableItemViewModel in Activated. The GridPaging bar given to the
 * constructor is wired to ExecuteQuery, so its page changes re-run the query. Paging state is
 * shared between Activated and ExecuteQuery through the isFirstLoad, total and CurrentPageIndex
 * fields. The withdraw command navigates to the 提现 page through an AccountNavigateMessage.
 */
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Dashboard;
using Privovex.DataApi.Finance;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Finance.ViewModels;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.Dashboard;
using Privovex.Models.Finance;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Privovex.Models.Interfaces;

namespace Privovex.UserCenter.ViewModels.Account
{
    /// <summary>
    ///     账户实视图模型
    /// </summary>
    class MyAccountViewModel : ViewModelBase, IView
    {
        /// <summary>
        ///     页大小
        /// </summary>
        private const int PageSize = 10;

        /// <summary>
        ///     我的帐户信息
        /// </summary>
        private UserAccountInfo myUserAccountInfo;

        /// <summary>
        ///     提现命令
        /// </summary>
        private RelayCommand withdrawCommand;

        /// <summary>
        ///     构造函数
        /// </summary>
        public MyAccountViewModel(GridPaging gridPagingBar)
        {
            Records = new ObservableCollectionEx<TradeRocord>(null);
            MyOrderSummaryList=new ObservableCollectionEx<OrderSummaryInfo>(null);
            CurrentGridPagingControl = gridPagingBar;
            // InitPaging needs the paging bar, so a null gridPagingBar fails here, and the bar
            // must be assigned before this call.
            InitPaging();
        }

        /// <summary>
        ///     记录
        /// </summary>
        public ObservableCollectionEx<TradeRocord> Records { get; set; }

       /// <summary>
        /// 账户的普通订单  的统计信息集合
       /// </summary>
        public ObservableCollectionEx<OrderSummaryInfo> MyOrderSummaryList { get; set; }

        /// <summary>
        ///     我的帐户信息
        /// </summary>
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
        ///     提现命令
        /// </summary>
        public ICommand WithdrawCommand => withdrawCommand ?? (withdrawCommand = new RelayCommand(OnWithdraw));

        /// <summary>
        ///     激活
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            // Arms a one-time push of the queried page index into the paging bar. The first
            // ExecuteQuery after activation consumes it.
            isFirstLoad = true;

            // 获取账户信息
            Action act = () =>
            {
                try
                {
                    MyUserAccountInfo = UserInfoManager.GetUserAccountInfo(new UserIdInfo() { UserId = CurrentUser.GetInstance.UserId });
                }
                catch (Exception ex)
                {
                    var msg = "获取个人账户信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }
            };
            ThreadableItemViewModel unifiedTask = new ThreadableItemViewModel() { TaskAction = act };
            unifiedTask.Run();
            // 获取新订单信息
            Action actNewOrder= () =>
            {
                try
                {
                    MyOrderSummaryList.Clear();
                    //加载 前台订单统计信息
                    var entityList = WealthPlanManager.GetOrderSummaryInfo(new UserIdInfo() {UserId = CurrentUser.GetInstance.UserId});
                    //加载 待支付 统计
                    var entity = entityList.FirstOrDefault(o => o.OrderSummaryType == OrderSummaryType.待支付);
                    // Missing summary types are appended with default values, so the list always
                    // holds the 待支付 and 充值中 entries. For example, if the server returns only
                    // [充值中], the list shown is [充值中, 待支付].
                    if (entity == null)
                    {
                        entityList.Add(new OrderSummaryInfo() {OrderSummaryType = OrderSummaryType.待支付});
                    }
                    //加载 充值中 统计
                    entity = entityList.FirstOrDefault(o => o.OrderSummaryType == OrderSummaryType.充值中);
                    if (entity == null)
                    {
                        entityList.Add(new OrderSummaryInfo() { OrderSummaryType = OrderSummaryType.充值中 });
                    }

                    //添加所有的订单集合，用于显示
                    MyOrderSummaryList.AddRange(entityList);
                }
                catch (Exception ex)
                {
                    var msg = "获取新订单信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }

            };
            ThreadableItemViewModel unifiedTaskOrder = new ThreadableItemViewModel() { TaskAction = actNewOrder };
            unifiedTaskOrder.Run();
            // A bool state reloads page 1 only when it is true. Any non-bool state, including
            // null, always reloads. So Activated(false) keeps whatever Records already holds,
            // while Activated(null) runs ExecuteQuery(1, 10).
            if (state is bool)
            {
                if ((bool) state)
                {
                    UpdateData(true);
                }
            }
            else
            {
                UpdateData(true);
            }
        }

        /// <summary>
        ///     提现
        /// </summary>
        /// <param name="para"></param>
        private void OnWithdraw(object para)
        {
            Messenger.Default.Send(new AccountNavigateMessage(AccountViewType.提现.ToString(), null, false));
        }

        #region 分页

        /// <summary>
        ///     分页控件
        /// </summary>
        private GridPaging CurrentGridPagingControl { get; set; }

        /// <summary>
        ///     当前页索引
        /// </summary>
        private int CurrentPageIndex { get; set; }

        /// <summary>
        ///     初始化分页
        /// </summary>
        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        /// <summary>
        ///     更新数据
        /// </summary>
        /// <param name="isFirst"></param>
        private void UpdateData(bool isFirst = false)
        {
            // A first load always starts at page 1. Otherwise the last successfully queried page
            // is refreshed. CurrentPageIndex starts at 0 until one query succeeds.
            var index = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(index, PageSize);
        }

        private int total;
        private bool isFirstLoad;

        /// <summary>
        ///     执行查询
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            Func<ThreadableItem<System.Collections.Generic.List<TradeRocord>>> act = () =>
            {
                try
                {
                    //查询交易记录列表
                    var condition = new QueryUserCondition { PageSize =  pageSize, PageIndex = pageIndex,UserId = CurrentUser.GetInstance.UserId};
                    // The API writes the total record count into the total field through out.
                    var entityList = WithdrawApi.GetTradeRecords(condition, out total);
                    // The paging bar is a WPF element. Dispatcher.Invoke runs these assignments on
                    // the bar's own thread, because WPF requires this when touching a
                    // DependencyObject from another thread.
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrentGridPagingControl.TotalCount = total;
                        // Only the first query after Activated sets the bar's PageIndex. Later
                        // queries are driven by the bar itself, which already shows the right
                        // page.
                        if (isFirstLoad)
                        {
                            isFirstLoad = false;
                            CurrentGridPagingControl.PageIndex = pageIndex;
                        }
                    }));
                    // The page index is stored only after the API call returns. A failing query
                    // therefore leaves UpdateData pointing at the last good page.
                    CurrentPageIndex = pageIndex;
                    Records.Clear();
                    Records.AddRange(entityList);
                    return new ThreadableItem<System.Collections.Generic.List<TradeRocord>>(entityList, string.Empty);
                }
                catch (Exception ex)
                {
                    string msg = "获取交易记录列表时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                    return new ThreadableItem<System.Collections.Generic.List<TradeRocord>>(null, ex.Message);
                }
            };
            ThreadableItemViewModel< System.Collections.Generic.List<TradeRocord>> unifiedTask = new ThreadableItemViewModel<System.Collections.Generic.List<TradeRocord>>() { TaskFunc = act };
            unifiedTask.Run();
            // The result reports only that the query was scheduled. Errors are shown in the catch
            // and returned inside the ThreadableItem.
            return true;
        }

        #endregion
    }
}
