/*
 * Backs the bank-card binding form. Each activation resets the card being filled in for the
 * current user and, the first time, fills the city and bank lists in a background task.
 * BindCommand runs OnBind, which checks the required fields on the calling thread and then sends
 * the request through WithdrawApi in a background task. On success it sends an
 * AccountNavigateMessage so the account view switches to the 银行卡 page. A failure in either task is
 * logged and shown in a message box, and no navigation happens.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Common;
using Privovex.DataApi.Finance;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Finance;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     绑定银行卡视图模型
    /// </summary>
    public class BindingBankCardViewModel : ViewModelBase, IView
    {
        private ICommand bindCommand;

        private RequestBankCardInfo cardInfo;

        public BindingBankCardViewModel()
        {
            Cities = new ObservableCollectionEx<CityInfo>();
            Banks = new ObservableCollectionEx<BankInfo>();
        }

        /// <summary>
        ///     城市列表
        /// </summary>
        public ObservableCollectionEx<CityInfo> Cities { get; private set; }

        /// <summary>
        ///     银行列表
        /// </summary>
        public ObservableCollectionEx<BankInfo> Banks { get; private set; }

        /// <summary>
        ///     填写中的银行卡信息
        /// </summary>
        public RequestBankCardInfo CardInfo
        {
            get { return cardInfo; }
            set
            {
                cardInfo = value;
                OnPropertyChanged("CardInfo");
            }
        }

        /// <summary>
        ///     绑定命令
        /// </summary>
        public ICommand BindCommand => bindCommand ?? (bindCommand = new RelayCommand(OnBind));

        /// <summary>
        ///     激活：清空表单，首次时加载城市和银行列表
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            // Every activation starts from a fresh request object, so a half-filled form is
            // discarded; the ID type defaults to CredentialsType.身份证.
            CardInfo = new RequestBankCardInfo { UserId = CurrentUser.GetInstance.UserId, Identity = CredentialsType.身份证 };
            // Banks doubles as a loaded flag: once any bank has been added the lists are not
            // fetched again, while an empty result or a failed load lets the next activation try
            // again.
            if (Banks.Count > 0)
            {
                return;
            }
            Action act = () =>
            {
                try
                {
                    Cities.AddRange(CommonApi.GetCityInfo(new IdInfo()));
                    Banks.AddRange(CommonApi.GetBankInfo());
                }
                catch (Exception ex)
                {
                    var msg = "获取城市及银行列表时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }
            };
            // The fetch runs through ThreadableItemViewModel, so Activated returns before the
            // lists are filled.
            new ThreadableItemViewModel { TaskAction = act }.Run();
        }

        /// <summary>
        ///     绑定：成功后转到我的银行卡
        /// </summary>
        /// <param name="para"></param>
        private void OnBind(object para)
        {
            // The request object is captured here, so the background task keeps this instance even
            // if a later activation replaces CardInfo.
            var info = CardInfo;
            // Zero in CityId or BankId counts as not chosen, and whitespace-only text counts as
            // empty.
            if (string.IsNullOrWhiteSpace(info.CardHolder) || string.IsNullOrWhiteSpace(info.CardNumber)
                || string.IsNullOrWhiteSpace(info.IdentityNumber) || info.CityId == 0 || info.BankId == 0)
            {
                MessageBox.Show("请完整填写银行卡信息。");
                return;
            }
            Action act = () =>
            {
                try
                {
                    WithdrawApi.RequestBindBankCard(info);
                }
                catch (Exception ex)
                {
                    var msg = "绑定银行卡时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                    return;
                }
                // Reached only when the request did not throw, because the catch returns before
                // the success message and the navigation.
                MessageBox.Show("银行卡绑定成功。");
                Messenger.Default.Send(new AccountNavigateMessage(AccountViewType.银行卡.ToString(), null));
            };
            new ThreadableItemViewModel { TaskAction = act }.Run();
        }
    }
}
