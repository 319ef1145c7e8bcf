/*
 * Adds a menu on top of name-based navigation. Each MainMenuItem gets a command that opens the
 * view named by its Title, GoBackCommand sends a back message, and Activated maps whatever state
 * the host passes into a navigation message. Items set through the property and items added later
 * both get commands. A Title must therefore match a name registered with SetupView or created by
 * CreateView.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 带视图菜单的模块主界面模型：菜单项按标题导航，并可返回上一视图
    /// </summary>
    public abstract class MainViewModelBase<T> : NavigateViewModelBase<T>, IView where T : NavigateMessage, new()
    {
        private ObservableCollection<MainMenuItem> menuItems;
        private bool isShowViewMenu = true;
        private bool isShowBack;
        private RelayCommand goBackCommand;

        public ObservableCollection<MainMenuItem> MenuItems
        {
            get { return menuItems; }
            set
            {
                if (menuItems != null)
                {
                    menuItems.CollectionChanged -= OnMenuItemsChanged;
                }

                menuItems = value;
                if (menuItems != null)
                {
                    menuItems.CollectionChanged += OnMenuItemsChanged;
                    foreach (var item in menuItems)
                    {
                        // Items already in the new collection never raise CollectionChanged, so
                        // they are wired here.
                        SetMenuCommand(item);
                    }
                }

                OnPropertyChanged("MenuItems");
            }
        }

        public bool IsShowViewMenu
        {
            get { return isShowViewMenu; }
            set
            {
                if (isShowViewMenu != value)
                {
                    isShowViewMenu = value;
                    OnPropertyChanged("IsShowViewMenu");
                }
            }
        }

        public bool IsShowBack
        {
            get { return isShowBack; }
            set
            {
                if (isShowBack != value)
                {
                    isShowBack = value;
                    OnPropertyChanged("IsShowBack");
                }
            }
        }

        public ICommand GoBackCommand
        {
            // Created on first access and then reused. The back message needs no target because
            // OnNavigate takes it from the back stack, and with an empty stack nothing happens.
            get { return goBackCommand ?? (goBackCommand = new RelayCommand(para => OnNavigate(new T { IsBack = true }))); }
        }

        /// <summary>
        /// state 为导航消息时转到其目标；否则把 state 交给当前视图；
        /// 尚无当前视图时打开第一个菜单项（或第一个视图）。
        /// </summary>
        public virtual void Activated(object state)
        {
            var message = state as NavigateMessage;
            if (message != null)
            {
                // A message of another NavigateMessage subclass is copied into a new T so this
                // instance can still handle it; only TargetView, State and IsBack are carried
                // over.
                OnNavigate(message as T ?? new T { TargetView = message.TargetView, State = message.State, IsBack = message.IsBack });
                return;
            }

            var target = CurrentViewName;
            if (target == null)
            {
                // Example: in the message module, with no current view and null state,
                // MenuItems[0].Title is 评论, so the comment list opens. Dictionary key order is not
                // guaranteed, so the Views fallback may pick any view.
                target = MenuItems != null && MenuItems.Count > 0 ? MenuItems[0].Title : Views.Keys.FirstOrDefault();
            }

            OnNavigate(new T { TargetView = target, State = state });
        }

        private void OnMenuItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Only additions are handled. Removed items keep their commands, and a Reset from
                // Clear carries no NewItems.
                foreach (MainMenuItem item in e.NewItems)
                {
                    SetMenuCommand(item);
                }
            }
        }

        private void SetMenuCommand(MainMenuItem item)
        {
            if (item.Command == null)
            {
                item.Command = new RelayCommand(para => OnNavigate(new T { TargetView = item.Title }));
            }
        }
    }
}
