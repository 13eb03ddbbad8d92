/// <summary>
/// Map order task row. NeedTime is in seconds, and Exp and Gold are paid on completion.
/// </summary>
public class RuleMapTask
{
    public RuleMapTask()
    {
    }
    /// <summary>
    /// 订单任务主键ID
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// 订单任务编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 适用地图编码
    /// </summary>
    public string MCode { get; set; }
    /// <summary>
    /// 订单任务名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 订单任务描述
    /// </summary>
    public string Desc { get; set; }
    /// <summary>
    /// 需要花费时间(秒数)
    /// </summary>
    public int NeedTime { get; set; }
    /// <summary>
    /// 获得奉献值
    /// </summary>
    public int Exp { get; set; }
    /// <summary>
    /// 获得金钱
    /// </summary>
    public int Gold { get; set; }
}
