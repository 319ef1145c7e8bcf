/*
 * Lists the current user's bound bank cards page by page and lets the user unbind one or go to the
 * binding page. RecordListViewModel handles paging, loading and error display, and calls Query for
 * each page. UnbindCommand takes the card from the command parameter and asks for confirmation. It
 * then calls WithdrawApi in a background task and, on success, reloads the page being shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Finance;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Finance;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     我的银行卡视图模型：列出、解绑银行卡，并可转到绑定银行卡
    /// </summary>
    public class MyBankCardListViewModel : RecordListViewModel<BankCarkInfo>
    {
        private ICommand bindCommand;

        private ICommand unbindCommand;

        /// <summary>
        /// The name passed to the base appears in the load-failure message.
        /// </summary>
        public MyBankCardListViewModel(GridPaging gridPagingBar)
            : base(gridPagingBar, "银行卡")
        {
        }

        /// <summary>
        ///     绑定银行卡命令
        /// </summary>
        public ICommand BindCommand => bindCommand ?? (bindCommand = new RelayCommand(para =>
            Messenger.Default.Send(new AccountNavigateMessage(AccountViewType.绑定银行卡.ToString(), null))));

        /// <summary>
        ///     解绑银行卡命令，参数为要解绑的银行卡
        /// </summary>
        public ICommand UnbindCommand => unbindCommand ?? (unbindCommand = new RelayCommand(OnUnbind));

        protected override List<BankCarkInfo> Query(int pageIndex, int pageSize, out int total)
        {
            // Only the current user's cards are requested; the page index and size come straight
            // from the paging bar or from Reload.
            var condition = new RequestUserInfo { UserId = CurrentUser.GetInstance.UserId, PageIndex = pageIndex, PageSize = pageSize };
            return WithdrawApi.GetUserBindedBankCardList(condition, out total);
        }

        /// <summary>
        ///     解绑银行卡
        /// </summary>
        /// <param name="para"></param>
        private void OnUnbind(object para)
        {
            // A parameter that is not a BankCarkInfo, or a cancelled confirmation, ends the
            // command without sending any request.
            var card = para as BankCarkInfo;
            if (card == null || !ConfirmDialog.OkCancel("确定解绑银行卡 " + card.CardNumber + " 吗？"))
            {
                return;
            }
            Action act = () =>
            {
                try
                {
                    WithdrawApi.RequestUnbindBankCard(new RequestUnbindBankCardInfo { UserId = CurrentUser.GetInstance.UserId, CardId = card.CardId });
                }
                catch (Exception ex)
                {
                    var msg = "解绑银行卡时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                    return;
                }
                // Reload fetches the same page index again so the unbound card drops out of the
                // list; it runs only when the unbind call did not throw.
                Reload();
            };
            new ThreadableItemViewModel { TaskAction = act }.Run();
        }
    }
}
