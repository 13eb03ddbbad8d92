/// <summary>
/// Row of the equipment base table. Sex is 0, 1 or 255 (any sex), and DressFlag 1 marks a deleted
/// row.
/// </summary>
public class RuleDressBase
{
    public RuleDressBase()
    {
    }
    /// <summary>
    /// 装备表主键id
    /// </summary>
    public int EquipId { get; set; }
    /// <summary>
    /// 装备编码
    /// </summary>
    public string DressCode { get; set; }
    /// <summary>
    /// 装备名称
    /// </summary>
    public string DressName { get; set; }
    /// <summary>
    /// 装备类型编号
    /// </summary>
    public string DressType { get; set; }
    /// <summary>
    /// 装备出售价格
    /// </summary>
    public int DressSellPrice { get; set; }
    /// <summary>
    /// 性别 0 女 1 男 255 通用
    /// </summary>
    public byte Sex { get; set; }
    /// <summary>
    /// 装备排序
    /// </summary>
    public int EquipTaxis { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string DressDesc { get; set; }
    /// <summary>
    /// 魅力值
    /// </summary>
    public int MagicValue { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte DressFlag { get; set; }
}
