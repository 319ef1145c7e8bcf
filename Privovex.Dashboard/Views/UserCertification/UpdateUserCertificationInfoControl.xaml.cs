/*
 * Only loads its markup; the constructor sets no DataContext, so one must be supplied from
 * outside.
 */
namespace Privovex.Dashboard.Views.UserCertification
{
    /// <summary>
    /// 提交投顾认证的表单（DataContext 为 UserCertificationViewModel）
    /// </summary>
    public partial class UpdateUserCertificationInfoControl
    {
        public UpdateUserCertificationInfoControl()
        {
            InitializeComponent();
        }
    }
}
