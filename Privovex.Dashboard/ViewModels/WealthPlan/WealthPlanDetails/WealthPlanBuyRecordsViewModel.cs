/*
 * Shows one plan's purchase records, one page of 10 at a time, in a view-supplied GridPaging
 * control. The control is given ExecuteQuery as its query callback, so page changes in the control
 * and the first load on activation both go through the same method. That method fetches a page
 * from WealthPlanManager for the plan's serial number, stores the total count on the control and
 * replaces the bound Records collection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails;
using Privovex.DataApi.Dashboard;
using Privovex.Controls.Others;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    internal class WealthPlanBuyRecordsViewModel : ViewModelBase, IView
    {
        /// <summary>
        /// Sent both to the paging control and with every request, so both sides agree on the page
        /// size.
        /// </summary>
        private const int PageSize = 10;

        public WealthPlanBuyRecordsViewModel(GridPaging gridPagingBar, string schemeNumber)
        {
            CurrentGridPagingControl = gridPagingBar;
            // The serial number, not the numeric plan id, filters this query.
            PlanSerialId = schemeNumber;
            InitPaging();
            Records = new ObservableCollectionEx<WealthPlanBuyRecord>();
        }

        public ObservableCollectionEx<WealthPlanBuyRecord> Records { get; set; }

        private string PlanSerialId { get; set; }

        /// <summary>
        /// Every activation reloads from page 1.
        /// </summary>
        public void Activated(object state)
        {
            UpdateCurrentListData(true);
        }

        private GridPaging CurrentGridPagingControl { get; set; }

        private int CurrentPageIndex { get; set; }

        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            // From here on the control calls ExecuteQuery itself whenever the user picks a page.
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        private void UpdateCurrentListData(bool isFirst = false)
        {
            var pageIndex = isFirst ? 1 : CurrentPageIndex;
            // Queued on the control's dispatcher, so the load runs on the UI thread after the
            // current work finishes and Records can be changed there.
            CurrentGridPagingControl.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ExecuteQuery(pageIndex, PageSize))
                {
                    // Brings the control's page display back in line after a successful load. A
                    // failed load leaves it as it was.
                    CurrentGridPagingControl.ResetPageIndex();
                }
            }));
        }

        /// <summary>
        /// Returns true on success. On any exception it logs, shows the message and returns false,
        /// leaving Records and the page index unchanged.
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            try
            {
                int totalCount;
                var list = WealthPlanManager.GetWealthPlanBuyRecords(new QueryCommonCondition
                {
                    Query =
                        HandleJson.SerializeJson(new RecommendedDealingQuery(PlanSerialId)),
                    PageIndex = pageIndex,
                    PageSize = pageSize
                }, out totalCount);
                CurrentGridPagingControl.TotalCount = totalCount;
                CurrentPageIndex = pageIndex;
                Records.Clear();
                // Records is cleared and refilled instead of replaced, so the view's binding keeps
                // the same collection.
                Records.AddRange(list);
                return true;
            }
            catch (Exception ex)
            {
                var log = string.Format("获取财富计划购买记录时，发生错误：{0}", ex.Message);
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
            return false;
        }
    }
}
