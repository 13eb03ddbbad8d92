/// <summary>
/// friendHandler methods sent from the player card.
/// </summary>
public enum FriendType
{
    /// <summary>
    /// 关注
    /// </summary>
    ATT = 5,
    /// <summary>
    /// 取消关注
    /// </summary>
    CANCEL = 6
}
