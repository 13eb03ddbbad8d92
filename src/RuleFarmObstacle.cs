/// <summary>
/// Farm obstacle row. AreaX by AreaY is the footprint in cells: 2 and 3 cover six cells. X and Y
/// are kept apart from the footprint.
/// </summary>
public class RuleFarmObstacle
{
    public RuleFarmObstacle()
    {
    }
    /// <summary>
    /// 障碍物主键
    /// </summary>
    public int OId { get; set; }
    /// <summary>
    /// 障碍物编码
    /// </summary>
    public string OCode { get; set; }
    /// <summary>
    /// 障碍物名称
    /// </summary>
    public string OName { get; set; }
    /// <summary>
    /// 障碍物类型
    /// </summary>
    public int OType { get; set; }
    /// <summary>
    /// 占地X轴
    /// </summary>
    public int AreaX { get; set; }
    /// <summary>
    /// 占地Y轴
    /// </summary>
    public int AreaY { get; set; }
    /// <summary>
    /// 线性关系X轴
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// 线性关系Y轴
    /// </summary>
    public int Y { get; set; }

    /// <summary>
    /// 开放等级
    /// </summary>
    public int PlayerLevel { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 所需货币类型
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 所需货币数量
    /// </summary>
    public int NeedCount { get; set; }
}
