using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One build layout entry as built by RuleBuildInfo.loadRule from the Build XML: the footprint of
/// the placement helper, where the sprites and the bubble sit, and the slots small items can be
/// put on.
/// </summary>
public class RuleBuildDataBase
{
    public RuleBuildDataBase()
    {
    }
    /// <summary>
    /// 建筑编码（或 Farm_Obs_障碍物类型）
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 辅助框X轴数量
    /// </summary>
    public int assistBoxNumberX { get; set; }
    /// <summary>
    /// 辅助框Y轴数量
    /// </summary>
    public int assistBoxNumberY { get; set; }
    /// <summary>
    /// 转向后前景的位置
    /// </summary>
    public Vector3 ChangeLocalPosition { get; set; }
    /// <summary>
    /// 附属节点的高度
    /// </summary>
    public Vector3 AttachmentBuildV3 { get; set; }
    /// <summary>
    /// 气泡位置
    /// </summary>
    public Vector3 qipaoPosition { get; set; }
    /// <summary>
    /// 特殊建筑的附属节点
    /// </summary>
    public List<Vector3> AttachmentBuild { get; set; }
    /// <summary>
    /// 特殊建筑转向后的附属节点
    /// </summary>
    public List<Vector3> AttachmentBuildTurn { get; set; }
    /// <summary>
    /// 前视
    /// </summary>
    public RuleBuildFore ruleBuildFore { get; set; }
    /// <summary>
    /// 后视
    /// </summary>
    public RuleBuildHind ruleBuildHind { get; set; }
}
