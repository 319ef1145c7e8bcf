/*
 * Defines navigation messages that name a target view, an optional state object and whether the
 * move goes back. It also defines a shutdown message that carries the current main view name. Each
 * subclass of NavigateMessage is a distinct type with the same payload, so listeners can tell by
 * type alone which part of the interface a request is meant for. Only AccountNavigateMessage
 * exposes the back flag; the other subclasses always pass false.
 */
namespace Privovex.Models.Other
{
    /// <summary>
    /// 导航同学界面的消息
    /// </summary>
    public class NavigateMessage
    {
        /// <summary>
        /// Leaves TargetView and State null and IsBack false; the property setters fill it
        /// afterwards.
        /// </summary>
        public NavigateMessage()
        {
        }

        /// <summary>
        /// State and the back flag are optional, so NavigateMessage("X") means a forward move to X
        /// with no state.
        /// </summary>
        public NavigateMessage(string targetView, object state = null, bool isBack = false)
        {
            TargetView = targetView;
            IsBack = isBack;
            State = state;
        }

        public string TargetView { get; set; }
        public bool IsBack { get; set; }
        public object State { get; set; }
    }


    /// <summary>
    /// 关闭主窗体消息
    /// </summary>
    public class ShuttingDownMessage
    {
        public ShuttingDownMessage(string viewName)
        {
            CurrentViewName = viewName;
        }

        /// <summary>
        /// 当前主界面的名称
        /// </summary>
        public string CurrentViewName { get; set; }
    }

    /// <summary>
    /// 通知主界面进行切换状态的消息
    /// </summary>
    public class MainNoticeNavigateMessage : NavigateMessage
    {
        public MainNoticeNavigateMessage(string targetView, object state)
            : base(targetView, state)
        {
        }
    }

    /// <summary>
    /// 通知主界面"交易/云学堂/个股详情/广播室等"界面进行切换状态的消息
    /// </summary>
    public class MainViewNavigateMessage : NavigateMessage
    {
        public MainViewNavigateMessage(string targetView, object state)
            : base(targetView, state)
        {
        }
    }

    /// <summary>
    /// 通知（从"交易界面切换后到个股详情界面等子界面"）主界面"交易/云学堂/个股详情/广播室等"界面进行切换状态的消息
    /// </summary>
    public class NavigateToStockNavigateMessage : NavigateMessage
    {
        public NavigateToStockNavigateMessage(string targetView, object state)
            : base(targetView, state)
        {
        }
    }

    /// <summary>
    /// 通知交易界面"交易/云学堂/个股详情/广播室等"界面进行切换状态的消息
    /// </summary>
    public class DashboardViewNavigateMessage : NavigateMessage
    {
        public DashboardViewNavigateMessage(string targetView, object state)
            : base(targetView, state)
        {
        }
    }


    /// <summary>
    /// 在开户界面中，通知子窗口进行切换状态的消息
    /// </summary>
    public class AccountNavigateMessage : NavigateMessage
    {
        public AccountNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }

        /// <summary>
        /// Lets an account navigation message be created empty and filled through its properties.
        /// </summary>
        public AccountNavigateMessage()
        {
        }
    }

    /// <summary>
    /// 通知加入开课（正在进行）列表二级界面进行切换的消息
    /// </summary>
    public class OngoingCourseNavigateMessage : NavigateMessage
    {
        public OngoingCourseNavigateMessage(string targetView, object state)
            : base(targetView, state)
        {
        }
    }
}
