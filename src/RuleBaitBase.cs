/// <summary>
/// Bait row: a bait can be used from the given fishing skill level on.
/// </summary>
public class RuleBaitBase
{
    public RuleBaitBase()
    {
    }
    /// <summary>
    /// 鱼饵编码
    /// </summary>
    public string BaitCode { get; set; }
    /// <summary>
    /// 所需钓鱼技能等级
    /// </summary>
    public int FishSkillLevel { get; set; }
}
