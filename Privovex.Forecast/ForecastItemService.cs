/*
 * Handles user actions on single forecast items. Shared static commands take the raw event
 * arguments or the item passed by a binding, find the ForecastItemViewModel, update its counts
 * locally and send the change through ForecastManager. Opening comments goes to subscribers of
 * NavigateToCommentViewHandler, or to a Messenger navigation message when none are attached.
 * Favoriting always goes through UpdateCurrentForecastItemViewModel; in lists flagged
 * NeedUpdateList it also goes through UpdateForecastItem, which refreshes or drops the matching
 * list entry on a background task. Failures are logged or shown in a message box rather than
 * thrown to the caller.
 */
namespace Privovex.Forecast
{
    using Privovex.Controls.Buttons;
    using Privovex.DataApi.Forecast;
    using Privovex.DataHub.User;
    using Privovex.Forecast.ViewModels;
    using Privovex.Log4net;
    using Privovex.Models.EventArg;
    using Privovex.Models.Forecast;
    using Privovex.Services;
    using Privovex.Utilities.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Threading.Tasks;

    public class ForecastItemService
    {
        #region Public Method

        /// <summary>
        /// Each command is created on the first read of its property and then reused, so every
        /// binding shares the same command instance.
        /// </summary>
        private static RelayCommand commentForecastItemCommand;
        public static System.Windows.Input.ICommand CommentForecastItemCommand
        {
            get
            {
                return commentForecastItemCommand ??
                      (commentForecastItemCommand = new RelayCommand(OnCommentForecastItem));
            }
        }

        private static RelayCommand favoriteForecastItemCommand;
        public static System.Windows.Input.ICommand FavoriteForecastItemCommand
        {
            get
            {
                return favoriteForecastItemCommand ??
                    (favoriteForecastItemCommand = new RelayCommand(OnFavoriteForecastItem));
            }
        }

        private static RelayCommand praiseForecastItemCommand;
        public static System.Windows.Input.ICommand PraiseForecastItemCommand
        {
            get
            {
                return praiseForecastItemCommand ??
                    (praiseForecastItemCommand = new RelayCommand(OnPraiseForecastItem));
            }
        }

        private static RelayCommand deleteForecastItemCommand;
        public static System.Windows.Input.ICommand DeleteForecastItemCommand
        {
            get
            {
                return deleteForecastItemCommand ??
                    (deleteForecastItemCommand = new RelayCommand(OnDeleteForecastItem));
            }
        }

        /// <summary>
        /// Backing delegate for NavigateToCommentViewHandler. OnCommentForecastItem checks it for
        /// null to choose between raising the event and sending a Messenger message.
        /// </summary>
        private static EventHandler<GenericEventArgs<ForecastItemViewModel>> NavigateToCommentEvent;

        public static event EventHandler<GenericEventArgs<ForecastItemViewModel>> NavigateToCommentViewHandler
        {
            // Lock-free add: combine the handler with a snapshot of the field, then store the
            // result only if the field still holds that snapshot. If another thread changed it in
            // between, CompareExchange returns the newer value and the loop retries with it, so no
            // concurrent subscription is lost.
            add
            {
                EventHandler<GenericEventArgs<ForecastItemViewModel>> handler = NavigateToCommentEvent;
                EventHandler<GenericEventArgs<ForecastItemViewModel>> currentHandler;
                do
                {
                    currentHandler = handler;
                    EventHandler<GenericEventArgs<ForecastItemViewModel>> tempHandler =
                        (EventHandler<GenericEventArgs<ForecastItemViewModel>>)Delegate.Combine(currentHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref NavigateToCommentEvent, tempHandler, currentHandler);
                } while (handler != currentHandler);
            }
            // Same retry loop as add, but using Delegate.Remove. Removing a handler that isn't
            // attached leaves the delegate unchanged.
            remove
            {
                EventHandler<GenericEventArgs<ForecastItemViewModel>> handler = NavigateToCommentEvent;
                EventHandler<GenericEventArgs<ForecastItemViewModel>> currentHandler;
                do
                {
                    currentHandler = handler;
                    EventHandler<GenericEventArgs<ForecastItemViewModel>> tempHandler =
                        (EventHandler<GenericEventArgs<ForecastItemViewModel>>)Delegate.Remove(currentHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref NavigateToCommentEvent, tempHandler, currentHandler);
                } while (handler != currentHandler);
            }
        }
        #endregion

