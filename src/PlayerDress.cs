/// <summary>
/// 玩家换装的类
/// </summary>
public class PlayerDress
{
    /// <summary>
    /// 换装码
    /// </summary>
    public string DressCode { get; set; }

    /// <summary>
    /// 换装的标签
    /// </summary>
    public int DressFlag { get; set; }
}
