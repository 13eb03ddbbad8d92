/// <summary>
/// Farm build kinds.
/// </summary>
public enum EBuildType
{
    /// <summary>
    /// 耕地
    /// </summary>
    Cultivate = 6001
}
