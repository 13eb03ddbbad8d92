/// <summary>
/// Turntable reward row. RewardPro weights each row within its group, and ItemType 1 is a physical
/// prize that needs an address.
/// </summary>
public class RuleTurntableChest
{
    public RuleTurntableChest()
    {
    }
    /// <summary>
    /// 箱子ID（自定义）
    /// </summary>
    public int RewardId { get; set; }

    /// <summary>
    /// 转盘编码
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 对应奖励组
    /// </summary>
    public sbyte RewardGroup { get; set; }

    /// <summary>
    /// 道具类型 0物品（我买的） 1实物（提交地址） 2装备 4羽毛 5Q币
    /// </summary>
    public sbyte ItemType { get; set; }

    /// <summary>
    /// 物品编码
    /// </summary>
    public string RewardCode { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int RewardNum { get; set; }

    /// <summary>
    /// 是否绑定 0不绑定 1绑定
    /// </summary>
    public sbyte Good { get; set; }

    /// <summary>
    /// 概率
    /// </summary>
    public int RewardPro { get; set; }

    /// <summary>
    /// 删除标志 0正常 1删除
    /// </summary>
    public sbyte RewardFlag { get; set; }
}
