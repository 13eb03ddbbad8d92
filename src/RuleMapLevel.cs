/// <summary>
/// Map prestige tier row. Reaching Prestige unlocks PrestigeLevel, which sets the order cooldown
/// and the maximum order count.
/// </summary>
public class RuleMapLevel
{
    public RuleMapLevel()
    {
    }
    /// <summary>
    /// 地图主键
    /// </summary>
    public int MId { get; set; }
    /// <summary>
    /// 地图编码
    /// </summary>
    public string MCode { get; set; }
    /// <summary>
    /// 声望等级
    /// </summary>
    public int PrestigeLevel { get; set; }
    /// <summary>
    /// 所需声望
    /// </summary>
    public int Prestige { get; set; }
    /// <summary>
    /// 订单冷却时间
    /// </summary>
    public int OrderCd { get; set; }
    /// <summary>
    /// 最大订单数量
    /// </summary>
    public int MaxOrder { get; set; }
    /// <summary>
    /// 订单增加所需订单之星星数
    /// </summary>
    public int NeedMaxOrder { get; set; }
}
