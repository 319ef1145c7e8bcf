using System.Collections.Specialized;

namespace Privovex.Controls.ListView
{
    /// <summary>
    /// 新增项目时滚动到最后一项的列表
    /// </summary>
    public class AutoScrollingListView : System.Windows.Controls.ListView
    {
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Add && Items.Count > 0)
            {
                ScrollIntoView(Items[Items.Count - 1]);
            }
        }
    }
}
