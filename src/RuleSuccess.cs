using System;


/// <summary>
/// Achievement row. Type 0 is a goal achievement and 1 a novelty one. Flag runs 0, then 1 when
/// done, then 2 when claimed.
/// </summary>
public class RuleSuccess
{
    public RuleSuccess()
    {
    }
    /// <summary>
    /// 成就主键
    /// </summary>
    public int SuccessId { get; set; }
    /// <summary>
    /// 成就编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 成就类型 0目标成就 1奇趣成就
    /// </summary>
    public sbyte Type { get; set; }
    /// <summary>
    /// 成就名称
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// 成就描述
    /// </summary>
    public string Desc { get; set; }
    /// <summary>
    /// 成就等级
    /// </summary>
    public int Level { get; set; }
    /// <summary>
    /// 成就条件 
    /// </summary>
    public string Con { get; set; }
    /// <summary>
    /// 标记 0正常1完成2已领取
    /// </summary>
    public sbyte Flag { get; set; }
    /// <summary>
    /// 配置排序
    /// </summary>
    public int Taxis { get; set; }
}
