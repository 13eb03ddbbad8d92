/// <summary>
/// Values of Point.State.
/// </summary>
public static class PointState
{
    /// <summary>
    /// 空闲，可以走、可以摆放
    /// </summary>
    public const int PlayerFlag = 0;
    /// <summary>
    /// 已被建筑占用
    /// </summary>
    public const int HaveHousesFalg = 1;
}
