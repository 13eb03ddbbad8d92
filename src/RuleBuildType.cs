/// <summary>
/// Build type row: a sub type (SubTypeId) and the big type (tab) it belongs to.
/// </summary>
public class RuleBuildType
{
    public RuleBuildType()
    {
    }
    /// <summary>
    /// 大类
    /// </summary>
    public int BigType { get; set; }
    /// <summary>
    /// 大类名称
    /// </summary>
    public string BigTypeName { get; set; }
    /// <summary>
    /// 子类主键
    /// </summary>
    public int SubTypeId { get; set; }
    /// <summary>
    /// 子类名称
    /// </summary>
    public string SubName { get; set; }
}
