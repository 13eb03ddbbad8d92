/// <summary>
/// Top-level grouping of dress types, referenced by RuleDressType.DressBigType.
/// </summary>
public class RuleDressBigType
{
    public RuleDressBigType()
    {
    }
    /// <summary>
    /// 类型主键
    /// </summary>
    public int TypeId { get; set; }

    /// <summary>
    /// 大类型编号名称
    /// </summary>
    public string TypeName { get; set; }
}
