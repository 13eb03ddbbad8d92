/// <summary>
/// Same layout as RuleMoney, kept as a separate table, though its count note reads as gold.
/// LimitCount 0 and -1 mean no limit.
/// </summary>
public class RuleMoneyMitemex
{
    public RuleMoneyMitemex()
    {
    }
    /// <summary>
    /// 奖励编码
    /// </summary>
    public int LogId { get; set; }
    /// <summary>
    /// 金币数量
    /// </summary>
    public int MoneyCount { get; set; }
    /// <summary>
    /// 赠送数量
    /// </summary>
    public int GiveCount { get; set; }
    /// <summary>
    /// 限购数量 （0或-1表示不限购）
    /// </summary>
    public int LimitCount { get; set; }
    /// <summary>
    /// 售卖金额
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
