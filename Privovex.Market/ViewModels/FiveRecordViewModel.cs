/*
 * Represents one price-level row of the five-level order book. Price and Volume raise change
 * notifications on every set, even when the value is unchanged, while Name raises none.
 */
using Privovex.Utilities.Common;

namespace Privovex.Market.ViewModels
{
    /// <summary>
    /// 五档盘口的一行
    /// </summary>
    public class FiveRecordViewModel : ViewModelBase
    {
        private float price;
        private int volume;

        public string Name { get; set; }

        public float Price
        {
            get { return price; }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }

        public int Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                OnPropertyChanged("Volume");
            }
        }
    }
}
