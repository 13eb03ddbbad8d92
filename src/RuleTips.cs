/// <summary>
/// Tip text shown by Id.
/// </summary>
public class RuleTips
{
    public RuleTips()
    {
    }
    /// <summary>
    /// 主键
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; }

}
