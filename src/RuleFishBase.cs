/// <summary>
/// Fish base row. FishType links to RuleFishPro.FishType. FishSize flags a large fish, and FishFlag
/// 1 marks a deleted row.
/// </summary>
public class RuleFishBase
{
    public RuleFishBase()
    {
    }
    /// <summary>
    /// ID
    /// </summary>
    public int FId { get; set; }
    /// <summary>
    /// 编号
    /// </summary>
    public string FishCode { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string FishType { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string FishName { get; set; }
    /// <summary>
    /// 大小（是否为大型鱼）
    /// </summary>
    public sbyte FishSize { get; set; }
    /// <summary>
    /// 蛋化的时间
    /// </summary>
    public int Beike { get; set; }
    /// <summary>
    /// 收获奉献值
    /// </summary>
    public int FishExp { get; set; }
    /// <summary>
    /// 星级
    /// </summary>
    public sbyte FishStar { get; set; }
    /// <summary>
    /// 删除标志 0正常1删除
    /// </summary>
    public sbyte FishFlag { get; set; }
}
