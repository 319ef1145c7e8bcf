/*
 * View model for the publish view; Activated ignores the state it receives.
 */
namespace Privovex.Forecast.ViewModels
{
    using Privovex.Models.Interfaces;
    using Privovex.Utilities.Common;

    public class PublishForecastViewModel : ViewModelBase, IView
    {
        #region Interface
        public void Activated(object state)
        {
        }
        #endregion
    }
}
