/// <summary>
/// fishHandler methods.
/// </summary>
public enum FishingType
{
    /// <summary>
    /// 加入钓鱼场景
    /// </summary>
    JOIN = 1
}
