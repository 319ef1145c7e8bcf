/*
 * Wraps a ForecastItem for binding. Most properties read and write straight through to the wrapped
 * model and raise change notifications, while Content and IsFavorite are held in the view model
 * itself. The constructor copies the content and asks FavoriteForecastService whether the item is
 * a favorite. ReplaceCurrentItem refreshes an existing instance from another one, so bound views
 * update in place.
 */
using Privovex.Models.Forecast;
using Privovex.Utilities.Common;
using Privovex.Services;

namespace Privovex.Forecast.ViewModels
{
    public class ForecastItemViewModel : ViewModelBase
    {
        /// <summary>
        /// item must not be null; the favorite flag is looked up once here and is not refreshed
        /// later.
        /// </summary>
        public ForecastItemViewModel(ForecastItem item)
        {
            CurrentForecastItem = item;
            IsFavorite = FavoriteForecastService.IsFavoriteForecastItem(item.Id);
            Content=CurrentForecastItem.Content;
        }

        private ForecastItem CurrentForecastItem { get; set; }

        #region 属性

        public int Id
        {
            get { return CurrentForecastItem.Id; }
        }

        public string Title
        {
            get { return CurrentForecastItem.Title; }
            set
            {
                CurrentForecastItem.Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Stocks
        {
            get { return CurrentForecastItem.Stocks; }
            set
            {
                CurrentForecastItem.Stocks = value;
                OnPropertyChanged("Stocks");
            }
        }

        public string Abstract
        {
            get { return CurrentForecastItem.Abstract; }
            set
            {
                CurrentForecastItem.Abstract = value;
                OnPropertyChanged("Abstract");
            }
        }

        /// <summary>
        /// A separate copy of the content; setting it does not change the wrapped ForecastItem.
        /// </summary>
        private string content;
        public string Content
        {
            get { return content; }
            set
            {
                content=value;
                OnPropertyChanged("Content");
            }
        }

        public long PublishTime
        {
            get { return CurrentForecastItem.PublishTime; }
        }

        public int AddId
        {
            get { return CurrentForecastItem.AddId; }
        }

        public string AddNickname
        {
            get { return CurrentForecastItem.AddNickname; }
        }

        public string AddHeadImage
        {
            get { return CurrentForecastItem.AddHeadImage; }
        }

        public string FirstThumbImage
        {
            get { return CurrentForecastItem.FirstThumbImage; }
        }

        public int Praises
        {
            get { return CurrentForecastItem.Praises; }
            set
            {
                CurrentForecastItem.Praises = value;
                OnPropertyChanged("Praises");
            }
        }

        public int Shares
        {
            get { return CurrentForecastItem.Shares; }
            set
            {
                CurrentForecastItem.Shares = value;
                OnPropertyChanged("Shares");
            }
        }

        /// <summary>
        /// Also written by CommentForecastViewModel.CommentCount after each comment query.
        /// </summary>
        public int Reviews
        {
            get { return CurrentForecastItem.Reviews; }
            set
            {
                CurrentForecastItem.Reviews = value;
                OnPropertyChanged("Reviews");
            }
        }

        public int Favorites
        {
            get { return CurrentForecastItem.Favorites; }
            set
            {
                CurrentForecastItem.Favorites = value;
                OnPropertyChanged("Favorites");
            }
        }

        private bool isFavorite;

        public bool IsFavorite
        {
            get { return isFavorite; }
            set
            {
                isFavorite=value;
                OnPropertyChanged("IsFavorite");
            }
        }

        #endregion


        #region 成员方法

        public void ReplaceCurrentItem(ForecastItemViewModel item)
        {
            // Copies only the changeable fields; Id, Stocks, PublishTime and the author fields
            // stay those of the current item, and each setter raises its own notification.
            Title = item.Title;
            Abstract = item.Abstract;
            Content = item.Content;
            Praises = item.Praises;
            Shares = item.Shares;
            Reviews = item.Reviews;
            Favorites = item.Favorites;
            IsFavorite = item.IsFavorite;
        }

        #endregion
    }
}
