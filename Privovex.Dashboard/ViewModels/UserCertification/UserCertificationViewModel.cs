/*
 * Drives the adviser certification screen, switching CurrentView between an editable form and a
 * read-only result display. Activated asks UserInfoManager for the current user's certification
 * records. With no records, it shows the form bound to a fresh UserCertificationInfo; otherwise it
 * shows the first record and its audit state. OnSubmit sends the form, and on success copies the
 * submitted fields into a new UserCertificationResult and switches to the result display. Both
 * views use this instance as their DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Dashboard.Views.UserCertification;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.UserCertification
{
    public class UserCertificationViewModel : ViewModelBase, IView
    {

        private FrameworkElement currentView;private bool isAuditedSuccessfully;
        private RelayCommand submitCommand;

        public ICommand SubmitCommand
        {
            get { return submitCommand ?? (submitCommand = new RelayCommand(OnSubmit)); }
        }

        public UserCertificationInfo UserCertificationInfo { get; set; }
        public UserCertificationResult UserCertificationResult { get; set; }

        public FrameworkElement CurrentView
        {
            get { return currentView; }
            set
            {
                // Replaces the view and notifies only when a different element is assigned.
                if (!Equals(currentView, value))
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }

        public bool IsAuditedSuccessfully
        {
            get { return isAuditedSuccessfully; }
            set
            {
                isAuditedSuccessfully = value;
                OnPropertyChanged("IsAuditedSuccessfully");
            }
        }

        public void Activated(object state)
        {
            try
            {
                var result = UserInfoManager.GetUserCertificationInfo(
                    new UserIdInfo {UserId = CurrentUser.GetInstance.UserId});
                UserControl control;
                // A null result and an empty list both mean the user has no certification record
                // yet.
                if (result == null || result.Count == 0)
                {
                    control = new UpdateUserCertificationInfoControl { DataContext = this };
                    // The new form data starts with only the user id set.
                    UserCertificationInfo = new UserCertificationInfo
                        {
                            UserId = CurrentUser.GetInstance.UserId,
                        };
                }
                else
                {
                    control = new UserCertificationInfoControl { DataContext = this };
                    UserCertificationResult = result[0];
                    // Only an AuditFlag of 1 counts as audited successfully; any other value sets
                    // the property to false.
                    IsAuditedSuccessfully = UserCertificationResult.AuditFlag == 1;
                }
                CurrentView = control;
            }
            catch (Exception ex)
            {
                string error = "获取用户认证信息时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(error);
                MessageBox.Show(error);
            }
        }

        private void OnSubmit(object para)
        {
            string info = null;
            try
            {
                ResponseResultDetails<UserCertificationResult> result =
                    UserInfoManager.UpdateUserCertificationInfo(UserCertificationInfo);
                // A negative Flag means the service rejected the submission; its Description
                // becomes the message shown below.
                if (result.Flag < 0)
                {
                    info = result.Description;
                }
                else
                {
                    // Built from the submitted form rather than from the service's returned
                    // details. AuditFlag is not set here, and IsAuditedSuccessfully is left as it
                    // was.
                    var item = new UserCertificationResult
                        {
                            UserId = UserCertificationInfo.UserId,
                            Agency = UserCertificationInfo.Agency,
                            CertificateNumber = UserCertificationInfo.CertificateNumber,
                            IdCard = UserCertificationInfo.IdCard,
                            Mobile = UserCertificationInfo.Mobile,
                            Realname = UserCertificationInfo.Realname,
                            Email = UserCertificationInfo.Email,
                            Qq = UserCertificationInfo.Qq,
                            Introduction = UserCertificationInfo.Introduction
                        };
                    UserCertificationResult = item;
                        var control = new UserCertificationInfoControl {DataContext = this};
                        CurrentView = control;
                }
            }
            catch (Exception ex)
            {
                info = "提交用户认证信息时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(info);
            }

            // One message box covers both the rejection path and the exception path; a successful
            // submit shows nothing.
            if (!string.IsNullOrEmpty(info))
            {
                MessageBox.Show(info);
            }
        }
    }
}
