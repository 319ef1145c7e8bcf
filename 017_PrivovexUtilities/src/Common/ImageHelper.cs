using System;
using System.Net;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 上传用的图片及文本编码：图片为 Base64 再做 URL 编码
    /// </summary>
    public static class ImageHelper
    {
        public static string GetUrlEncodeImage(byte[] image)
        {
            return GetUrlEncodeString(Convert.ToBase64String(image));
        }

        public static string GetUrlEncodeString(string text)
        {
            return WebUtility.UrlEncode(text);
        }
    }
}
