/*
 * Hosts a forecast list by building a ForecastListViewModel from the paging bar, forecast type and
 * code, and using it as the data context.
 */
using System.Windows;
using Privovex.Utilities.Others;

namespace Privovex.Forecast.Views
{
    public partial class ForecastListControl : NavigateControlBase
    {
        /// <summary>
        /// Callers that omit the arguments get ForecastType.其他 and the code "0204", both passed
        /// unchanged to the view model.
        /// </summary>
        public ForecastListControl(ForecastType forecastType=ForecastType.其他, string code="0204")
        {
            InitializeComponent();
            CurrentForecastListViewModel=new ViewModels.ForecastListViewModel(GridPagingBar,forecastType,code);
            DataContext = CurrentForecastListViewModel;
        }

        public ViewModels.ForecastListViewModel CurrentForecastListViewModel { get; set; }

        private void ForecastListControl_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
