/// <summary>
/// eggHandler methods.
/// </summary>
public enum EggType
{
    /// <summary>
    /// 扭蛋
    /// </summary>
    Play = 1
}
