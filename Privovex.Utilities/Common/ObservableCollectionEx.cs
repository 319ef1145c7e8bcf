/*
 * ObservableCollection that raises its notifications on the thread that created it, with optional
 * sorted insertion. Add and Insert both pass through InsertItem. With a comparer the requested
 * index is ignored and an item lands after every item that compares less than or equal, so equal
 * items keep their arrival order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 可在后台线程修改的集合：变化通知回到创建它的线程（界面线程）上发出。
    /// 给定比较器时按其顺序插入。
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Captured at construction. On a thread with no context it is null, and notifications are
        /// then raised on whichever thread changes the collection.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly IComparer<T> comparer;

        public ObservableCollectionEx(IComparer<T> comparer = null)
        {
            this.comparer = comparer;
        }

        public ObservableCollectionEx(IEnumerable<T> items, IComparer<T> comparer = null)
            : this(comparer)
        {
            AddRange(items);
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            if (comparer != null)
            {
                index = 0;
                // Linear scan: for items 1, 3, 5 and a new 3, the index stops at 2, just after the
                // existing 3.
                while (index < Count && comparer.Compare(this[index], item) <= 0)
                {
                    index++;
                }
            }

            base.InsertItem(index, item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (context == null || context == SynchronizationContext.Current)
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                // Send waits until the handlers have finished on the captured thread.
                context.Send(state => base.OnCollectionChanged(e), null);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (context == null || context == SynchronizationContext.Current)
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                context.Send(state => base.OnPropertyChanged(e), null);
            }
        }
    }
}
