/*
 * Holds a plan's reasons text for the 理由 tab; it is set once from the constructor and has no
 * activation work.
 */
using Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails;
using Privovex.Models.Dashboard;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using Privovex.UserCenter.Others;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    internal class WealthPlanRemarksViewModel : ViewModelBase, IView
    {
        private string reasons;

        public WealthPlanRemarksViewModel(string reasons)
        {
            Reasons = reasons;
        }

        public string Reasons
        {
            get
            {
                return reasons;
            }
            set
            {
                // Unlike the other view models here, it raises a change notification even when the
                // value is the same.
                reasons = value;
                OnPropertyChanged("Reasons");
            }
        }

        public void Activated(object state)
        {
        }
    }
}
