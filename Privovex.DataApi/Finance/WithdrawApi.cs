/*
 * Forwards withdrawal, trade record and bank card requests to GenericApi with their ApiDefines
 * codes. Write calls use ResponseWithDetails and return nothing; list calls return items with an
 * out total.
 */
using System.Collections.Generic;
using Privovex.Models.Finance;
using Privovex.Models.Other;

namespace Privovex.DataApi.Finance
{
    public static class WithdrawApi
    {
        /// <summary>
        /// 申请提现
        /// </summary>
        public static void RequestWithdraw(RequestWithdraw data)
        {
            // Any output of ResponseWithDetails is dropped, and the method completes without
            // returning a status.
            GenericApi.ResponseWithDetails(ApiDefines.RequestWithdraw, data);
        }

        #region 交易记录
        /// <summary>
        /// 获取交易记录
        /// </summary>
        public static List<TradeRocord> GetTradeRecords(QueryUserCondition data, out int total)
        {
            // Trade records are queried with QueryUserCondition, while withdraw records and bound
            // cards use RequestUserInfo.
            return GenericApi.GetResponseWithTotal<QueryUserCondition, TradeRocord>
                (ApiDefines.GetTradeRecords, data, out total);
        }
        #endregion

        #region 获取提现记录
        /// <summary>
        /// 获取提现记录
        /// </summary>
        public static List<WithdrawRecord> GetWithdrawRecords(RequestUserInfo data, out int total)
        {
            return GenericApi.GetResponseWithTotal<RequestUserInfo, WithdrawRecord>(ApiDefines.GetWithdrawRecords, data, out total);
        }
        #endregion

        #region <Privovex-Ios>绑定银行卡

        /// <summary>
        /// 绑定银行卡
        /// </summary>
        public static void RequestBindBankCard(RequestBankCardInfo data)
        {
            // Binding and unbinding use separate request types and separate codes, 116150 and
            // 116153, and both go through ResponseWithDetails.
            GenericApi.ResponseWithDetails(ApiDefines.RequestBindBankCard, data);
        }

        #endregion

        #region <Privovex-Ios>解绑银行卡

        /// <summary>
        /// 解绑银行卡
        /// </summary>
        public static void RequestUnbindBankCard(RequestUnbindBankCardInfo data)
        {
            GenericApi.ResponseWithDetails(ApiDefines.RequestUnbindBankCard, data);
        }

        #endregion

        #region 用户绑定的银行卡

        /// <summary>
        /// 用户绑定的银行卡
        /// </summary>
        public static List<BankCarkInfo> GetUserBindedBankCardList(RequestUserInfo data, out int total)
        {
            // total is assigned by GenericApi for the list of bound cards.
            return GenericApi.GetResponseWithTotal<RequestUserInfo, BankCarkInfo>(ApiDefines.GetUserBindedBankCardList, data, out total);
        }

        #endregion
    }
}
