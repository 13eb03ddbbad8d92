/// <summary>
/// Star reward row. StarNum is the stars needed, and RewardPro weights the rows within a
/// RewardGroup.
/// </summary>
public class RuleStarGift
{
    public RuleStarGift()
    {
    }
    /// <summary>
    /// 奖励主键
    /// </summary>
    public int GiftId { get; set; }
    /// <summary>
    /// 获得星星个数
    /// </summary>
    public int StarNum { get; set; }
    /// <summary>
    /// 奖励组编码
    /// </summary>
    public sbyte RewardGroup { get; set; }
    /// <summary>
    /// 奖励道具编码
    /// </summary>
    public string RewardCode { get; set; }
    /// <summary>
    /// 道具类型 0物品 1实物 2装备 4羽毛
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
