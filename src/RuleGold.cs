/// <summary>
/// Gold pack row. The amount credited is GoldCount plus GiveCount. LimitCount 0 and -1 both mean no
/// purchase limit.
/// </summary>
public class RuleGold
{
    public RuleGold()
    {
    }
    /// <summary>
    /// 奖励编码
    /// </summary>
    public int LogId { get; set; }
    /// <summary>
    /// 金币数量
    /// </summary>
    public int GoldCount { get; set; }
    /// <summary>
    /// 赠送数量
    /// </summary>
    public int GiveCount { get; set; }
    /// <summary>
    /// 限购数量 （0或-1表示不限购）
    /// </summary>
    public int LimitCount { get; set; }
    /// <summary>
    /// 售卖类型 金额类型 RMB人民币 BHCOIN伯虎币
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 售卖金额 数量
    /// </summary>
    public int SellPrice { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte LogFlag { get; set; }
}
