using System;


/// <summary>
/// Shop sub-category detail row, linked to a second-level shop by ShopType.
/// </summary>
public class RuleShopSubDetail
{
    public RuleShopSubDetail()
    {
    }
    /// <summary>
    /// 类型主键
    /// </summary>
    public int TypeId { get; set; }
    /// <summary>
    /// 二级商店编码
    /// </summary>
    public string ShopType { get; set; }
    /// <summary>
    /// 类型编码
    /// </summary>
    public string TypeCode { get; set; }
    /// <summary>
    /// 类型名称
    /// </summary>
    public string TypeName { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte TypeFlag { get; set; }

}