        #region Command Execute Method
        /// <summary>
        /// Accepts either mouse-button event arguments from a ListBox, taking its selected item, or
        /// the item view model itself. Any other argument leaves the item null, and nothing
        /// happens.
        /// </summary>
        private static void OnCommentForecastItem(object para)
        {
            try
            {
                ForecastItemViewModel forecastItemViewModel;
                EventToCommandArgs<System.Windows.Input.MouseButtonEventArgs> eventArgs = para as EventToCommandArgs<System.Windows.Input.MouseButtonEventArgs>;
                if (eventArgs != null)
                {
                    var listBox = eventArgs.Sender as System.Windows.Controls.ListBox;
                    forecastItemViewModel = listBox.SelectedItem as ForecastItemViewModel;
                }
                else
                {
                    forecastItemViewModel = para as ForecastItemViewModel;
                }

                if (forecastItemViewModel != null)
                {
                    if (NavigateToCommentEvent != null)
                    {
                        // Raised with a null sender, so subscribers get the item only through the
                        // event arguments.
                        NavigateToCommentEvent(null, new GenericEventArgs<ForecastItemViewModel>(forecastItemViewModel));
                    }
                    else
                    {
                        // With no subscribers, navigation to the 操盘建议详情 view is requested through
                        // the default Messenger, passing the item along with the view name.
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<Others.ForecastNavigateMessage>(
                            new Others.ForecastNavigateMessage(ForecastsViewType.操盘建议详情.ToString(), forecastItemViewModel));
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged here, while the other actions show a message box.
                Log4NetLogger.GetInstance.Logger.Error("打开操盘建议的评论时，发生错误:" + exception.Message);
            }
        }

        private static void OnFavoriteForecastItem(object para)
        {
            try
            {
                ForecastItemViewModel forecastItemViewModel = null;
                EventToCommandArgs<RoutedEventArgs> eventArgs = para as EventToCommandArgs<RoutedEventArgs>;
                if (eventArgs != null)
                {
                    // The item comes from the button's DataContext, while the Tag may carry the
                    // list view model that shows it.
                    var imageButton = eventArgs.Sender as ImageButton;
                    forecastItemViewModel = imageButton.DataContext as ForecastItemViewModel;
                    var model = imageButton.Tag as ForecastListViewModel;
                    // Only lists with NeedUpdateList set, such as the 我收藏的操盘建议 list, get the
                    // follow-up list update; elsewhere the item is only toggled.
                    if (model != null && model.NeedUpdateList)
                    {
                        // The toggle is applied first, so the background task's IsFavorite check
                        // sees the new state.
                        UpdateCurrentForecastItemViewModel(ref forecastItemViewModel);
                        // In delete mode the entry is removed after the background fetch if the
                        // item is no longer a favorite.
                        UpdateForecastItem(forecastItemViewModel, model.ForecastItems, true);
                        return;
                    }
                }

                // Reached in every other case. If the argument wasn't routed event arguments, the
                // item is still null and the call does nothing.
                UpdateCurrentForecastItemViewModel(ref forecastItemViewModel);
            }
            catch (Exception exception)
            {

                MessageBox.Show("收藏操盘建议时，发生错误:" + exception.Message);
            }
        }

        private static void OnPraiseForecastItem(object para)
        {
            try
            {
                EventToCommandArgs<RoutedEventArgs> eventArgs = para as EventToCommandArgs<RoutedEventArgs>;
                if (eventArgs != null)
                {
                    var imageButton = eventArgs.Sender as ImageButton;
                    // Unlike favoriting, praise reads the item from the button's Tag.
                    ForecastItemViewModel forecastItemViewModel = imageButton.Tag as ForecastItemViewModel;

                    if (forecastItemViewModel != null)
                    {
                        // The count rises locally before the server call. If the call throws, the
                        // raised count stays and the error is shown.
                        forecastItemViewModel.Praises += 1;
                        // Sent for the current user with the fixed Category 1.
                        ForecastManager.PraiseOrShareForecast(new ForecastPraiseOrShare {
                            Id = forecastItemViewModel.Id,
                            Category =1,
                            UserId = CurrentUser.GetInstance.UserId
                        });
                    }
                }
            }
            catch (Exception exception)
            {

                MessageBox.Show("对操盘建议点赞时，发生错误:" + exception.Message);
            }
        }

        private static void OnDeleteForecastItem(object para)
        {
            try
            {
                EventToCommandArgs<RoutedEventArgs> eventArgs = para as EventToCommandArgs<RoutedEventArgs>;
                if (eventArgs != null)
                {
                    var imageButton = eventArgs.Sender as ImageButton;
                    ForecastItemViewModel forecastItemViewModel = imageButton.Tag as ForecastItemViewModel;

                    if (forecastItemViewModel != null)
                    {
                        // Cancelling the dialog returns before anything is deleted or removed.
                        if (!ConfirmDialog.OkCancel("这将删除该操盘建议，而且不可恢复，确定要删除吗?", MessageBoxImage.Question))
                        {
                            return;
                        }

                        // The owning list is found through the nearest ListBox ancestor's
                        // DataContext, because the button's Tag holds the item.
                        ForecastListViewModel listViewModel = imageButton.GetParentControl<System.Windows.Controls.ListBox>().DataContext as ForecastListViewModel;
                        // The server-side delete runs before the local removal, so an exception
                        // here leaves the list as it was.
                        ForecastManager.DeleteForecast(forecastItemViewModel.Id);
                        if (listViewModel != null)
                        {
                          // Removes entries whose Id matches the deleted item.
                          for (int i = 0; i < listViewModel.ForecastItems.Count; i++)
                          {
                              var view = listViewModel.ForecastItems[i];
                              if (view.Id == forecastItemViewModel.Id)
                              {
                                  listViewModel.ForecastItems.RemoveAt(i);
                                }
                          }
                        }
                }
            }
            }
            catch (Exception exception)
            {

                MessageBox.Show("对操盘建议点赞时，发生错误:" + exception.Message);
            }
        }

        #endregion


        #region Private Common Method

        /// <summary>
        /// Returns at once, because the fetch and list change happen later on a task started with
        /// Task.Factory.StartNew, so the caller cannot see when they finish. Does nothing if data
        /// isn't a ForecastItemViewModel or list is null.
        /// </summary>
        public static void UpdateForecastItem(object data, System.Collections.ObjectModel.ObservableCollection<ForecastItemViewModel> list, bool deleteMode=false)
        {
            var forecast = data as ForecastItemViewModel;
            if (forecast == null || list == null)
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The item is fetched from ForecastManager by Id on the background task,
                    // before the list is searched, in both modes.
                    ForecastItem current = ForecastManager.GetForecast(forecast.Id);
                    // Only the first entry with the same Id is touched.
                    var view = list.FirstOrDefault(f=>f.Id == forecast.Id);
                    if (view != null)
                    {
                        if(deleteMode)
                        {
                            // An unfavorited item is removed from the list; a favorited one stays.
                            if (!forecast.IsFavorite)
                            {
                                // The bound list is changed on the UI thread.
                                Application.Current.Dispatcher.Invoke(new Action(() => list.Remove(view)));
                            }
                        }
                        else
                        {
                            // Outside delete mode, the entry is refreshed from a new view model
                            // built on the fetched item.
                            view.ReplaceCurrentItem(new ForecastItemViewModel(current));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures are only logged, and the list is left as it was.
                    string message = "获取操盘建议时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(message);
                }
            });
        }

        /// <summary>
        /// Toggles the favorite flag and adjusts Favorites to match. It then sends the new state
        /// both to FavoriteForecastService and to ForecastManager for the current user, with Flag 1
        /// for favorited and 0 otherwise.
        /// </summary>
        private static void UpdateCurrentForecastItemViewModel(ref ForecastItemViewModel forecastItemViewModel)
        {
            try
            {
                if (forecastItemViewModel != null)
                {
                    forecastItemViewModel.IsFavorite = !forecastItemViewModel.IsFavorite;
                    if (forecastItemViewModel.IsFavorite)
                    {
                        forecastItemViewModel.Favorites += 1;
                    }
                    else
                    {
                        forecastItemViewModel.Favorites -= 1;
                    }

                    // Keeps the count at least 0. For example, Favorites 0 with IsFavorite true
                    // toggles to false, drops to -1 and is reset to 0.
                    if (forecastItemViewModel.Favorites < 0)
                    {
                        forecastItemViewModel.Favorites = 0;
                    }

                    // The local flag and count have already changed when these calls run, so a
                    // failure leaves the view showing the new state while the error is logged and
                    // shown.
                    FavoriteForecastService.UpdateFavoriteForecasts(new List<int> { forecastItemViewModel.Id }, forecastItemViewModel.IsFavorite);
                    ForecastManager.FavoriteForecast(new ForecastFavorite
                    {
                        ItemId = forecastItemViewModel.Id,
                        Flag = forecastItemViewModel.IsFavorite ? 1 : 0,
                        Category = 2,
                        UserId = CurrentUser.GetInstance.UserId
                    });
                }
            }
            catch (Exception exception)
            {
                string message = "收藏操盘建议时，发生错误:" + exception.Message;
                Log4NetLogger.GetInstance.Logger.Error(message);

                MessageBox.Show(message);
            }
        }

        #endregion

    }
}
