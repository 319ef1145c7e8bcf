/*
 * Shows the current user's plan orders one page at a time in a GridPaging control, and lets the
 * user open a private chat with an order's customer. The constructor hands ExecuteQuery to the
 * paging control, so page changes in the control and Activated both use the same query path. Each
 * query runs as a ThreadableItemViewModel task. The task fetches the page, replaces Records, and
 * then sets the control's total and page index through its dispatcher. CurrentPageIndex remembers
 * the last page loaded so a later activation can reload it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Message.Others;
using Privovex.Models.Dashboard;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;

namespace Privovex.Dashboard.ViewModels.Order
{
    internal class OrderListViewModel : ViewModelBase, IView
    {
        /// <summary>
        /// Shared by the paging control and every query, so both agree on page boundaries.
        /// </summary>
        private const int PageSize = 20;
        private RelayCommand contactCustomerCommand;
        /// <summary>
        /// Filled by the out parameter of GetMyPlanOrders and then pushed to the paging control as
        /// TotalCount.
        /// </summary>
        private int total;

        public OrderListViewModel(GridPaging gridPagingBar)
        {
            Records = new ObservableCollectionEx<OrderInfo>();

            CurrentGridPagingControl = gridPagingBar;
            // CurrentGridPagingControl must be assigned before InitPaging, which writes to it.
            InitPaging();
        }

        public ObservableCollectionEx<OrderInfo> Records{ get; set; }
        public ICommand ContactCustomerCommand
        {
            get { return contactCustomerCommand ?? (contactCustomerCommand = new RelayCommand(OnContactCustomer)); }
        }

        public void Activated(object state)
        {
            // Only an explicit false reloads the current page; true, null or any non-bool state
            // restarts at page 1. For example, Activated(false) after viewing page 3 reloads page
            // 3.
            bool isFirst = false;
            if (state is bool)
            {
                if ((bool) state)
                {
                    isFirst = true;
                }
            }
            else
            {
                isFirst = true;
            }
            UpdateCurrentListData(isFirst);
        }


        private GridPaging CurrentGridPagingControl { get; set; }
        private int CurrentPageIndex { get; set; }
        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }
        private void UpdateCurrentListData(bool isFirst = false)
        {
            // Pages start at 1, so a first load requests page 1.
            int currentIndex = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(currentIndex, PageSize);
        }

        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            var task = new ThreadableItemViewModel
                {
                    TaskAction = () =>
                        {
                            try
                            {
                                List<OrderInfo> items =
                                    WealthPlanManager.GetMyPlanOrders(
                                        new QueryUserCondition {UserId = CurrentUser.GetInstance.UserId, PageIndex = pageIndex, PageSize = pageSize}, out total);
                                // CurrentPageIndex and Records change only after the fetch
                                // returns; if the fetch throws, the previous page stays shown.
                                CurrentPageIndex = pageIndex;
                                Records.Clear();
                                Records.AddRange(items);
                                // TotalCount and PageIndex are set on a UI control, so they are
                                // marshalled through its Dispatcher rather than assigned from the
                                // task action.
                                CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                                    {
                                        CurrentGridPagingControl.TotalCount = total;
                                        CurrentGridPagingControl.PageIndex = pageIndex;
                                    }));
                            }
                            catch (Exception ex)
                            {
                                string error = "获取订单列表时，发生错误：" + ex.Message;
                                Log4NetLogger.GetInstance.Logger.Error(error);
                                // A failed order fetch is both logged and shown to the user in a
                                // message box.
                                MessageBox.Show(error);
                            }
                        }
                };
            task.Run();
            // Returns true as soon as the task is started, before the page has loaded.
            return true;
        }

        private void OnContactCustomer(object para)
        {
            // Parameters that are not an OrderInfo are ignored. Otherwise the first entry of
            // UserInfo is taken as the customer to chat with.
            OrderInfo item = para as OrderInfo;
            if (item != null)
            {
                UserBaseInfoOfPlan userInfo = item.UserInfo[0];
                var info = new ChatSceneInfo()
                    {
                        Id = userInfo.UserId,
                        Title = userInfo.Nickname,
                        RoomImage = userInfo.HeadImage
                    };
                // Navigates to the 私信 view with a nested NavigateMessage for its 聊天 sub-view. The
                // message carries a chat scene built from the customer's id, nickname and head
                // image.
                Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.私信.ToString(),
                                        new NavigateMessage(MessageViewType.聊天.ToString(), info, false)));
                
            }
        }
    }
}
