/*
 * Base for paged lists: a subclass supplies Query, and this class runs it in a background task,
 * puts the result into Records and updates the GridPaging bar it was given. The paging bar calls
 * ExecuteQuery through ExecuteQueryFunc when the user changes page. Activated loads page 1, and
 * Reload asks again for the page the bar currently shows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.Log4net;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     分页列表视图模型：激活时（state 为 false 时除外）加载第一页，分页栏换页时加载所选的页
    /// </summary>
    public abstract class RecordListViewModel<T> : ViewModelBase, IView
    {
        /// <summary>
        ///     页大小
        /// </summary>
        private const int PageSize = 10;

        /// <summary>
        ///     列表名称，用于错误提示
        /// </summary>
        private readonly string listName;

        protected RecordListViewModel(GridPaging gridPagingBar, string listName)
        {
            this.listName = listName;
            Records = new ObservableCollectionEx<T>();
            CurrentGridPagingControl = gridPagingBar;
            CurrentGridPagingControl.PageSize = PageSize;
            // Hooking ExecuteQuery here lets the paging bar drive loading; the bar's page size set
            // just above is the same constant that ExecuteQuery is called with.
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        /// <summary>
        ///     当前页的记录
        /// </summary>
        public ObservableCollectionEx<T> Records { get; private set; }

        /// <summary>
        ///     分页控件
        /// </summary>
        private GridPaging CurrentGridPagingControl { get; set; }

        /// <summary>
        ///     激活
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            // A bool false skips the load; true, null or any non-bool value loads page 1.
            if (!(state is bool) || (bool)state)
            {
                ExecuteQuery(1, PageSize);
            }
        }

        /// <summary>
        ///     重新加载当前页
        /// </summary>
        protected void Reload()
        {
            // The bar's PageIndex is set only after a successful load, so this repeats the last
            // page that loaded.
            ExecuteQuery(CurrentGridPagingControl.PageIndex, PageSize);
        }

        /// <summary>
        ///     查询一页记录及记录总数
        /// </summary>
        protected abstract List<T> Query(int pageIndex, int pageSize, out int total);

        /// <summary>
        ///     执行查询：在后台加载，成功后更新记录和分页栏
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            Action act = () =>
            {
                try
                {
                    int total;
                    var records = Query(pageIndex, pageSize, out total);
                    // The paging control's properties are set through its Dispatcher because this
                    // code runs on the background task's thread; Invoke waits, so the bar is
                    // updated before Records changes.
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrentGridPagingControl.TotalCount = total;
                        CurrentGridPagingControl.PageIndex = pageIndex;
                    }));
                    Records.Clear();
                    Records.AddRange(records);
                }
                catch (Exception ex)
                {
                    // On failure Records and the paging bar keep their previous values.
                    var msg = "获取" + listName + "时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }
            };
            new ThreadableItemViewModel { TaskAction = act }.Run();
            // Returns true as soon as the task is started, before the query has run, so the result
            // does not tell the caller whether the load worked.
            return true;
        }
    }
}
