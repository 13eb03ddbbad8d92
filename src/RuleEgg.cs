/// <summary>
/// Egg definition. EType separates shop eggs (1) from event-only eggs (2). NeedType is a currency
/// code kept as a string. SpecialStart and SpecialEnd are kept as strings and bound the
/// SpecialCount window. EFlag 1 marks a deleted row.
/// </summary>
public class RuleEgg
{
    public RuleEgg()
    {
    }
    /// <summary>
    /// 蛋主键
    /// </summary>
    public int EId { get; set; }
    /// <summary>
    /// 蛋类型 1商店 2 纯活动 
    /// </summary>
    public sbyte EType { get; set; }
    /// <summary>
    /// 蛋编码
    /// </summary>
    public string ECode { get; set; }
    /// <summary>
    /// 蛋名称
    /// </summary>
    public string EName { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string EDesc { get; set; }
    /// <summary>
    /// 是否隐藏 0否1是
    /// </summary>
    public sbyte IsSpecial { get; set; }
    /// <summary>
    /// 是否标记显示最新 0否 1是
    /// </summary>
    public sbyte IsNew { get; set; }
    /// <summary>
    /// 所需货币类型 0:毫币1：金币2：礼券
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 所需货币数量
    /// </summary>
    public int NeedCount { get; set; }
    /// <summary>
    /// 特殊时间次数
    /// </summary>
    public int SpecialCount { get; set; }
    /// <summary>
    /// 特殊时间段——开始时间
    /// </summary>
    public string SpecialStart { get; set; }
    /// <summary>
    /// 特殊时间段——结束时间
    /// </summary>
    public string SpecialEnd { get; set; }
    /// <summary>
    /// 蛋列表排序
    /// </summary>
    public int ESort { get; set; }
    /// <summary>
    /// 删除标志 0正常1删除
    /// </summary>
    public sbyte EFlag { get; set; }
}
