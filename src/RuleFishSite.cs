/// <summary>
/// Fishing spot row. ActiveType and ActiveValue give the unlock cost, and PriceType gives the
/// currency.
/// </summary>
public class RuleFishSite
{
    public RuleFishSite()
    {
    }

    /// <summary>
    /// 场点编号
    /// </summary>
    public int SiteId { get; set; }
    /// <summary>
    /// 场点编码
    /// </summary>
    public string SiteCode { get; set; }
    /// <summary>
    /// 激活所需类型
    /// </summary>
    public sbyte ActiveType { get; set; }
    /// <summary>
    /// 价格类型
    /// </summary>
    public sbyte PriceType { get; set; }
    /// <summary>
    /// 激活所需数量
    /// </summary>
    public int ActiveValue { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte SiteFlag { get; set; }
}
