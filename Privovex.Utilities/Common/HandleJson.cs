/*
 * Json.NET helpers for serialising, deserialising, and copying an object by a round trip through
 * JSON text.
 */
using Newtonsoft.Json;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// JSON序列化，DataContract类型按DataMember的Name取键名
    /// </summary>
    public static class HandleJson
    {
        /// <summary>
        /// 反序列化时替换而不是追加构造函数已建立的集合
        /// </summary>
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string SerializeJson<T>(this T data)
        {
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// 空文本返回默认值
        /// </summary>
        public static T DeserializeJson<T>(this string json)
        {
            // Null, empty or whitespace-only text gives default(T) instead of a parse exception.
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json, ReadSettings);
        }

        /// <summary>
        /// 经 JSON 复制出的对象，只含序列化的成员
        /// </summary>
        public static T DeepCopy<T>(this T data)
        {
            // Members Json.NET skips keep their defaults in the copy. A null source serialises to
            // the text null and comes back as default(T).
            return DeserializeJson<T>(SerializeJson(data));
        }
    }
}
