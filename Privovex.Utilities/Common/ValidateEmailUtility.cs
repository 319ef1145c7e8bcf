using System.Text.RegularExpressions;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 邮箱地址校验
    /// </summary>
    public class ValidateEmailUtility
    {
        public bool IsValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
