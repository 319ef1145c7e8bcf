/*
 * Dialog that submits a recommended trade for the room in RoomId, under the optional scheme
 * number, on behalf of the current user.
 */
using System;
using System.Windows;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.User;
using Privovex.Models.Dashboard;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 向直播间推荐交易
    /// </summary>
    public partial class RecommendDealingWindow
    {
        private readonly string schemeNumber;

        /// <summary>
        /// schemeNumber 为所属的方案号，可为空
        /// </summary>
        public RecommendDealingWindow(string schemeNumber)
        {
            InitializeComponent();
            this.schemeNumber = schemeNumber;
        }

        /// <summary>
        /// Set by the caller; if it is left unset, 0 is sent as the room id.
        /// </summary>
        public int RoomId { get; set; }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Whitespace-only stock text counts as empty and keeps the dialog open; only the stock
            // text is trimmed, while reasons are sent as typed.
            if (string.IsNullOrWhiteSpace(StocksText.Text))
            {
                ConfirmDialog.Ok("请输入推荐的股票。");
                return;
            }
            try
            {
                WealthPlanManager.RecommendDealing(new SubmittedRecommendedDealing
                {
                    RoomId = RoomId,
                    SchemeNumber = schemeNumber,
                    Stocks = StocksText.Text.Trim(),
                    Reasons = ReasonsText.Text,
                    CallerId = CurrentUser.GetInstance.UserId
                });
                // Setting DialogResult closes the dialog with true, and it is reached only when
                // the submit call returns without throwing.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any failure is shown and the dialog stays open, so the user can edit and press
                // OK again.
                MessageBox.Show("推荐交易时，发生错误：" + ex.Message);
            }
        }
    }
}
