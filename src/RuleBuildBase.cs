/// <summary>
/// Build row. BuildType holds a RuleBuildType SubTypeId; BuildSizeX by BuildSizeY is the footprint
/// in cells.
/// </summary>
public class RuleBuildBase
{
    public RuleBuildBase()
    {
    }
    /// <summary>
    /// 建筑编码
    /// </summary>
    public string BuildCode { get; set; }
    /// <summary>
    /// 建筑名称
    /// </summary>
    public string BuildName { get; set; }
    /// <summary>
    /// 角色互动动作编码
    /// </summary>
    public string McCode { get; set; }
    /// <summary>
    /// 建筑类型
    /// </summary>
    public int BuildType { get; set; }
    /// <summary>
    /// 占地X轴
    /// </summary>
    public int BuildSizeX { get; set; }
    /// <summary>
    /// 占地Y轴
    /// </summary>
    public int BuildSizeY { get; set; }
    /// <summary>
    /// 旋转方式
    /// </summary>
    public int RotationType { get; set; }
    /// <summary>
    /// 回收价格
    /// </summary>
    public int SellPrice { get; set; }
}
