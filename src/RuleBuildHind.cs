using UnityEngine;

/// <summary>
/// The back view of a build layout entry.
/// </summary>
public class RuleBuildHind
{
    public RuleBuildHind()
    {
    }
    /// <summary>
    /// 后景图片位置
    /// </summary>
    public Vector3 buildPosition { get; set; }
    /// <summary>
    /// 角色互动位置
    /// </summary>
    public Vector3 MCPosition { get; set; }
    /// <summary>
    /// 转向后后景的位置
    /// </summary>
    public Vector3 ChangehindLocalPosition { get; set; }
}
