/// <summary>
/// Task row. TaskFlag runs 0 while valid, then 1 when done, then 2 when claimed. TaskTaxis orders
/// the list.
/// </summary>
public class RuleTask
{
    public RuleTask()
    {
    }
    /// <summary>
    /// 成就主键
    /// </summary>
    public int SuccessId { get; set; }
    /// <summary>
    /// 成就编码
    /// </summary>
    public string TaskCode { get; set; }
    /// <summary>
    /// 成就名称
    /// </summary>
    public string TaskTitle { get; set; }
    /// <summary>
    /// 成就描述
    /// </summary>
    public string TaskDesc { get; set; }
    /// <summary>
    /// 成就等级
    /// </summary>
    public int TaskLevel { get; set; }
    /// <summary>
    /// 成就条件
    /// </summary>
    public string TaskCon { get; set; }
    /// <summary>
    /// 标记 0有效1已完成2已领取
    /// </summary>
    public sbyte TaskFlag { get; set; }
    /// <summary>
    /// 成就排序
    /// </summary>
    public int TaskTaxis { get; set; }
}
