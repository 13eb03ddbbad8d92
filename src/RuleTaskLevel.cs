/// <summary>
/// Task level threshold. ComplateNum is a running total over all levels, not a per-level count.
/// </summary>
public class RuleTaskLevel
{
    public RuleTaskLevel()
    {
    }
    /// <summary>
    /// 成就任务等级主键
    /// </summary>
    public int LId { get; set; }
    /// <summary>
    /// 成就编码
    /// </summary>
    public string TaskCode { get; set; }
    /// <summary>
    ///　任务等级
    /// </summary>
    public int TaskLevel { get; set; }
    /// <summary>
    /// 所需完成任务数量（累加计算）
    /// </summary>
    public int ComplateNum { get; set; }

}
