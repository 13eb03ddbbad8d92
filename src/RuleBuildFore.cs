using UnityEngine;

/// <summary>
/// The front view of a build layout entry.
/// </summary>
public class RuleBuildFore
{
    public RuleBuildFore()
    {
    }
    /// <summary>
    /// 前景图片位置
    /// </summary>
    public Vector3 buildPosition { get; set; }
    /// <summary>
    /// 角色互动位置
    /// </summary>
    public Vector3 MCPosition { get; set; }
}
