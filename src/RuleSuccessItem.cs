/// <summary>
/// Item tied to an achievement, joined by Code.
/// </summary>
public class RuleSuccessItem
{
    public RuleSuccessItem()
    {
    }
    /// <summary>
    /// 条目主键
    /// </summary>
    public int DId { get; set; }
    /// <summary>
    /// 成就编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 物品编码
    /// </summary>
    public string ItemCode { get; set; }
    /// <summary>
    /// 物品类型
    /// </summary>
    public sbyte ItemType { get; set; }
}
