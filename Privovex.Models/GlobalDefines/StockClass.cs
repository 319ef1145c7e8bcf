/*
 * Enumerates security categories; only Unknown, with value 0, is defined.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 证券类别（stockcategory）
    /// </summary>
    public enum StockClass
    {
        Unknown = 0
    }
}
