/// <summary>
/// Egg reward row. Rows sharing Code and RewardGroup form one group, and RewardPro is each row's
/// weight. ItemType picks which table RewardCode refers to.
/// </summary>
public class RuleEggReward
{
    public RuleEggReward()
    {
    }
    /// <summary>
    /// 奖励主键
    /// </summary>
    public int RewardId { get; set; }
    /// <summary>
    /// 获取奖励渠道编码
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 奖励组编码
    /// </summary>
    public sbyte RewardGroup { get; set; }
    /// <summary>
    /// 道具类型 0物品商店 1实物 2装备 3福利商店 4羽毛
    /// </summary>
    public sbyte ItemType { get; set; }
    /// <summary>
    /// 奖励道具编码
    /// </summary>
    public string RewardCode { get; set; }
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int RewardNum { get; set; }
    /// <summary>
    /// 奖励概率
    /// </summary>
    public int RewardPro { get; set; }
    /// <summary>
    /// 性别 0女 1 男 255 通用
    /// </summary>
    public byte Sex { get; set; }
    /// <summary>
    /// 是否绑定 1绑定 0不绑定
    /// </summary>
    public sbyte Good { get; set; }
    /// <summary>
    /// 删除标志 0正常 1 删除
    /// </summary>
    public sbyte RewardFlag { get; set; }
}
