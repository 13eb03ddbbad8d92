/// <summary>
/// Starting outfit row, linking a role and sex to a dress by both DressId and DressCode.
/// </summary>
public class RuleInitDress
{
    public RuleInitDress()
    {
    }
    /// <summary>
    /// 配置主键
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 装备主键
    /// </summary>
    public int DressId { get; set; }
    /// <summary>
    /// 性别
    /// </summary>
    public int Sex { get; set; }
    /// <summary>
    /// 角色表主键
    /// </summary>
    public int RoleId { get; set; }
    /// <summary>
    /// 装备编码
    /// </summary>
    public string DressCode { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    public string DefaultRole { get; set; }
}
