/*
 * Fetches city and bank reference data through GenericApi, using the matching ApiDefines codes.
 */
using System.Collections.Generic;
using Privovex.Models.Other;

namespace Privovex.DataApi.Common
{
    public static class CommonApi
    {
        /// <summary>
        /// 获取城市信息列表（若城市ID为空）或城市信息（城市ID不为空）
        /// </summary>
        public static List<CityInfo> GetCityInfo(IdInfo data)
        {
            return GenericApi.GetResponse<IdInfo, CityInfo>(ApiDefines.GetCityInfo, data);
        }

        /// <summary>
        /// 获取银行信息
        /// </summary>
        public static List<BankInfo> GetBankInfo()
        {
            // Bank data takes no request fields, so the request type is object and null is sent as
            // the payload.
            return GenericApi.GetResponse<object, BankInfo>(ApiDefines.GetBankInfo, null);
        }
    }
}
