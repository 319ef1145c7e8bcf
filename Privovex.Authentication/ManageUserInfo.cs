/*
 * Keeps login settings, the last account with its password, and a visitor id as small line-based
 * text files in the user's isolated storage for this assembly. Each Save method replaces its whole
 * file and the matching Get method reads the same lines back in the same order, so a Save and its
 * Get must change together. Passwords are encrypted with Windows DPAPI for the current user and
 * Base64-encoded before writing, and decrypted on reading.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Privovex.Authentication
{
    public class ManageUserInfo
    {
        private const string UserBaseFile = "UserBaseInfo";
        private const string UserSetupFile = "UserSetup";
        private const string VisitorInfo = "VisitorInfo";

        /// <summary>
        /// 保存用户的配置信息
        /// </summary>
        /// <param name="rememberPassword">记住密码</param>
        /// <param name="autoLogin">自动登录</param>
        public void SaveUserSetup(bool? rememberPassword, bool? autoLogin)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            // FileMode.Create truncates any earlier file. The nullable bools go through
            // WriteLine(object), so true is written as "True" and null as an empty line.
            var sw = new StreamWriter(new IsolatedStorageFileStream(UserSetupFile, System.IO.FileMode.Create, isoStore));
            //Write to it with StreamWriter class.
            sw.WriteLine(rememberPassword);//记录是否记住密码
            sw.WriteLine(autoLogin);//记录是否自动登录
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 获取用户配置信息
        /// </summary>
        /// <returns>0：记住密码，1：自动登录</returns>
        public Tuple<string, string> GetUserSetup()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            // OpenOrCreate makes an empty file when none exists, so on first run both lines come
            // back null instead of throwing; callers get the text written by SaveUserSetup, not
            // parsed bools.
            var sr = new StreamReader(new IsolatedStorageFileStream(UserSetupFile, FileMode.OpenOrCreate, isoStore));
            string rememberPassword = sr.ReadLine();
            string autoLogin = sr.ReadLine();
            sr.Close();
            return Tuple.Create(rememberPassword, autoLogin);
        }


        /// <summary>
        /// 保存用户信息
        /// </summary>
        /// <param name="user">用户名</param>
        /// <param name="password">密码</param>
        public void SaveUserInfo(string user, string password)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            var sw = new StreamWriter(new IsolatedStorageFileStream(UserBaseFile, System.IO.FileMode.Create, isoStore));
            //Write to it with StreamWriter class.
            sw.WriteLine(user);
            sw.WriteLine(ProtectPassword(password));
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <returns>First:用户名，Second:密码</returns>
        public Tuple<string, string> GetUserInfo()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            var sr = new StreamReader(new IsolatedStorageFileStream(UserBaseFile, FileMode.OpenOrCreate, isoStore));
            string user = sr.ReadLine();
            // A missing second line gives null, which UnprotectPassword returns unchanged.
            string password=UnprotectPassword(sr.ReadLine());
            sr.Close();
            return Tuple.Create(user,password);
        }

        /// <summary>
        /// Null or empty passwords are kept as they are; otherwise, for example, "abc" becomes its
        /// UTF-8 bytes, then a DPAPI blob tied to the current Windows user, then Base64 text.
        /// </summary>
        private static string ProtectPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses ProtectPassword. A line that is not Base64, or that cannot be decrypted for the
        /// current Windows user, is returned as it was stored instead of throwing, so that text is
        /// handed back as the password.
        /// </summary>
        private static string UnprotectPassword(string stored)
        {
            if (string.IsNullOrEmpty(stored))
            {
                return stored;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        /// <summary>
        /// 保存游客用户模式用户信息
        /// </summary>
        /// <param name="id"></param>
        public void SaveVisitorInfo(int id)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            var sw = new StreamWriter(new IsolatedStorageFileStream(VisitorInfo, System.IO.FileMode.Create, isoStore));
            //Write to it with StreamWriter class.
            sw.WriteLine(id);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 获取游客用户信息
        /// </summary>
        /// <returns>游客用户账号</returns>
        public string GetVisitorInfo()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            var sr = new StreamReader(new IsolatedStorageFileStream(VisitorInfo, FileMode.OpenOrCreate, isoStore));
            string userName = sr.ReadLine();
            sr.Close();
            return userName;
        }

    }
}
