using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 服务器响应结果
    /// 例如Http请求结果
    /// </summary>
    public class ResponseResult
    {
        /// <summary>
        /// 响应码
        /// </summary>
        public int Code;

        /// <summary>
        /// 描述
        /// </summary>
        public string Des;

        /// <summary>
        /// 延滞过期类型  1 = 没有过期，继续听，2 = 提示已过期
        /// </summary>
        public int Type; /*延滞过期类型 */
    }

    /// <summary>
    /// 响应结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ResponseResult<T> : ResponseResult
    {
        /// <summary>
        /// Data is a list even when one result is expected, and it stays null until set.
        /// </summary>
        public List<T> Data;
    }

    /// <summary>
    /// 分页记录集
    /// 一个记录集中，包括具体信息、记录集数目、记录集索引
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract]
    public class ResponseResultRecords<T>
    {
        /// <summary>
        /// 记录集中的记录数
        /// </summary>
        [DataMember(Name = "count")]
        public int Count { get; set; }

        /// <summary>
        /// 页索引
        /// </summary>
        [DataMember(Name = "pageindex")]
        public int PageIndex { get; set; }

        /// <summary>
        /// 页大小
        /// </summary>
        [DataMember(Name = "pagesize")]
        public int PageSize { get; set; }

        /// <summary>
        /// 记录集内容
        /// </summary>
        [DataMember(Name = "records")]
        public List<T> Records;
    }


    /// <summary>
    /// 记录集详细信息
    /// </summary>
    [DataContract]
    public class ResponseResultDetails
    {
        /// <summary>
        /// 标志
        /// </summary>
        [DataMember(Name = "flag")]
        public int Flag { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(Name = "des")]
        public string Description { get; set; }
    }


    /// <summary>
    /// 详情记录集
    /// </summary>
    /// <typeparam name="T">详情数据类型</typeparam>
    [DataContract]
    public class ResponseResultDetails<T>:ResponseResultDetails
    {
        /// <summary>
        /// 具体信息列表
        /// </summary>
        [DataMember(Name = "details")]
        public List<T> Details;
    }

    /// <summary>
    /// 带记录集的响应结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ResponseResultData<T> : ResponseResult
    {
        /// <summary>
        /// Each item is a whole page: a ResponseResultRecords with its own count, page index, page
        /// size and Records list. An empty result may be an empty outer list or a page whose
        /// Records is empty or null.
        /// </summary>
        public List<ResponseResultRecords<T>> Data;
    }

    /// <summary>
    /// These items carry only Flag and Description. Entries typed ResponseResultDetails&lt;T&gt;
    /// would be needed to carry a Details list. None of the ResponseResult classes is a
    /// DataContract, so field names are used as they stand.
    /// </summary>
    public class ResponseResultDetailsData : ResponseResult
    {
        public List<ResponseResultDetails> Data;
    }
}
