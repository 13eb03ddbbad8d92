/// <summary>
/// Crop output row. Gold is the fixed gold yield. SellGold and Money are sale prices in the two
/// currencies.
/// </summary>
public class RuleFarmOutput
{
    public RuleFarmOutput()
    {
    }
    /// <summary>
    /// 产出主键
    /// </summary>
    public int OId { get; set; }
    /// <summary>
    /// 产出主键编码
    /// </summary>
    public string OCode { get; set; }
    /// <summary>
    /// 产出物名称
    /// </summary>
    public string OName { get; set; }
    /// <summary>
    /// 产出指定金币
    /// </summary>
    public int Gold { get; set; }
    /// <summary>
    /// 产出金币出售价格
    /// </summary>
    public int SellGold { get; set; }
    /// <summary>
    /// 产出金钱出售价格
    /// </summary>
    public int Money { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte OFlag { get; set; }
}
