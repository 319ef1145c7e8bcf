/*
 * Declares five NavigateMessage subclasses with identical data, one per dashboard module or tab
 * area. Only their types differ. This lets a sender such as Messenger.Default.Send target one
 * module's navigation without reaching the others.
 */
using Privovex.Models.Other;

namespace Privovex.Dashboard.Others
{
    /// <summary>
    /// 财富计划模块切换视图的消息
    /// </summary>
    public class WealthPlanNavigateMessage : NavigateMessage
    {
        /// <summary>
        /// The parameterless form leaves every NavigateMessage field at its base default.
        /// </summary>
        public WealthPlanNavigateMessage()
        {
        }

        /// <summary>
        /// All arguments pass to NavigateMessage unchanged. isBack defaults to false when only
        /// target and state are given.
        /// </summary>
        public WealthPlanNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }

    /// <summary>
    /// 其他合作方模块切换视图的消息
    /// </summary>
    public class OtherPartnersViewNavigateMessage : NavigateMessage
    {
        public OtherPartnersViewNavigateMessage()
        {
        }

        public OtherPartnersViewNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }

    /// <summary>
    /// 订单管理模块切换视图的消息
    /// </summary>
    public class PlanOrderNavigateMessage : NavigateMessage
    {
        public PlanOrderNavigateMessage()
        {
        }

        public PlanOrderNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }

    /// <summary>
    /// 投顾认证模块切换视图的消息
    /// </summary>
    public class UserCertificationNavigateMessage : NavigateMessage
    {
        public UserCertificationNavigateMessage()
        {
        }

        public UserCertificationNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }

    /// <summary>
    /// 财富计划详情的标签页切换的消息
    /// </summary>
    public class WealthPlanDetailsNavigateMessage : NavigateMessage
    {
        public WealthPlanDetailsNavigateMessage()
        {
        }

        public WealthPlanDetailsNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }
}
