/*
 * Lists wealth plans one page at a time in a GridPaging control. The WealthPlanType passed in
 * decides whether it shows all published plans or only the current user's. The paging control
 * calls ExecuteQuery for page changes, and Activated reaches it through UpdateCurrentListData.
 * Each query reuses a single ThreadableItemViewModel whose TaskFunc is replaced per call; the task
 * fetches the page, replaces WealthPlans and updates the control through its dispatcher. Opening a
 * plan sends a WealthPlanNavigateMessage to the details view, except for paid plans in the
 * all-plans list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.EventArg;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Dashboard.Others;

namespace Privovex.Dashboard.ViewModels.WealthPlan
{
    public class WealthPlanListViewModel : ViewModelBase, IView
    {
        private const int PageSize = 20;
        private RelayCommand wealthPlanDetailsCommand;

        //是否是第一次载入数据，主要是在GridPaging在绑定了执行方式后，就会导致第一次载入的时候会执行两次载入数据的方法，导致第一次会读取两次数据
        private bool isFirstLoad;
        private int total;
        /// <summary>
        /// One task object serves every query; each ExecuteQuery call overwrites its TaskFunc
        /// before calling Run.
        /// </summary>
        private readonly ThreadableItemViewModel<List<WealthPlanInfo>> taskThread = new ThreadableItemViewModel<List<WealthPlanInfo>>();

        public WealthPlanListViewModel(GridPaging gridPaging, WealthPlanType planType)
        {
            WealthPlans = new ObservableCollectionEx<WealthPlanInfo>();
            CurrentGridPagingControl = gridPaging;
            WealthPlanListViewType = planType;
            InitPaging();
            // Set after InitPaging, so the first query requested afterwards starts at page 1.
            isFirstLoad = true;
        }

        private WealthPlanType WealthPlanListViewType { get; set; }

        public ObservableCollectionEx<WealthPlanInfo> WealthPlans { get; set; }
        public ICommand WealthPlanDetailsCommand
        {
            get
            {
                return wealthPlanDetailsCommand ??
                       (wealthPlanDetailsCommand = new RelayCommand(OnWealthPlanDetails));
            }
        }

        public void Activated(object state)
        {
            // An explicit false skips loading entirely. True, null or any non-bool state reloads
            // the last page, or page 1 until the first load has completed.
            bool isLoad = false;
            if (state is bool)
            {
                if ((bool) state)
                {
                    isLoad = true;
                }
            }
            else
            {
                isLoad = true;
            }

            if (isLoad)
            {
                UpdateCurrentListData();
            }
        }

        private void OnWealthPlanDetails(object para)
        {
            WealthPlanInfo plan = null;
            // Accepts either a mouse event from a ListView, taking its selected item, or a
            // WealthPlanInfo passed directly. Anything else leaves plan null, and nothing happens.
            var eventArgs = para as EventToCommandArgs<MouseButtonEventArgs>;
            if (eventArgs != null)
            {
                var item = eventArgs.Sender as ListView;
                if (item != null)
                {
                    plan = item.SelectedItem as WealthPlanInfo;
                }
            }
            else
            {
                plan = para as WealthPlanInfo;
            }

            if (plan != null)
            {
                // In the 全部 list, a plan whose Property equals 收费 is blocked with a message; in
                // the user's own list the same plan opens normally.
                if(plan.Property == (int) ChargeType.收费 && WealthPlanListViewType == WealthPlanType.全部)
                {
                    MessageBox.Show("需要购买以后才能查看详细信息。");
                    return;
                }
                Messenger.Default.Send(new WealthPlanNavigateMessage(WealthPlanDetailsViewModel.ViewName, plan, false));
            }
        }

        private GridPaging CurrentGridPagingControl { get; set; }
        private int CurrentPageIndex { get; set; }
        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }
        private void UpdateCurrentListData()
        {
            // While isFirstLoad is true, the request is always page 1; afterwards it reloads the
            // last page fetched.
            int currentIndex =  isFirstLoad ? 1 : CurrentPageIndex;
            ExecuteQuery(currentIndex, PageSize);
        }

        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            taskThread.TaskFunc = () =>
            {
                try
                {
                    List<WealthPlanInfo> items;
                    // Any type other than 全部 queries the current user's own plans by user id; 全部
                    // queries the public list, whose condition carries no user id.
                    if (WealthPlanListViewType != WealthPlanType.全部)
                    {
                        items = WealthPlanManager.GetMyWealthPlans(
                                new QueryUserCondition { UserId = CurrentUser.GetInstance.UserId, PageIndex = pageIndex, PageSize = pageSize }, out total);
                    }
                    else
                    {
                        var condition = new RequestWealthPlanList {PageSize = PageSize, PageIndex = pageIndex};
                        items = WealthPlanManager.GetWealthPlanList(condition, out total);
                    }

                    // The page index and the collection are replaced only after the fetch returns;
                    // if it throws, the previous page stays.
                    CurrentPageIndex = pageIndex;
                    WealthPlans.Clear();
                    WealthPlans.AddRange(items);
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrentGridPagingControl.TotalCount = total;
                        // Only the first successful load pushes the page index back to the control
                        // and clears isFirstLoad. Later loads leave PageIndex to the control,
                        // which already holds the page it asked for.
                        if (isFirstLoad)
                        {
                            isFirstLoad = false;
                            CurrentGridPagingControl.PageIndex = pageIndex;
                        }
                    }));
                    // Success pairs the items with an empty error text; the catch path below
                    // returns null items with the exception message.
                    return new ThreadableItem<List<WealthPlanInfo>>(items, string.Empty);
                }
                catch (Exception ex)
                {
                    string error = "获取财富机会时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(error);
                    MessageBox.Show(error);
                    return new ThreadableItem<List<WealthPlanInfo>>(null, ex.Message);
                }
            };
            taskThread.Run();
            // Returns true once the task is started, whatever the fetch later does.
            return true;
        }
    }
}
