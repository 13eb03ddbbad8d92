/// <summary>
/// buildHandler methods.
/// </summary>
public enum BuildMethodType
{
    /// <summary>
    /// 获取建筑物列表
    /// </summary>
    Stoc = 1,
    /// <summary>
    /// 保存建筑物信息
    /// </summary>
    Save = 2,
    /// <summary>
    /// 回收建筑物
    /// </summary>
    Recovery = 3
}
