/*
 * Connects a GridPaging bar to ExecuteQuery. The bar gets page size 10 and calls back for page
 * changes. Activated loads page 1 directly and resets the bar's index only if that load succeeded.
 */
using System;
using System.Windows;
using Privovex.Controls.Others;
using Privovex.DataApi.Dashboard;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的历史喊单，按方案编号查询，每页 10 条
    /// </summary>
    internal class WealthPlanRecommendedDealingViewModel : ViewModelBase, IView
    {
        private const int PageSize = 10;
        private readonly GridPaging gridPaging;
        private readonly string schemeNumber;

        public WealthPlanRecommendedDealingViewModel(GridPaging gridPagingBar, string schemeNumber)
        {
            gridPaging = gridPagingBar;
            this.schemeNumber = schemeNumber;
            Records = new ObservableCollectionEx<RecommendedDealing>();
            gridPaging.PageSize = PageSize;
            gridPaging.ExecuteQueryFunc = ExecuteQuery;
        }

        public ObservableCollectionEx<RecommendedDealing> Records { get; private set; }

        public void Activated(object state)
        {
            if (ExecuteQuery(1, PageSize))
            {
                gridPaging.ResetPageIndex();
            }
        }

        /// <summary>
        /// On an exception, the error is logged and shown in a message box and false is returned.
        /// Failed calls leave TotalCount and Records as they were.
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            try
            {
                int total;
                // The scheme number is serialized to JSON as the Query text; paging travels in
                // separate fields.
                var list = WealthPlanManager.GetRecommendedDealings(new QueryCommonCondition
                {
                    Query = HandleJson.SerializeJson(new RecommendedDealingQuery(schemeNumber)),
                    PageIndex = pageIndex,
                    PageSize = pageSize
                }, out total);
                gridPaging.TotalCount = total;
                // Records are replaced, not appended, so moving from page 1 to page 2 shows only
                // page 2's ten rows.
                Records.Clear();
                Records.AddRange(list);
                return true;
            }
            catch (Exception ex)
            {
                var log = "获取历史喊单时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
            return false;
        }
    }
}
