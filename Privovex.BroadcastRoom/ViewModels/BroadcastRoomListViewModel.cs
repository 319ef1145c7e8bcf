/*
 * Shows one page of broadcast rooms in CurrentRooms and keeps a GridPaging control in step. The
 * paging control gets the page size and ExecuteQuery as its query callback, and activation queries
 * page 1 directly. ExecuteQuery hands a query closure to a ThreadableItemViewModel. That closure
 * fetches the page with Room.GetRooms, replaces the collection's contents, and updates the
 * control's total count. On the first query after activation, it also updates the control's page
 * index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Broadcast;
using Privovex.Log4net;
using Privovex.Models.Broadcast;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class BroadcastRoomListViewModel : ViewModelBase, IView
    {
        private const int PageSize = 20;
        private ICommand cancelSubscribeCommand;
        private ObservableCollectionEx<RoomDetail> currentRooms;

        /// <summary>
        /// Set by Activated and cleared by the first query that reaches the paging update
        /// afterwards, so only that query moves the paging control to its page.
        /// </summary>
        private bool isFirst;

        private readonly ThreadableItemViewModel<List<RoomDetail>> taskThread =
            new ThreadableItemViewModel<List<RoomDetail>>();

        public BroadcastRoomListViewModel(GridPaging gridPagingBar)
        {
            CurrentGridPagingControl = gridPagingBar;
            // Sent as TagCode on every room query.
            CurrentCode = "0401";
            InitPaging();
        }

        private GridPaging CurrentGridPagingControl { get; set; }
        public ObservableCollectionEx<RoomDetail> CurrentRooms
        {
            // Created on first read. Queries clear and refill this one instance rather than
            // replacing it.
            get { return currentRooms ?? (currentRooms = new ObservableCollectionEx<RoomDetail>()); }
        }

        public bool NeedShowSubscriptionButton { get; set; }
        private int CurrentPageIndex { get; set; }
        private string CurrentCode { get; set; }

        public ICommand CancelSubscribeCommand
        {
            get { return cancelSubscribeCommand ?? (cancelSubscribeCommand = new RelayCommand(OnCancelSubscribe)); }
        }

        #region IView Members

        public void Activated(object state)
        {
            isFirst = true;

            var isNeedUpdateData = false;
            // A false bool skips the reload; true, null or any other non-bool state reloads from
            // page 1.
            if (state is bool)
            {
                if ((bool) state)
                {
                    isNeedUpdateData = true;
                }
            }
            else
            {
                isNeedUpdateData = true;
            }

            if (isNeedUpdateData)
            {
                UpdateCurrentListData(true);
            }
        }

        #endregion

        #region Private Methods

        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        private void UpdateCurrentListData(bool isFirst = false)
        {
            // isFirst here is the parameter, which hides the field. True restarts at page 1;
            // otherwise CurrentPageIndex is used.
            var pageIndex = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(pageIndex, PageSize);
        }

        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            // pageIndex and pageSize are captured, so the closure queries the page that was
            // requested when ExecuteQuery was called.
            Func<ThreadableItem<List<RoomDetail>>> act = () =>
                {
                    try
                    {
                        int totalCount;
                        var condition = new RequestRooms
                            {
                                TagCode = CurrentCode,
                                PageIndex = pageIndex,
                                PageSize = pageSize
                            };
                        var result = Room.GetRooms(condition, out totalCount);

                        CurrentRooms.Clear();
                        CurrentRooms.AddRange(result);

                        // The paging control is updated through its Dispatcher, so its properties
                        // are set on its own thread whichever thread runs the closure. isFirst
                        // here is the field.
                        CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                            {
                                CurrentGridPagingControl.TotalCount = totalCount;
                                if (isFirst == true)
                                {
                                    isFirst = false;
                                    CurrentGridPagingControl.PageIndex = pageIndex;
                                }
                            }));
                        return new ThreadableItem<List<RoomDetail>>(result, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        // A failed query is logged and returned with a null list and the error
                        // text. If GetRooms throws, CurrentRooms keeps what it held.
                        var message = "获取直播房间列表时，发生错误：" + ex.Message;
                        Log4NetLogger.GetInstance.Logger.Error(message);
                        return new ThreadableItem<List<RoomDetail>>(null, ex.Message);
                    }
                };

            taskThread.TaskFunc = act;
            taskThread.Run();

            // The return value does not reflect the query's outcome; true is returned in every
            // case.
            return true;
        }

        private void OnCancelSubscribe(object para)
        {
        }

        #endregion
    }
}
