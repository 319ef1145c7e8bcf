/*
 * Navigation message for the forecast module that passes a target view name, a state object and a
 * back flag through to NavigateMessage.
 */
using Privovex.Forecast.Views;
using Privovex.Models.Other;

namespace Privovex.Forecast.Others
{
    public class ForecastNavigateMessage:NavigateMessage
    {
        public ForecastNavigateMessage()
        {
            
        }

        public ForecastNavigateMessage(string targetView, object state, bool isBack = false) : base(targetView, state, isBack)
        {
        }
    }
}
