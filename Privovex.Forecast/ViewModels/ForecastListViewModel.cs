/*
 * Backs a paged list of forecast items of one ForecastType, loading data off the UI thread through
 * one shared ThreadableItemViewModel. The constructor sets up the GridPaging control so that its
 * paging calls ExecuteQuery, and Activated reaches the same method through UpdateCurrentListData.
 * Each query first asks ForecastManager for the record count that matches the type. Only when that
 * count is non-zero does it fetch the page and refill ForecastItems. Either way it then pushes the
 * count and page index back to the paging control on its dispatcher. CurrentPageIndex records the
 * last page that actually loaded, so an activation that is not a first opening reloads that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Forecast;
using Privovex.DataHub.User;
using Privovex.Forecast.Views;
using Privovex.Log4net;
using Privovex.Models.Forecast;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Forecast.ViewModels
{
    public class ForecastListViewModel : ViewModelBase, IView
    {
        #region Members

        /// <summary>
        /// One background task shared by every page query. ExecuteQuery replaces its TaskFunc
        /// before each Run, and ThreadVM exposes it.
        /// </summary>
        private readonly ThreadableItemViewModel<List<ForecastItem>> taskForecast;
        /// <summary>
        /// Created lazily by the ForecastItems getter, so it is never null for callers.
        /// </summary>
        private ObservableCollectionEx<ForecastItemViewModel> forecastItems;
        private const int PageSize = 10;
        /// <summary>
        /// Backing field of PageIndex. The queries track the page in CurrentPageIndex instead.
        /// </summary>
        private int index;
        private int totalCount;

        #endregion

        /// <summary>
        /// The paging control must be assigned before InitPaging configures it. Code is the tag
        /// code for ForecastType.其他, and for ForecastType.收藏的 it must be null or empty, or nothing
        /// is counted or fetched.
        /// </summary>
        public ForecastListViewModel(GridPaging gridPagingBar, ForecastType forecastType, string code)
        {
            CurrentGridPagingControl = gridPagingBar;
            CurrentForecastType = forecastType;
            CurrentCode = code;
            InitPaging();
            taskForecast = new ThreadableItemViewModel<List<ForecastItem>>();

            // Only lists of ForecastType.我发布的 show the delete button.
            if (forecastType == ForecastType.我发布的)
            {
                ShowDeleteButton = true;
            }
        }

        #region Properties

        public ObservableCollectionEx<ForecastItemViewModel> ForecastItems
        {
            get { return forecastItems ?? (forecastItems = new ObservableCollectionEx<ForecastItemViewModel>()); }
        }

        public bool NeedUpdateList { get; set; }

        private string CurrentCode { get; set; }

        private ForecastType CurrentForecastType { get; set; }

        public bool ShowDeleteButton { get; set; }

        #endregion

        #region Interface Method

        /// <summary>
        /// A state of true, or any non-bool state including null, reloads page 1. A state of false
        /// reloads CurrentPageIndex, the last page that loaded.
        /// </summary>
        public void Activated(object state)
        {
            // 默认为发布后的刷新
            var isFirst = false;

            if (state is bool)
            {
                if ((bool)state)
                {
                    // 传递为第一次打开
                    isFirst = true;
                }
            }
            else
            {
                // 传递着null
                isFirst = true;
            }

            // 更新当前数据
            UpdateCurrentListData(isFirst);
        }
        #endregion

        private GridPaging CurrentGridPagingControl { get; set; }

        /// <summary>
        /// Starts at 1 from InitPaging and changes only when a query returns a non-zero count. A
        /// query that finds no records, or that fails, leaves it as it was.
        /// </summary>
        private int CurrentPageIndex { get; set; }

        /// <summary>
        /// 总记录条数
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            // Raises the change notification after storing the value, so bound views read the new
            // count.
            set
            {
                totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// 当前页码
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

        #region ThreadableItem

        public ThreadableItemViewModel<List<ForecastItem>> ThreadVM
        {
            get { return taskForecast; }
        }

        #endregion

        /// <summary>
        /// Sets the starting page and gives the paging control the page size and ExecuteQuery, so
        /// page changes made in the control run a query.
        /// </summary>
        private void InitPaging()
        {
            CurrentPageIndex = 1;
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        private void UpdateCurrentListData(bool isFirst = false)
        {
            // A first opening always starts from page 1. Otherwise the last successfully loaded
            // page is queried again.
            var pageIndex = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(pageIndex, PageSize);
        }

        /// <summary>
        /// 获取满足查询条件的记录数
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页记录数</param>
        private void GetTotal(int pageIndex, int pageSize)
        {
            // Runs the same type-dependent count request as ExecuteQuery on its own task, without
            // fetching any items.
            var taskItem = new ThreadableItemViewModel<int>();
            Func<ThreadableItem<int>> func = delegate
            {
                var count = 0;
                try
                {
                    // 查询每页数据
                    if (CurrentForecastType == ForecastType.其他)
                    {
                        var request = new RequestInfoList
                        {
                            TagCode = CurrentCode,
                            PageIndex = pageIndex,
                            PageSize = pageSize
                        };

                        count = ForecastManager.GetForecastCount(request);
                    }
                    else if (CurrentForecastType == ForecastType.收藏的)
                    {
                        // For ForecastType.收藏的, a non-empty CurrentCode skips the request, and the
                        // count stays 0.
                        if (string.IsNullOrEmpty(CurrentCode))
                        {
                            var request = new RequestUserInfo
                            {
                                UserId = CurrentUser.GetInstance.UserId,
                                PageIndex = pageIndex,
                                PageSize = pageSize
                            };

                            count = ForecastManager.GetForecastFavoriteCount(request);
                        }
                    }
                    else if (CurrentForecastType == ForecastType.我发布的)
                    {
                        var request = new RequestUserInfo
                        {
                            UserId = CurrentUser.GetInstance.UserId,
                            PageIndex = pageIndex,
                            PageSize = pageSize
                        };

                        count = ForecastManager.GetPublishedForecastCount(request);
                    }
                    // This delegate runs in the background, so the paging control's TotalCount is
                    // set through its Dispatcher.
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrentGridPagingControl.TotalCount = count;
                    }), null);

                    return new ThreadableItem<int>(count, string.Empty);
                }
                catch (Exception ex)
                {
                    var msg = "获取操盘建议时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    // On failure it sets the TotalCount property, not the paging control, to
                    // whatever count was reached before the exception. It then returns 0 with the
                    // logged message.
                    TotalCount = count;
                    return new ThreadableItem<int>(0, msg);
                }
            };
            taskItem.TaskFunc = func;

            taskItem.Run();
        }

        /// <summary>
        /// 网站数据
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            // Builds the delegate that runs on taskForecast. ExecuteQuery itself returns true as
            // soon as the task is started, before any data arrives.
            Func<ThreadableItem<List<ForecastItem>>> func = delegate
            {
                try
                {
                    #region 查询总记录数

                    // 查询每页数据
                    var count = 0;

                    // ForecastType.其他 queries by tag code with a RequestInfoList. The favourite
                    // and published types query by the current user's id with a RequestUserInfo.
                    if (CurrentForecastType == ForecastType.其他)
                    {
                        var request = new RequestInfoList
                        {
                            TagCode = CurrentCode,
                            PageIndex = pageIndex,
                            PageSize = pageSize
                        };

                        count = ForecastManager.GetForecastCount(request);
                    }
                    else if (CurrentForecastType == ForecastType.收藏的)
                    {
                        if (string.IsNullOrEmpty(CurrentCode))
                        {
                            var request = new RequestUserInfo
                            {
                                UserId = CurrentUser.GetInstance.UserId,
                                PageIndex = pageIndex,
                                PageSize = pageSize
                            };

                            count = ForecastManager.GetForecastFavoriteCount(request);
                        }
                    }
                    else if (CurrentForecastType == ForecastType.我发布的)
                    {
                        var request = new RequestUserInfo
                        {
                            UserId = CurrentUser.GetInstance.UserId,
                            PageIndex = pageIndex,
                            PageSize = pageSize
                        };

                        count = ForecastManager.GetPublishedForecastCount(request);
                    }
                    #endregion

                    List<ForecastItem> forecastList = null;
                    // With a zero count the page is not fetched: ForecastItems is emptied,
                    // CurrentPageIndex keeps its previous value, and null is returned as the
                    // result.
                    if (count != 0)
                    {
                        
                        // The page fetch uses the same type branches and request shapes as the
                        // count query above.
                        if (CurrentForecastType == ForecastType.其他)
                        {
                            var request = new RequestInfoList
                            {
                                TagCode = CurrentCode,
                                PageIndex = pageIndex,
                                PageSize = pageSize
                            };

                            forecastList = ForecastManager.GetForecasts(request);
                        }
                        else if (CurrentForecastType == ForecastType.收藏的)
                        {
                            if (string.IsNullOrEmpty(CurrentCode))
                            {
                                var request = new RequestUserInfo
                                {
                                    UserId = CurrentUser.GetInstance.UserId,
                                    PageIndex = pageIndex,
                                    PageSize = pageSize
                                };

                                forecastList = ForecastManager.GetFavoriteForecasts(request);
                            }
                        }
                        else if (CurrentForecastType == ForecastType.我发布的)
                        {
                            var request = new RequestUserInfo
                            {
                                UserId = CurrentUser.GetInstance.UserId,
                                PageIndex = pageIndex,
                                PageSize = pageSize
                            };

                            forecastList = ForecastManager.GetPublishedForecastList(request);
                        }

                        // The old items are cleared only after the fetch has returned. A fetch
                        // that throws goes to the catch first, so the previous page stays in the
                        // list.
                        ForecastItems.Clear();

                        if (forecastList != null)
                        {
                            foreach (var item in forecastList)
                            {
                                // Keeps the first entry of the comma-separated ThumbImages. For
                                // example, "a.jpg,b.jpg" gives "a.jpg", and null or empty gives
                                // null.
                                item.FirstThumbImage = string.IsNullOrEmpty(item.ThumbImages)
                                                           ? null
                                                           : item.ThumbImages.Split(',')[0];
                            }

                            ForecastItems.AddRange(forecastList.Select(f => new ForecastItemViewModel(f)));
                        }

                        // Recorded only here, after items were fetched, so a later non-first
                        // activation reloads this page.
                        CurrentPageIndex = pageIndex;
                    }
                    else
                    {
                        ForecastItems.Clear();
                    }

                    // Both the zero and non-zero paths report the count and the requested page
                    // index to the paging control on its UI thread. An empty result therefore
                    // still shows the page that was asked for.
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(() =>
                   {
                       CurrentGridPagingControl.TotalCount = count;
                       CurrentGridPagingControl.PageIndex = pageIndex;
                   }), null);


                    return new ThreadableItem<List<ForecastItem>>(forecastList, string.Empty);
                }
                catch (Exception ex)
                {
                    var msg = "获取操盘建议时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    // On failure the error is logged and the result carries null items with the
                    // message. The paging control is not updated.
                    return new ThreadableItem<List<ForecastItem>>(null, msg);
                }
            };

            // Setting TaskFunc on the shared task means every query runs through the same object
            // that ThreadVM exposes.
            taskForecast.TaskFunc = func;
            taskForecast.Run();

            return true;
        }
    }
}
