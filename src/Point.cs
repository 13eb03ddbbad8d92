using System;

/// <summary>
/// One cell of a placement grid (floor, wall or the top of a shelf): its position in the scene,
/// its index in the grid and whether something stands on it. A value type: callers copy a cell out
/// of its list, change it and write it back.
/// </summary>
[Serializable]
public struct Point
{
    /// <summary>
    /// 场景坐标X
    /// </summary>
    public float X;
    /// <summary>
    /// 场景坐标Y
    /// </summary>
    public float Y;
    /// <summary>
    /// 占用状态，见PointState
    /// </summary>
    public int State;
    /// <summary>
    /// 货架上的格子（小物件可以放）
    /// </summary>
    public bool Cover;
    /// <summary>
    /// 占用格子的建筑ID
    /// </summary>
    public int CoverBuildID;
    /// <summary>
    /// 是否已开放
    /// </summary>
    public bool active;
    /// <summary>
    /// 格子所属的建筑ID（货架格子）
    /// </summary>
    public int buildID;
    /// <summary>
    /// 层级
    /// </summary>
    public int floor;
    /// <summary>
    /// 格子的行列索引
    /// </summary>
    public IPoint iPoint;
}
