/// <summary>
/// Map row. MaxPrestige holds the maximum number of players, as its note says, despite its name.
/// </summary>
public class RuleMap
{
    public RuleMap()
    {
    }
    /// <summary>
    /// 地图主键
    /// </summary>
    public int MId { get; set; }
    /// <summary>
    /// 地图编码
    /// </summary>
    public string MCode { get; set; }
    /// <summary>
    /// 地图类型
    /// </summary>
    public sbyte MType { get; set; }
    /// <summary>
    /// 地图名称
    /// </summary>
    public string MName { get; set; }
    /// <summary>
    /// 最大人数
    /// </summary>
    public int MaxPrestige { get; set; }
    /// <summary>
    /// 开启等级
    /// </summary>
    public int PlayerLevel { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 删除标志 0正常1删除
    /// </summary>
    public sbyte MFlag { get; set; }
}
