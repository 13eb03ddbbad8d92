/// <summary>
/// Room extension row. An area opens with PlayerLevel, MagicValue and NeedGold, and areas are
/// grouped by BelongGroup.
/// </summary>
public class RuleRoomExtend
{
    public RuleRoomExtend()
    {
    }
    /// <summary>
    /// 底图ID
    /// </summary>
    public int AreaId { get; set; }
    /// <summary>
    /// 底图分组
    /// </summary>
    public int BelongGroup { get; set; }
    /// <summary>
    /// 等级
    /// </summary>
    public int PlayerLevel { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 需要金币
    /// </summary>
    public int NeedGold { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte Flag { get; set; }
}
