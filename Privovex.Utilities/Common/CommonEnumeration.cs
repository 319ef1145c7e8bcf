/*
 * Holds the server response status enum, in which only Success (0) is named.
 */
namespace Privovex.Utilities.Common
{
    public static class CommonEnumeration
    {
        /// <summary>
        /// 服务器响应状态
        /// </summary>
        public enum ResponseStatus
        {
            Success = 0
        }
    }
}
