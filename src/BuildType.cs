/// <summary>
/// Build kinds that are drawn as the room itself instead of as furniture: the RuleBuildType
/// SubTypeIds of walls and floors.
/// </summary>
public enum BuildType
{
    /// <summary>
    /// 墙壁
    /// </summary>
    WALL = 4001,
    /// <summary>
    /// 地板
    /// </summary>
    FLOOR = 4002
}
