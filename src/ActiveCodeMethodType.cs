/// <summary>
/// activeCodeHandler methods.
/// </summary>
public enum ActiveCodeMethodType
{
    /// <summary>
    /// 兑换激活码奖励
    /// </summary>
    Reward = 1
}
