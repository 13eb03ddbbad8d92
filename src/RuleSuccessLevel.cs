/// <summary>
/// Achievement level row. ComplateNum is cumulative, so level 3 counts completions made at levels 1
/// and 2.
/// </summary>
public class RuleSuccessLevel
{
    public RuleSuccessLevel()
    {
    }
    /// <summary>
    /// 任务等级主键
    /// </summary>
    public int LId { get; set; }
    /// <summary>
    /// 任务编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    ///　任务等级
    /// </summary>
    public int Level { get; set; }
    /// <summary>
    /// 所需完成任务数量（累加计算）
    /// </summary>
    public int ComplateNum { get; set; }
    /// <summary>
    /// 完成任务获取经验值
    /// </summary>
    public int Point { get; set; }
}
