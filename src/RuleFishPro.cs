/// <summary>
/// Catch weight row. Pro weights FishType for the bait named by BaitCode.
/// </summary>
public class RuleFishPro
{
    public RuleFishPro()
    {
    }
    /// <summary>
    /// 编号
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string BaitCode { get; set; }
    /// <summary>
    /// 鱼类编码
    /// </summary>
    public string FishType { get; set; }
    /// <summary>
    /// 概率
    /// </summary>
    public int Pro { get; set; }
}
