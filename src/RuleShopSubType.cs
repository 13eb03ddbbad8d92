/// <summary>
/// Second-level shop row, linked to its first-level shop by ShopType.
/// </summary>
public class RuleShopSubType
{
    public RuleShopSubType()
    {
    }
    /// <summary>
    /// 类型主键
    /// </summary>
    public int TypeId { get; set; }
    /// <summary>
    /// 二级商城编码
    /// </summary>
    public string ShopSubType { get; set; }
    /// <summary>
    /// 二级商城类型名称
    /// </summary>
    public string TypeName { get; set; }
    /// <summary>
    /// 一级商城编码
    /// </summary>
    public string ShopType { get; set; }
}
