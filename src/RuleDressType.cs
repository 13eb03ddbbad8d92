using System;


/// <summary>
/// Dress type row. DressBigType holds the TypeId of its RuleDressBigType.
/// </summary>
public class RuleDressType
{
    public RuleDressType()
    {
    }
    /// <summary>
    /// 类型主键
    /// </summary>
    public int TypeId { get; set; }
    /// <summary>
    /// 类型编码
    /// </summary>
    public string TypeCode { get; set; }
    /// <summary>
    /// 类型名称
    /// </summary>
    public string TypeName { get; set; }

    public int DressBigType { get; set; }
}
