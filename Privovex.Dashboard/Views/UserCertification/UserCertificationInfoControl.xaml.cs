/*
 * Only loads its markup; no DataContext or event handlers are set up in this code.
 */
namespace Privovex.Dashboard.Views.UserCertification
{
    /// <summary>
    /// 已提交的投顾认证及审核结果（DataContext 为 UserCertificationViewModel）
    /// </summary>
    public partial class UserCertificationInfoControl
    {
        public UserCertificationInfoControl()
        {
            InitializeComponent();
        }
    }
}
