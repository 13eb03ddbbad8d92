/// <summary>
/// Values of Build.BuildFlag.
/// </summary>
public enum BuildFlag
{
    /// <summary>
    /// 已摆放在房间里
    /// </summary>
    EditorBuild = 1
}
