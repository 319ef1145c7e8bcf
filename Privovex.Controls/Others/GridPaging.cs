using System;
using System.Windows;
using System.Windows.Controls;

namespace Privovex.Controls.Others
{
    /// <summary>
    /// 分页栏：换页时以（页码，每页条数）调用 ExecuteQueryFunc，返回 true 时显示新页码。
    /// 页码从 1 开始；PageIndex、TotalCount 由界面模型在查询结束后设置，不会引起查询。
    /// </summary>
    public class GridPaging : UserControl
    {
        private readonly TextBlock pageText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 8, 0) };
        private int pageSize = 10;
        private int pageIndex = 1;
        private int totalCount;

        public GridPaging()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(CreateButton("首页", () => 1));
            panel.Children.Add(CreateButton("上一页", () => PageIndex - 1));
            panel.Children.Add(pageText);
            panel.Children.Add(CreateButton("下一页", () => PageIndex + 1));
            panel.Children.Add(CreateButton("末页", () => PageCount));
            Content = panel;
            UpdateText();
        }

        public Func<int, int, bool> ExecuteQueryFunc { get; set; }

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value > 0 ? value : 1;
                UpdateText();
            }
        }

        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                pageIndex = value;
                UpdateText();
            }
        }

        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                UpdateText();
            }
        }

        public int PageCount
        {
            get { return Math.Max(1, (TotalCount + PageSize - 1) / PageSize); }
        }

        /// <summary>
        /// 回到第一页，不查询
        /// </summary>
        public void ResetPageIndex()
        {
            PageIndex = 1;
        }

        private Button CreateButton(string text, Func<int> targetPage)
        {
            var button = new Button { Content = text, Margin = new Thickness(2), Padding = new Thickness(6, 1, 6, 1) };
            button.Click += (sender, e) => GoToPage(targetPage());
            return button;
        }

        private void GoToPage(int index)
        {
            index = Math.Max(1, Math.Min(index, PageCount));
            if (index == PageIndex || ExecuteQueryFunc == null)
            {
                return;
            }

            if (ExecuteQueryFunc(index, PageSize))
            {
                PageIndex = index;
            }
        }

        private void UpdateText()
        {
            pageText.Text = string.Format("第 {0}/{1} 页，共 {2} 条", PageIndex, PageCount, TotalCount);
        }
    }
}
