using System.Collections.Generic;

namespace Privovex.Utilities.Common
{
    public static class CommonFuntions
    {
        /// <summary>
        /// 取列表的第一项，列表为空时返回默认值
        /// </summary>
        public static T GetFirstItemFromList<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }

            return list[0];
        }
    }
}
