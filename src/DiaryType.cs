/// <summary>
/// Diary request methods that a Diary view can be opened with.
/// </summary>
public static class DiaryType
{
    /// <summary>
    /// 某个玩家的日记
    /// </summary>
    public const int Friend = 10;
}
