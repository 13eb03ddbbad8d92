/// <summary>
/// Farm plot row. A plot opens only after the plot of tier LandLimit is open, and also needs
/// PlayerLevel and MagicValue.
/// </summary>
public class RuleFarmLand
{
    public RuleFarmLand()
    {
    }
    /// <summary>
    /// 土地主键
    /// </summary>
    public int LId { get; set; }
    /// <summary>
    /// 开放限制阶数(以第N阶土地可开为开启条件)
    /// </summary>
    public int LandLimit { get; set; }
    /// <summary>
    /// 等级
    /// </summary>
    public int PlayerLevel { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 所需货币类型
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 所需货币数量
    /// </summary>
    public int NeedCount { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte LFlag { get; set; }
}
