/*
 * Name-based view switcher shared by module screens. Views, with optional view models, are
 * registered through SetupView or lazily through CreateView. Navigation arrives either as a T sent
 * on the default Messenger or as a direct OnNavigate call. OnNavigate resolves the target, lets
 * the current view refuse to leave, updates the history, swaps CurrentView and then calls
 * Activated on the target. Each instance listens until OnDispose unregisters it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 按名称管理一组视图的界面模型：收到 T 类型的导航消息时切换当前视图，
    /// 记住来路以便返回，并把消息的 State 交给目标视图的 IView.Activated；当前视图为 ICleanView 时可拒绝离开。
    /// </summary>
    public abstract class NavigateViewModelBase<T> : ViewModelBase where T : NavigateMessage
    {
        /// <summary>
        /// views and viewModels share keys. viewModels holds null when a view uses its own
        /// DataContext, which every lookup then falls back to.
        /// </summary>
        private readonly Dictionary<string, FrameworkElement> views = new Dictionary<string, FrameworkElement>();
        private readonly Dictionary<string, object> viewModels = new Dictionary<string, object>();
        /// <summary>
        /// Holds the names of earlier views; its top is where the next back message goes.
        /// </summary>
        private readonly Stack<string> backStack = new Stack<string>();
        private string currentViewName;
        private FrameworkElement currentView;

        protected NavigateViewModelBase()
        {
            // Every live instance registered for the same T receives every such message, so two
            // screens sharing a message type both switch.
            Messenger.Default.Register<T>(this, ReceiveMessage);
        }

        protected IDictionary<string, FrameworkElement> Views
        {
            get { return views; }
        }

        public string CurrentViewName
        {
            get { return currentViewName; }
            set
            {
                if (currentViewName != value)
                {
                    currentViewName = value;
                    OnPropertyChanged("CurrentViewName");
                }
            }
        }

        public FrameworkElement CurrentView
        {
            get { return currentView; }
            private set
            {
                if (currentView != value)
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }

        /// <summary>
        /// 首次导航到尚未建立的视图时调用
        /// </summary>
        protected virtual void CreateView(string viewName)
        {
        }

        protected void SetupView(string viewName, FrameworkElement view, object viewModel = null)
        {
            if (viewModel != null)
            {
                view.DataContext = viewModel;
            }

            views[viewName] = view;
            // Stored even when null, so registering a name again drops an earlier view model.
            viewModels[viewName] = viewModel;
        }

        private void ReceiveMessage(T message)
        {
            // 视图只能在界面线程上建立和切换
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                // Invoke blocks the sending thread until navigation has finished on the UI thread.
                dispatcher.Invoke(new Action(() => OnNavigate(message)));
                return;
            }

            OnNavigate(message);
        }

        protected virtual void OnNavigate(T message)
        {
            string target;
            if (message.IsBack)
            {
                if (backStack.Count == 0)
                {
                    return;
                }

                target = backStack.Peek();
            }
            else
            {
                target = message.TargetView;
            }

            if (string.IsNullOrEmpty(target))
            {
                return;
            }

            // 当前视图可以拒绝离开（如有未保存的输入）
            FrameworkElement current;
            // Navigating to the view already shown skips this check. When IsNeedClean returns
            // false the user stays on the current view and the history is untouched.
            if (target != CurrentViewName && CurrentViewName != null && views.TryGetValue(CurrentViewName, out current))
            {
                object currentViewModel;
                viewModels.TryGetValue(CurrentViewName, out currentViewModel);
                var clean = (currentViewModel ?? current.DataContext) as ICleanView;
                if (clean != null && !clean.IsNeedClean())
                {
                    return;
                }
            }

            if (!views.ContainsKey(target))
            {
                // CreateView may call SetupView for this name. If it does not, the next lookup
                // fails and the navigation is dropped silently.
                CreateView(target);
            }

            FrameworkElement view;
            if (!views.TryGetValue(target, out view))
            {
                return;
            }

            // History changes only after the target is known to exist. Example: 评论, then 赞, then
            // back pushes 评论 and then pops it, ending on 评论.
            if (message.IsBack)
            {
                backStack.Pop();
            }
            else if (CurrentViewName != null && CurrentViewName != target)
            {
                backStack.Push(CurrentViewName);
            }

            CurrentViewName = target;
            CurrentView = view;

            object viewModel;
            viewModels.TryGetValue(target, out viewModel);
            var page = (viewModel ?? view.DataContext) as IView;
            if (page != null)
            {
                // Called even when the target is already current, so a message carrying new State
                // refreshes the view in place.
                page.Activated(message.State);
            }
        }

        protected override void OnDispose()
        {
            Messenger.Default.Unregister(this);
            // Disposes each view's model, or its DataContext, once; the views themselves stay
            // registered.
            foreach (var name in views.Keys)
            {
                object viewModel;
                viewModels.TryGetValue(name, out viewModel);
                var disposable = (viewModel ?? views[name].DataContext) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            base.OnDispose();
        }
    }
}
