/*
 * Activated finds the plan from its state and fetches its details for the current user. It then
 * replaces Part with a new tab view model, disposing the old one, and activates it. ManageCommand
 * sends the chosen WealthPlanManageType as the plan's status. A delete then sends a navigation
 * message. Other types write the status into Details and re-raise its change. Both paths log
 * failures and show them in a message box, and disposal releases Part.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Dashboard.Others;
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.WealthPlan
{
    /// <summary>
    /// 财富计划详情：计划概要、各标签页（WealthPlanDetailsPartViewModel），以及管理区（暂停、开通、删除自己的计划）
    /// </summary>
    public class WealthPlanDetailsViewModel : ViewModelBase, IView
    {
        public static readonly string ViewName = WealthPlanViewType.财富计划详情.ToString();

        /// <summary>
        /// Fully qualified because WealthPlanDetails alone would resolve to the child namespace of
        /// that name.
        /// </summary>
        private Privovex.Models.Dashboard.WealthPlanDetails details;
        private WealthPlanDetailsPartViewModel part;
        private RelayCommand manageCommand;

        public WealthPlanDetailsViewModel(bool isShowManageArea)
        {
            IsShowManageArea = isShowManageArea;
        }

        public bool IsShowManageArea { get; private set; }

        public Privovex.Models.Dashboard.WealthPlanDetails Details
        {
            get { return details; }
            private set
            {
                details = value;
                OnPropertyChanged("Details");
            }
        }

        /// <summary>
        /// 标签页：股票、历史喊单、购买记录、评论、理由
        /// </summary>
        public WealthPlanDetailsPartViewModel Part
        {
            get { return part; }
            private set
            {
                part = value;
                OnPropertyChanged("Part");
            }
        }

        /// <summary>
        /// 参数为 WealthPlanManageType
        /// </summary>
        public ICommand ManageCommand
        {
            // Created on first access and reused afterwards.
            get { return manageCommand ?? (manageCommand = new RelayCommand(OnManage)); }
        }

        /// <summary>
        /// state 为列表中的计划，或计划Id（来自评论消息）；其他值保留当前内容
        /// </summary>
        public void Activated(object state)
        {
            try
            {
                // A WealthPlanInfo is used as is. An int is replaced by the first plan fetched
                // with that id. Any other state, or an id with no match, returns early and keeps
                // the current content.
                var plan = state as WealthPlanInfo;
                if (state is int)
                {
                    plan = WealthPlanManager.GetWealthPlan(new IdInfo { Id = (int)state }).FirstOrDefault();
                }
                if (plan == null)
                {
                    return;
                }
                Details = WealthPlanManager.GetWealthPlanDetails(new QueryWealthPlanDetails
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    SchemeNumber = plan.SchemeNumber
                });
                // The old Part is disposed before replacement, so only the latest tab set stays
                // alive.
                if (Part != null)
                {
                    Part.Dispose();
                }
                // Built after Details is assigned, because it receives those details and the
                // manage-area flag.
                Part = new WealthPlanDetailsPartViewModel(Details, IsShowManageArea);
                Part.Activated(null);
            }
            catch (Exception ex)
            {
                var log = "获取财富计划详情时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
        }

        private void OnManage(object para)
        {
            // The parameter must be a boxed WealthPlanManageType; a string from markup, for
            // example, is ignored rather than parsed.
            if (Details == null || !(para is WealthPlanManageType))
            {
                return;
            }
            var type = (WealthPlanManageType)para;
            try
            {
                WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    Id = Details.Id,
                    Status = (int)type
                });
                if (type == WealthPlanManageType.删除)
                {
                    // After a delete, Details is left as it was and the view asks to move to
                    // 我的财富计划.
                    Messenger.Default.Send(new WealthPlanNavigateMessage(WealthPlanViewType.我的财富计划.ToString(), true));
                    return;
                }
                // Details is changed in place, and the same reference is re-announced so bindings
                // re-read its fields.
                Details.Status = (int)type;
                OnPropertyChanged("Details");
            }
            catch (Exception ex)
            {
                var log = "管理财富计划时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
        }

        /// <summary>
        /// Only Part is released. Details keeps its last value.
        /// </summary>
        protected override void OnDispose()
        {
            if (Part != null)
            {
                Part.Dispose();
            }
        }
    }
}
