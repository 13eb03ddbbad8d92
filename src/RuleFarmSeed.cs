/// <summary>
/// Seed row. NeedTime is growth time in seconds, and OutputCount is the single-yield amount of the
/// item named by OutputCode. For example, a NeedTime of 3600 and an OutputCount of 5 give five
/// items after one hour.
/// </summary>
public class RuleFarmSeed
{
    public RuleFarmSeed()
    {
    }
    /// <summary>
    /// 种子主键
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 种子编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 种子名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 等级限制
    /// </summary>
    public int PlayerLevel { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 是否可销售 0否 1是
    /// </summary>
    public int IsSell { get; set; }
    /// <summary>
    /// 所需货币类型
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 所需货币数量
    /// </summary>
    public int NeedCount { get; set; }
    /// <summary>
    /// 需要生长时间(秒数)
    /// </summary>
    public int NeedTime { get; set; }
    /// <summary>
    /// 产出物编码
    /// </summary>
    public string OutputCode { get; set; }
    /// <summary>
    /// 产出数量(单倍)
    /// </summary>
    public int OutputCount { get; set; }
    /// <summary>
    /// 种子列表排序
    /// </summary>
    public int Sort { get; set; }
    /// <summary>
    /// 删除标志 0未删除   1删除
    /// </summary>
    public sbyte Flag { get; set; }
}
