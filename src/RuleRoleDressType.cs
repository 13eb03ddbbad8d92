/// <summary>
/// Dress type name available to a role.
/// </summary>
public class RuleRoleDressType
{
    public RuleRoleDressType()
    {
    }
    /// <summary>
    /// 配置主键
    /// </summary>
    public int DressId { get; set; }
    /// <summary>
    /// 装备类型名称
    /// </summary>
    public string TypeName { get; set; }
}
