/// <summary>
/// Task reward row for a given RewardLevel. RewardPro weights the rows within a RewardGroup.
/// </summary>
public class RuleTaskReward
{
    public RuleTaskReward()
    {
    }

    /// <summary>
    /// 成就奖励主键
    /// </summary>
    public int RewardId { get; set; }
    /// <summary>
    /// 奖励编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 对应等级
    /// </summary>
    public int RewardLevel { get; set; }
    /// <summary>
    /// 奖励组编码
    /// </summary>
    public sbyte RewardGroup { get; set; }
    /// <summary>
    /// 奖励道具编码
    /// </summary>
    public string RewardCode { get; set; }
    /// <summary>
    /// 道具类型
    /// </summary>
    public sbyte ItemType { get; set; }
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int RewardNum { get; set; }
    /// <summary>
    /// 奖励概率
    /// </summary>
    public int RewardPro { get; set; }
    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte RewardFlag { get; set; }
}
