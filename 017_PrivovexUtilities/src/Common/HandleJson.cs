using Newtonsoft.Json;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// JSON序列化，DataContract类型按DataMember的Name取键名
    /// </summary>
    public static class HandleJson
    {
        public static string SerializeJson<T>(T data)
        {
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// 空文本返回默认值
        /// </summary>
        public static T DeserializeJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
