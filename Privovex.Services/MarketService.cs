/*
 * Offers a shared, lazily created command that asks the user to confirm and then opens a stock's
 * market view. Navigation goes through the replaceable NavigateToStockInfoView delegate, which
 * does nothing until it is assigned.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Privovex.DataHub.General;
using Privovex.Utilities.Common;

namespace Privovex.Services
{
    public class MarketService
    {
        public static Action<string> NavigateToStockInfoView = param => { };

        private static RelayCommand navigateToMarketCommand;

        public static ICommand NavigateToMarketCommand
        {
            get { return navigateToMarketCommand ?? (navigateToMarketCommand = new RelayCommand(OnNavigateToMarket)); }
        }

        public static void OnNavigateToMarket(object para)
        {
            // A null parameter is ignored. Otherwise its string form is the stock code, used in
            // the prompt next to the name from StockHelper and as the navigation argument, and
            // navigation only runs if the user confirms.
            if (para == null)
                return;
            var code = para.ToString();
            string content = "将导航到\"" + StockHelper.GetStockName(code) + "(" + code + ")\"的行情页面。确定要继续吗?";
            if (ConfirmDialog.OkCancel(content, MessageBoxImage.Question))
            {
                NavigateToStockInfoView(para.ToString());
            }
        }
    }
}
