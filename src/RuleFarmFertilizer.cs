/// <summary>
/// Fertilizer row. AddTime is in seconds: an AddTime of 600 brings a crop forward by ten minutes.
/// </summary>
public class RuleFarmFertilizer
{
    public RuleFarmFertilizer()
    {
    }

    /// <summary>
    /// The setter is private, so code outside this class can read FId but never assign it.
    /// </summary>
    public int FId
    {
        get;
        private set;
    }
    /// <summary>
    /// 肥料编码
    /// </summary>
    public string FCode { get; set; }
    /// <summary>
    /// 肥料名称
    /// </summary>
    public string FName { get; set; }
    /// <summary>
    /// 是否可销售 0不可 1可
    /// </summary>
    public int IsSell { get; set; }
    /// <summary>
    /// 所需货币类型 0毫币 1金币 2奉蜜
    /// </summary>
    public string NeedType { get; set; }
    /// <summary>
    /// 所需货币数量
    /// </summary>
    public int NeedCount { get; set; }
    /// <summary>
    /// 加速时间(加速的秒数)
    /// </summary>
    public int AddTime { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte FFlag { get; set; }
}
