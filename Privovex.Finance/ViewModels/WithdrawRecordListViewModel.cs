/*
 * Supplies the withdrawal-record page. RecordListViewModel handles paging and display, and Query
 * fetches one page of the current user's records from WithdrawApi together with the total count.
 */
using System.Collections.Generic;
using Privovex.Controls.Others;
using Privovex.DataApi.Finance;
using Privovex.DataHub.User;
using Privovex.Models.Finance;
using Privovex.Models.Other;

namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     提现记录视图模型
    /// </summary>
    public class WithdrawRecordListViewModel : RecordListViewModel<WithdrawRecord>
    {
        public WithdrawRecordListViewModel(GridPaging gridPagingBar)
            : base(gridPagingBar, "提现记录")
        {
        }

        protected override List<WithdrawRecord> Query(int pageIndex, int pageSize, out int total)
        {
            var condition = new RequestUserInfo { UserId = CurrentUser.GetInstance.UserId, PageIndex = pageIndex, PageSize = pageSize };
            return WithdrawApi.GetWithdrawRecords(condition, out total);
        }
    }
}
