/*
 * Hosts the forecast area's views, keyed by ForecastsViewType and DashboardViewType names, in a
 * MainViewModelBase driven by ForecastNavigateMessage. The 我的操盘建议 list is built in the
 * constructor, and the other views are built on demand in CreateView. Activated picks the default
 * view from the host type given at construction. OnNavigate checks qualification before the
 * publish view opens and shows or hides the view menu. IsNeedClean asks the publish view whether
 * it may be left.
 */
namespace Privovex.Forecast.ViewModels
{
    using Privovex.Forecast.Others;
    using Privovex.Forecast.Views;
    using Privovex.Models.GlobalDefines;
    using Privovex.Models.Interfaces;
    using Privovex.Models.Other;
    using Privovex.Utilities.Common;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using Privovex.UserCenter.Others;

    public class ForecastsMainViewModel : MainViewModelBase<ForecastNavigateMessage>, ICleanView
    {
        public ForecastsMainViewModel(MainViewType mainViewType = MainViewType.操盘建议)
        {
            // The host type is stored because Activated and OnNavigate read it later.
            CurrentMainViewType = mainViewType;
            this.SetupView(ForecastsViewType.我的操盘建议.ToString(), new ForecastListControl(ForecastType.我发布的, "0204"));
            Init(mainViewType);
        }

        private MainViewType CurrentMainViewType
        {
            get;
            set;
        }

        #region Interface
        /// <summary>
        /// Returns false only when a publish view has been created and refuses to be left;
        /// otherwise it returns true.
        /// </summary>
        public bool IsNeedClean()
        {
            FrameworkElement current;
            if (this.Views.TryGetValue(ForecastsViewType.发布操盘建议.ToString(), out current))
            {
                PublishForecastControl publishForecast = current as PublishForecastControl;
                if (publishForecast != null)
                {
                    if (!publishForecast.CanLeave())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        #region Override Method
        protected override void CreateView(string viewName)
        {
            switch (viewName)
            {
                // Nothing to build, because the constructor has already set up this view.
                case "我的操盘建议":
                    break;
                case "发布操盘建议":
                    this.SetupView(viewName, new PublishForecastControl(false), new PublishForecastViewModel());
                    break;
                // Matches DashboardViewType.操盘建议, the default view that Activated chooses when
                // hosted under 首页.
                case "操盘建议":
                    this.SetupView(viewName, new ForecastListControl(ForecastType.其他, "0204"));
                    break;
                case "操盘建议详情":
                    this.SetupView(viewName, new CommentForecastControl());
                    break;
                case "我收藏的操盘建议":
                    var favorites = new ForecastListControl(ForecastType.我收藏的, "");
                    // 取消收藏时从列表中移除
                    favorites.CurrentForecastListViewModel.NeedUpdateList = true;
                    this.SetupView(viewName, favorites);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Chooses the default view name from CurrentMainViewType. For any type other than 操盘建议 or
        /// 首页, it returns without calling base.Activated.
        /// </summary>
        public override void Activated(object state)
        {
            string forecastview;
            switch (CurrentMainViewType)
            {
                case MainViewType.操盘建议:
                    forecastview = ForecastsViewType.我的操盘建议.ToString();
                    break;
                case MainViewType.首页:
                    forecastview= DashboardViewType.操盘建议.ToString();
                    break;
                default:
                    return;
            }

            // A supplied state is passed on unchanged after CurrentViewName is set to the default.
            // With no state, a navigation message to the default view is built instead.
            if (state != null)
            {
                this.CurrentViewName = forecastview;
            }
            else
            {
                state = new ForecastNavigateMessage(forecastview, null);
            }
            
            base.Activated(state);
        }

        protected override void OnNavigate(ForecastNavigateMessage message)
        {
            // When QualificationHelper.QualificateUserInfo returns false, navigation to the
            // publish view stops before base.OnNavigate runs.
            if (message.TargetView == ForecastsViewType.发布操盘建议.ToString())
            {
                if (!QualificationHelper.QualificateUserInfo())
                {
                    return;
                }
            }

            base.OnNavigate(message);
            ForecastsViewType viewType;
            // The view menu is hidden on the 操盘建议详情 view and whenever the host is 首页.
            if ((Enum.TryParse(message.TargetView, out viewType) && viewType == ForecastsViewType.操盘建议详情) || this.CurrentMainViewType == MainViewType.首页)
            {
                this.IsShowViewMenu = false;
            }
            else
            {
                this.IsShowViewMenu = true;
            }

            // After navigating, the 操盘建议详情 entry is taken out of Views, so a later lookup by that
            // name no longer finds this control.
            if (message.TargetView == ForecastsViewType.操盘建议详情.ToString())
            {
                this.Views.Remove(ForecastsViewType.操盘建议详情.ToString());
            }
        }

        #endregion
        #region Private Common Method
        private void Init(MainViewType mainViewType)
        {
            // Only the 操盘建议 host sets MenuItems here.
            if (mainViewType == MainViewType.操盘建议)
            {
                this.MenuItems = new ObservableCollection<MainMenuItem>()
                {
                    new MainMenuItem
                    {
                        Title = ForecastsViewType.我的操盘建议.ToString()
                    },
                    new MainMenuItem
                    {
                        Title = ForecastsViewType.发布操盘建议.ToString()
                    },
                    new MainMenuItem
                    {
                        Title = ForecastsViewType.我收藏的操盘建议.ToString()
                    }
                };
            }
        }
        #endregion
    }
}
