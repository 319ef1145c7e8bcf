/*
 * Encodes bytes or text for upload in URLs and loads head images from an address.
 */
using System;
using System.Net;
using System.Windows.Media.Imaging;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 上传用的图片及文本编码（图片为 Base64 再做 URL 编码），以及按地址显示的头像
    /// </summary>
    public static class ImageHelper
    {
        public static string GetUrlEncodeImage(byte[] image)
        {
            // Base64 output contains +, / and =, which UrlEncode turns into %2B, %2F and %3D so
            // they survive a query string.
            return GetUrlEncodeString(Convert.ToBase64String(image));
        }

        public static string GetUrlEncodeString(string text)
        {
            return WebUtility.UrlEncode(text);
        }

        /// <summary>
        /// 按地址取头像，地址为空或无效时为 null；useCache 为 false 时不用已缓存的同一地址的图片
        /// </summary>
        public static BitmapImage GetHeadImageByUri(string uri, bool useCache)
        {
            Uri source;
            // Relative addresses pass TryCreate too, so only empty or malformed text returns null
            // here; load failures are not caught by this method.
            if (string.IsNullOrEmpty(uri) || !Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out source))
            {
                return null;
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = source;
            // CreateOptions must be set between BeginInit and EndInit. IgnoreImageCache forces a
            // fresh load even when the same address was loaded before.
            if (!useCache)
            {
                image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            }
            image.EndInit();
            return image;
        }
    }
}
