/// <summary>
/// Role row, giving the name and sex of each playable role.
/// </summary>
public class RuleRole
{
    public RuleRole()
    {
    }
    /// <summary>
    /// 角色表主键
    /// </summary>
    public int RoleId { get; set; }
    /// <summary>
    /// 角色名称
    /// </summary>
    public string RoleName { get; set; }
    /// <summary>
    /// 性别
    /// </summary>
    public sbyte RoleSex { get; set; }
}
