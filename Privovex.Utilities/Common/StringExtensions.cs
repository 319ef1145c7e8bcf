/*
 * Strips at most one leading prefix and one trailing suffix, testing the suffix on the already
 * shortened text: "[abc]" with "[" and "]" gives "abc", and "[[abc]]" gives "[abc]". Null text
 * returns null.
 */
namespace Privovex.Utilities.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// 去掉一个开头的 prefix 和一个结尾的 suffix
        /// </summary>
        public static string TrimString(this string text, string prefix, string suffix)
        {
            if (text == null)
            {
                return null;
            }

            if (text.StartsWith(prefix))
            {
                text = text.Substring(prefix.Length);
            }

            if (text.EndsWith(suffix))
            {
                text = text.Substring(0, text.Length - suffix.Length);
            }

            return text;
        }
    }
}
