/*
 * Only loads its markup; which child view shows is decided outside this constructor.
 */
namespace Privovex.Dashboard.Views.UserCertification
{
    /// <summary>
    /// 投顾认证：显示认证信息或提交表单（UserCertificationViewModel.CurrentView）
    /// </summary>
    public partial class UserCertificationControl
    {
        public UserCertificationControl()
        {
            InitializeComponent();
        }
    }
}
