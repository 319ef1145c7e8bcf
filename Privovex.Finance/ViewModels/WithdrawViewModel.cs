/*
 * Backs the withdrawal form. Activated loads the user's account info and bound cards in a
 * background task and preselects the first card. WithdrawCommand checks the chosen card and the
 * typed amount, then submits a bank-card withdrawal through WithdrawApi in another background
 * task. On success the amount box is cleared and an AccountNavigateMessage switches to the 提现记录
 * page; BindCardCommand navigates to the binding page instead. Every failure is logged and shown
 * in a message box, and the form stays as it was.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Finance;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Finance;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;

namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     提现视图模型：选择已绑定的银行卡，提取不超过余额的金额
    /// </summary>
    public class WithdrawViewModel : ViewModelBase, IView
    {
        /// <summary>
        ///     一次取回的银行卡数
        /// </summary>
        private const int CardPageSize = 100;

        /// <summary>
        /// Holds the raw text from the input box; it is parsed only when withdrawing.
        /// </summary>
        private string amount;

        private ICommand bindCardCommand;

        private UserAccountInfo myUserAccountInfo;

        private BankCarkInfo selectedCard;

        private ICommand withdrawCommand;

        public WithdrawViewModel()
        {
            Cards = new ObservableCollectionEx<BankCarkInfo>();
        }

        /// <summary>
        ///     已绑定的银行卡
        /// </summary>
        public ObservableCollectionEx<BankCarkInfo> Cards { get; private set; }

        /// <summary>
        ///     选中的银行卡
        /// </summary>
        public BankCarkInfo SelectedCard
        {
            get { return selectedCard; }
            set
            {
                selectedCard = value;
                OnPropertyChanged("SelectedCard");
            }
        }

        /// <summary>
        ///     提现金额
        /// </summary>
        public string Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                OnPropertyChanged("Amount");
            }
        }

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
        ///     绑定银行卡命令
        /// </summary>
        public ICommand BindCardCommand => bindCardCommand ?? (bindCardCommand = new RelayCommand(para =>
            Messenger.Default.Send(new AccountNavigateMessage(WithdrawViewType.绑定银行卡.ToString(), null))));

        /// <summary>
        ///     激活：加载余额和已绑定的银行卡
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            Action act = () =>
            {
                try
                {
                    var userId = CurrentUser.GetInstance.UserId;
                    MyUserAccountInfo = UserInfoManager.GetUserAccountInfo(new UserIdInfo { UserId = userId });
                    int total;
                    // A single request with PageSize set to CardPageSize is made, so at most that
                    // many cards can be offered here.
                    var cards = WithdrawApi.GetUserBindedBankCardList(new RequestUserInfo { UserId = userId, PageSize = CardPageSize }, out total);
                    // The list is cleared first so repeated activations replace the cards rather
                    // than append to them.
                    Cards.Clear();
                    Cards.AddRange(cards);
                    // FirstOrDefault leaves SelectedCard null when no card is bound, and
                    // OnWithdraw then stops at its first check.
                    SelectedCard = Cards.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    var msg = "获取账户及银行卡信息时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }
            };
            new ThreadableItemViewModel { TaskAction = act }.Run();
        }

        /// <summary>
        ///     提现：成功后转到提现记录；服务器拒绝时显示其原因
        /// </summary>
        /// <param name="para"></param>
        private void OnWithdraw(object para)
        {
            double value;
            if (SelectedCard == null)
            {
                MessageBox.Show("请先选择银行卡。");
                return;
            }
            // Parsing uses the current culture. For example "150.5" gives 150.5, while "0", "-20"
            // or non-numeric text stop here.
            if (!double.TryParse(Amount, out value) || value <= 0)
            {
                MessageBox.Show("请输入有效的提现金额。");
                return;
            }
            // The request is built on the calling thread before the task starts, so changing the
            // card or amount while it runs does not alter what is sent.
            var request = new RequestWithdraw
            {
                UserId = CurrentUser.GetInstance.UserId,
                Category = WithdrawMode.银行卡,
                CardId = SelectedCard.CardId,
                Amount = value
            };
            Action act = () =>
            {
                try
                {
                    WithdrawApi.RequestWithdraw(request);
                }
                catch (Exception ex)
                {
                    var msg = "提现时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                    return;
                }
                // Cleared only after the request returned without an exception, so a failed
                // attempt keeps the typed amount for another try.
                Amount = string.Empty;
                MessageBox.Show("提现申请已提交。");
                Messenger.Default.Send(new AccountNavigateMessage(AccountViewType.提现记录.ToString(), null));
            };
            new ThreadableItemViewModel { TaskAction = act }.Run();
        }
    }
}
