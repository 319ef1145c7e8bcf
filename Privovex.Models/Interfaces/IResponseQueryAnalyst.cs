/*
 * Read-write shape of one analyst returned by a query: a numeric id plus area, head image and
 * nickname strings.
 */
namespace Privovex.Models.Interfaces
{
    /// <summary>
    /// 分析师查询结果
    /// </summary>
    public interface IResponseQueryAnalyst
    {
        int AnalystId { get; set; }
        string Area { get; set; }
        string HeadImage { get; set; }
        string NickName { get; set; }
    }
}
