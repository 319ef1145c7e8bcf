/*
 * Backs the form for publishing a wealth plan. Bound properties hold what the user entered, and
 * two commands act on it: one adds a stock code to the comma-separated Stocks list, the other
 * submits the plan. Submitting runs ValidateData first, which parses Periods and Price into
 * private fields. OnUpdateWealthPlan then builds a WealthPlanBaseInfo from those parsed values and
 * the bound fields, and sends it through WealthPlanManager. After that it clears the form with
 * ResetData and sends a messenger request to show the 我的财富计划 view. Any exception on that path is
 * logged and shown, not rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.General;
using Privovex.DataHub.User;
using Privovex.Dashboard.Others;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using Privovex.UserCenter.Others;
using GalaSoft.MvvmLight.Messaging;

namespace Privovex.Dashboard.ViewModels.WealthPlan
{
    public class PublishWealthPlanViewModel : ViewModelBase, IView
    {
        private readonly RelayCommand addStockCommand;
        private readonly RelayCommand updateWealthPlanCommand;
        private ChargeType chargeType;
        private string currentStock;
        private float expectProfit;
        private string periods;
        private string price;
        private int property;
        private string reasons;
        private DateTime startDay;
        private string stocks;
        private string title;
        /// <summary>
        /// Set by ValidateData's parse and read only when the plan is built; actualPrice is
        /// refreshed only when ChargeType is 收费.
        /// </summary>
        private float actualPrice;
        private int actualPeriods;

        /// <summary>
        /// AllStocks is a copy of GlobalData.AutoCompleteEntryList taken when the form is built.
        /// StartDay starts as today at midnight, the same value ResetData restores.
        /// </summary>
        public PublishWealthPlanViewModel()
        {
            AllStocks = new ObservableCollection<AutoCompleteEntry>(GlobalData.AutoCompleteEntryList);
            StartDay = DateTime.Now.Date;
            addStockCommand = new RelayCommand(OnAddStock);
            updateWealthPlanCommand = new RelayCommand(OnUpdateWealthPlan);
        }

        /// <summary>
        /// This is the key under which WealthPlanMainViewModel registers this form and its menu
        /// entry, so it must match the 发布财富计划 name used for navigation.
        /// </summary>
        public static readonly string ViewName = WealthPlanViewType.发布财富计划.ToString();

        public ObservableCollection<AutoCompleteEntry> AllStocks { get; set; }

        public ICommand AddStockCommand
        {
            get
            {
                return addStockCommand;
            }
        }

        public ICommand UpdateWealthPlanCommand
        {
            get
            {
                return updateWealthPlanCommand;
            }
        }

        /// <summary>
        /// Raises no change notification. It is sent as the plan Id and set back by ResetData.
        /// </summary>
        public int Id { get; set; }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public float ExpectProfit
        {
            get
            {
                return expectProfit;
            }
            set
            {
                // Changes of 0.01 or less are ignored. For example, going from 5.0 to 5.005 keeps
                // 5.0 and raises no notification.
                if (Math.Abs(expectProfit - value) > 0.01)
                {
                    expectProfit = value;
                    OnPropertyChanged("ExpectProfit");
                }
            }
        }

        public DateTime StartDay
        {
            get
            {
                return startDay;
            }
            set
            {
                if (startDay != value)
                {
                    startDay = value;
                    OnPropertyChanged("StartDay");
                }
            }
        }

        /// <summary>
        /// Free text bound to the form. It must parse as an int in ValidateData before a plan can
        /// be sent.
        /// </summary>
        public string Periods
        {
            get
            {
                return periods;
            }
            set
            {
                if (periods != value)
                {
                    periods = value;
                    OnPropertyChanged("Periods");
                }
            }
        }

        public ChargeType ChargeType
        {
            get
            {
                return chargeType;
            }
            set
            {
                if (chargeType != value)
                {
                    chargeType = value;
                    OnPropertyChanged("ChargeType");
                }
            }
        }

        public int Property
        {
            get
            {
                return property;
            }
            set
            {
                if (property != value)
                {
                    property = value;
                    OnPropertyChanged("Property");
                }
            }
        }

        /// <summary>
        /// Text of the price. It is parsed only for paid plans, and ResetData writes back the
        /// float's ToString form.
        /// </summary>
        public string Price
        {
            get
            {
                return price;
            }
            set
            {
                if (price != value)
                {
                    price = value;
                    OnPropertyChanged("Price");
                }
            }
        }

        public string CurrentStock
        {
            get
            {
                return currentStock;
            }
            set
            {
                if (currentStock != value)
                {
                    currentStock = value;
                    OnPropertyChanged("CurrentStock");
                }
            }
        }

        /// <summary>
        /// Comma-separated stock codes, for example "600000,000001". It is filled by AddStock or
        /// OnAddStock, or typed directly.
        /// </summary>
        public string Stocks
        {
            get
            {
                return stocks;
            }
            set
            {
                if (stocks != value)
                {
                    stocks = value;
                    OnPropertyChanged("Stocks");
                }
            }
        }

        public string Reasons
        {
            get
            {
                return reasons;
            }
            set
            {
                if (reasons != value)
                {
                    reasons = value;
                    OnPropertyChanged("Reasons");
                }
            }
        }

        public void Activated(object state)
        {
        }

        /// <summary>
        /// Appends code unless it is already present. With Stocks "600000", adding "000001" gives
        /// "600000,000001", and adding "600000" again leaves it unchanged. Only the whole string is
        /// trimmed, so items are compared exactly as split.
        /// </summary>
        public void AddStock(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            if (string.IsNullOrEmpty(Stocks))
            {
                Stocks = code;
                return;
            }
            var list = Stocks.Trim().Split(',').ToList();
            if (list.Contains(code))
            {
                return;
            }
            list.Add(code);
            Stocks = string.Join(",", list);
        }

        /// <summary>
        /// Same rule as AddStock, applied to the CurrentStock picked in the form. Null or empty
        /// input does nothing.
        /// </summary>
        private void OnAddStock(object para)
        {
            if (string.IsNullOrEmpty(CurrentStock))
            {
                return;
            }
            if (string.IsNullOrEmpty(Stocks))
            {
                Stocks = CurrentStock;
                return;
            }
            var list = Stocks.Trim().Split(',').ToList();
            if (list.Contains(CurrentStock))
            {
                return;
            }
            list.Add(CurrentStock);
            Stocks = string.Join(",", list);
        }

        /// <summary>
        /// Validation must succeed first, because it fills actualPeriods and actualPrice; on
        /// failure the first error is shown and nothing is sent.
        /// </summary>
        private void OnUpdateWealthPlan(object para)
        {
            try
            {
                string error;
                if (!ValidateData(out error))
                {
                    MessageBox.Show(error);
                    return;
                }
                // Periods and Price come from the values ValidateData has just parsed, not from
                // the bound text; a plan that is not paid sends price 0. Property carries the
                // ChargeType as an int.
                var command = new WealthPlanBaseInfo
                {
                    Id = Id,
                    Title = Title,
                    ExpectProfit = ExpectProfit,
                    StartDay = Time.DateTimeToUnixLong(StartDay),
                    Periods = actualPeriods,
                    Property = (int) ChargeType,
                    Price = ChargeType == ChargeType.收费 ? actualPrice : 0,
                    Stocks = Stocks,
                    Reasons = Reasons,
                    MakerId = CurrentUser.GetInstance.UserId
                };
                // If this throws, the form keeps its entries and the catch below logs and shows
                // the error.
                WealthPlanManager.UpdateWealthPlan(command);
                // Clears the form by loading a fresh WealthPlanBaseInfo that carries only today's
                // date, so every other field takes that object's defaults.
                ResetData(new WealthPlanBaseInfo
                {
                    StartDay = Time.DateTimeToUnixLong(DateTime.Now.Date)
                });
                // MessageBox.Show blocks, so navigation happens only after the user dismisses the
                // dialog.
                MessageBox.Show("财富计划发布成功。确定后将跳转到财富计划列表。");
                // Asks the host, through the MVVM Light messenger, to switch to the 我的财富计划 list.
                Messenger.Default.Send(new WealthPlanNavigateMessage(WealthPlanViewType.我的财富计划.ToString(), true, false));
            }
            catch (Exception ex)
            {
                var log = string.Format("更新财富计划时，发生错误:{0}", ex.Message);
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: title, periods, charge type,
        /// price (paid plans only), then stocks. Periods "30" passes and sets actualPeriods to 30;
        /// "30天" or an empty value fails.
        /// </summary>
        private bool ValidateData(out string error)
        {
            error = string.Empty;
            // A title made only of spaces counts as empty.
            if (string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Title.Trim()))
            {
                error = "计划名称的内容不能为空！";
                return false;
            }
            if (!int.TryParse(Periods, out actualPeriods))
            {
                error = "有效期必须输入一个有效的天数！";
                return false;
            }
            if (ChargeType == ChargeType.未知)
            {
                error = "请选择一个收费方式！";
                return false;
            }
            if (ChargeType == ChargeType.收费 && !float.TryParse(Price, out actualPrice))
            {
                error = "必须输入一个有效的价格！";
                return false;
            }
            if (string.IsNullOrEmpty(Stocks))
            {
                error = "请填写股票组合，每个股票之间用符号(,)隔开！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies every form field from baseInfo, turning the Unix time back into a DateTime and
        /// the int Property back into a ChargeType. Each setter raises its own change notification.
        /// </summary>
        private void ResetData(WealthPlanBaseInfo baseInfo)
        {
            Id = baseInfo.Id;
            Title = baseInfo.Title;
            StartDay = Time.UnixLongToDateTime(baseInfo.StartDay);
            Periods = baseInfo.Periods.ToString();
            ChargeType = (ChargeType) baseInfo.Property;
            Price = baseInfo.Price.ToString();
            Stocks = baseInfo.Stocks;
            Reasons = baseInfo.Reasons;
        }
    }
}
