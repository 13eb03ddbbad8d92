/*
 * Holds the game scene's shared references and the placement logic for three cell grids: the floor
 * and the left and right walls. Each grid is a flat List<Point> owned by generateRoom and indexed
 * as row * width + column. Calculate checks or marks a footprint, and SelectEmptyBuildingPos finds
 * a free anchor for one. Items attached to another build use that host's own attachment list
 * through CalcluateLittle. Depth ordering starts in getBuildPosition or getBuildPositionFloor,
 * which reset roomBuildID, after which RoomDepthAdapter and ResetFollowBuild push neighbouring
 * builds recursively; saves and deletes are logged in buildInfos through IntoBuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// game场景的单例类
/// </summary>
public class GameSingleInstance : MonoBehaviour
{
    /// <summary>
    /// Visited set for one depth pass. getBuildPosition and getBuildPositionFloor clear it and add
    /// the starting build, and RoomDepthAdapter adds each neighbour before handing it to
    /// ResetFollowBuild, so the recursion moves no build twice and never moves the build being
    /// placed.
    /// </summary>
    public List<int> roomBuildID= new List<int>();
    /// <summary>
    /// 生成房间脚本
    /// </summary>
    public GenerateRoom generateRoom;
    /// <summary>
    /// 玩家操作脚本
    /// </summary>
    public PlayerOption playerOption;
    /// <summary>
    /// 只要有建筑物，就会把它根节点的Transform添加到这个List
    /// </summary>
    public List<PlayerOP> game_Transforms = new List<PlayerOP>();
    /// <summary>
    /// 辅助盒的集合
    /// </summary>
    public List<Transform> assistBoxList = new List<Transform>();
    /// <summary>
    /// 初始化辅助盒用来保存辅助盒的原始值，没事不要改变他的值
    /// </summary>
    public List<Transform> assistBoxListOri = new List<Transform>();
    /// <summary>
    /// 辅助盒的集合扩展,用来保存一个辅助盒上应该展示什么材质
    /// </summary>
    public List<AssistBoxState> assistBoxState = new List<AssistBoxState>();
    /// <summary>
    /// 摄像机控制脚本
    /// </summary>
    public CameraEventMask cameraEventMask;
    /// <summary>
    /// 主摄像机
    /// </summary>
    public Camera _camera;
    /// <summary>
    /// 角色对象
    /// </summary>
    public PlayerMove player;
    public PlayerMove friend;
    /// <summary>
    /// 小手对象
    /// </summary>
    public Animation finger;
    /// <summary>
    /// 场景移动对象
    /// </summary>
    public RoomMove roomMove;
    /// <summary>
    /// 角色气泡（走路）
    /// </summary>
    public  GameObject paopao;
    /// <summary>
    /// 角色复习气泡
    /// </summary>
    public  GameObject fuxiangqipao;
    /// <summary>
    /// Change log keyed by BuildId and filled by IntoBuild. It holds one entry per build, updated
    /// in place by later saves or deletes, and Type is 1 or 2 after a save and 3 after a delete.
    /// </summary>
    public List<BuildInfo> buildInfos = new List<BuildInfo>();
    /// <summary>
    /// 是否使用编辑器
    /// </summary>
    public bool buildingEditor;

    private static GameSingleInstance instance;

    private GameSingleInstance() { }
    /// <summary>
    /// 获取当前场景实例
    /// </summary>
    public static GameSingleInstance GetInstance()
    {
        // Unity's overloaded bool treats a destroyed component as false, so once the cached
        // component is destroyed the next call searches the scene again.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(GameSingleInstance)) as GameSingleInstance;
        }
        return instance;
    }

    void Start()
    {
    }
    /// <summary>
    /// 打开触摸
    /// </summary>
    public  void OpenTouch()
    {
        SceneSingleInstance.GetInstance().touchRoom = true;
    }

    /// <summary>
    /// Scratch vector reused by ResetBuildDepth so that only the z of a build's position changes.
    /// </summary>
    private Vector3 buildPos;
    /// <summary>
    /// 获取附属建筑
    /// </summary>
    public  Transform GetAttachmentBuild(int buildID)
    {
        // Linear search of registered builds that returns the first whose BuildId matches, or
        // null; GetBuildOp below does the same but returns the PlayerOP itself.
        foreach (var item in game_Transforms)
        {
            if (item.build.BuildId == buildID)
            {
                return item.transform;
            }
        }
        return null;
    }

    public  PlayerOP GetBuildOp(int buildId)
    {
        foreach (var item in game_Transforms)
        {
            if (item.build.BuildId == buildId)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 计算小建筑
    /// </summary>
	public  void CalcluateLittle(int StartX, int StartY, int X, int Y, int width, List<Point> littleList, int state = 1)
    {
        Point tempPoint = new Point();
        // littleList is the host's attachment grid, stored row-major with width cells per row, so
        // cell (StartX+i, StartY+j) sits at (StartX+i)*width+StartY+j. For example, width 3, start
        // (1,0) and a 2×2 block touch indexes 3, 4, 6 and 7.
        for (int i = 0; i < X; i++)
        {
            for (int j = 0; j < Y; j++)
            {
                // The floor list is searched for an equal Point before the attachment cell's State
                // changes, so the match uses the cell's current value; a matching floor cell gets
                // the same state.
                if (GetPointList(0).Contains(littleList[(StartX + i) * width + (StartY + j)]))
                {
                    tempPoint = GetPointList(0)[GetPointList(0).IndexOf(littleList[(StartX + i) * width + (StartY + j)])];
                    tempPoint.State = state;
                    GetPointList(0)[GetPointList(0).IndexOf(littleList[(StartX + i) * width + (StartY + j)])] = tempPoint;
                }
                tempPoint = littleList[(StartX + i) * width + (StartY + j)];
                tempPoint.State = state;
                littleList[(StartX + i) * width + (StartY + j)] = tempPoint;
            }
        }
    }

    /// <summary>
    /// Changes only the cell at flat index StartX in littleList, mirroring it into the floor list
    /// first in the same way CalcluateLittle does.
    /// </summary>
    public  void CalcluateLittleSpecial(int StartX, int StartY, int X, int Y, int width, List<Point> littleList, int state = 1)
    {
        Point tempPoint = new Point();
        if (GetPointList(0).Contains(littleList[StartX]))
        {
            tempPoint = GetPointList(0)[GetPointList(0).IndexOf(littleList[StartX])];
            tempPoint.State = state;
            GetPointList(0)[GetPointList(0).IndexOf(littleList[StartX])] = tempPoint;
        }
        tempPoint = littleList[StartX];
        tempPoint.State = state;
        littleList[StartX] = tempPoint;
    }
    /// <summary>
    /// 修改整个场景的墙砖，地板状态
    /// </summary>
    /// <param name="StartX">起始X</param>
    /// <param name="StartY">起始Y</param>
    /// <param name="X">终点X</param>
    /// <param name="Y">终点Y</param>
    /// <param name="wall">0 地板， 1 左墙，2 右墙</param>
    /// <param name="type">0/1</param>
    /// <param name="save">true表示修改这个状态。false表示不修改状态。返回是否能修改</param>
    /// <param name="buildID">建筑物的ID， 如果传递了0.表示不修改</param>
    /// <returns>返回是否能摆,save = true 的时候，返回值无效</returns>
    public  bool Calculate(int StartX, int StartY, int X, int Y, int wall, int type = 1, bool save = true, int buildID = 0)
    {
        // X and Y are used as footprint sizes in cells. Only the floor variant range-checks
        // indexes and stores buildID in CoverBuildID; the wall variants need in-range indexes. A
        // wall value outside 0 to 2 returns false and changes nothing.
        if (wall == 0 )
        {
            return CalculateFloorPosition(StartX, StartY, X, Y, wall, type, save, buildID);
        }
        if (wall == 1)
        {
            return CalculateLeftWallPosition(StartX, StartY, X, Y, wall, type, save);
        }
        if (wall == 2)
        {
            return CalculateRightWallPosition(StartX, StartY, X, Y, wall, type, save);
        }
        return false;
    }

    public  IPoint SelectEmptyBuildingPos(int X, int Y, int wall, int rotationType)
    {
        // Returns the anchor of the first fitting free block in list order, or (-1,-1) when no
        // block fits or wall is not 0 to 2.
        if (wall == 0 )
        {
            return CalculateEmptyFloorPos(X, Y, wall, rotationType);
        }
        if (wall == 1)
        {
            return CalculateEmptyLeftWallPos(X, Y, wall, rotationType);
        }
        if (wall == 2)
        {
            return CalculateEmptyRightWallPos(X, Y, wall, rotationType);
        }
        return new IPoint(-1, -1);
    }

    public  IPoint CalculateEmptyFloorPos(int X, int Y, int wall, int rotationType)
    {
        // Cells are tried in list order, so the result is the lowest-index free anchor. Its block
        // covers rows iPoint.X down to iPoint.X-X+1 and columns iPoint.Y up to iPoint.Y+Y-1, which
        // is the same shape CalculateFloorPosition marks.
        foreach (Point tempPoint in GetPointList(wall))
        {
            if (tempPoint.State == PointState.PlayerFlag)
            {
                // Skips cells that sit too close to the far Y edge, or to row 0, for the footprint
                // to fit.
                if (Mathf.Abs(tempPoint.iPoint.Y - WidthOfWallAndFloor(wall)) < Y)
                {
                    continue;
                }
                if (tempPoint.iPoint.X + 1 < X)
                {
                    continue;
                }

                // Counts free cells in the block. A non-free cell ends only the current row, but
                // that still leaves the total short of X*Y, so the anchor is rejected.
                int emptyPosiCount = 0;

                for (int i = 0; i < X; i++)
                {
                    for (int j = 0; j < Y; j++)
                    {
                        if (tempPoint.iPoint.X - i < 0)
                        {
                            continue;
                        }
                        // The row stride is the grid width, so with floor width 16 the cell one
                        // row below (3,5) is at 2*16+5=37.
                        Point tempPoints = GetPointList(wall)[(tempPoint.iPoint.X - i) * (WidthOfWallAndFloor(wall)) + (tempPoint.iPoint.Y + j)];
                        if (tempPoints.State == PointState.PlayerFlag)
                        {
                            emptyPosiCount++;
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                if (emptyPosiCount >= X * Y)
                {
                    return new IPoint(tempPoint.iPoint.X, tempPoint.iPoint.Y);
                }
            }
        }
        return new IPoint(-1, -1);
    }

    public  IPoint CalculateEmptyRightWallPos(int X, int Y, int wall, int rotationType)
    {
        // The block grows upward in rows from the anchor, matching the StartX+i walk in
        // CalculateRightWallPosition. The row check here measures against WidthOfWallAndFloor(0),
        // the floor width.
        foreach (Point tempPoint in GetPointList(wall))
        {
            if (tempPoint.State == PointState.PlayerFlag)
            {
                if (Mathf.Abs(tempPoint.iPoint.Y - WidthOfWallAndFloor(wall)) < Y)
                {
                    continue;
                }
                if (Mathf.Abs(tempPoint.iPoint.X - WidthOfWallAndFloor(0)) < X)
                {
                    continue;
                }

                int emptyPosiCount = 0;

                // aposX and aposY walk the block row by row in a single loop of X*Y steps, and the
                // first non-free cell ends the whole walk. For X=2 and Y=3 the offsets are (0,0),
                // (0,1), (0,2), (1,0), (1,1) and (1,2).
                int aposX = 0;
                int aposY = 0;
                for (int k = 0; k < X * Y; k++)
                {
                    Point tempPoints = GetPointList(wall)[(tempPoint.iPoint.X + aposX) * (WidthOfWallAndFloor(wall)) + (tempPoint.iPoint.Y + aposY)];
                    if (tempPoints.State == PointState.PlayerFlag)
                    {
                        emptyPosiCount++;
                    }
                    else
                    {
                        break;
                    }
                    aposY++;
                    if (aposY == Y)
                    {
                        aposX++;
                        aposY = 0;
                    }
                }
                if (emptyPosiCount >= X * Y)
                {
                    return new IPoint(tempPoint.iPoint.X, tempPoint.iPoint.Y);
                }
            }
        }
        return new IPoint(-1, -1);
    }

    public  IPoint CalculateEmptyLeftWallPos(int X, int Y, int wall, int rotationType)
    {
        // Uses the same scan as the right wall: the block grows upward from the anchor, and the
        // row check uses the floor width.
        foreach (Point tempPoint in GetPointList(wall))
        {
            if (tempPoint.State == PointState.PlayerFlag)
            {
                if (Mathf.Abs(tempPoint.iPoint.Y - WidthOfWallAndFloor(wall)) < Y)
                {
                    continue;
                }
                if (Mathf.Abs(tempPoint.iPoint.X - WidthOfWallAndFloor(0)) < X)
                {
                    continue;
                }

                int emptyPosiCount = 0;

                int aposX = 0;
                int aposY = 0;
                for (int k = 0; k < X * Y; k++)
                {
                    Point tempPoints = GetPointList(wall)[(tempPoint.iPoint.X + aposX) * (WidthOfWallAndFloor(wall)) + (tempPoint.iPoint.Y + aposY)];
                    if (tempPoints.State == PointState.PlayerFlag)
                    {
                        emptyPosiCount++;
                    }
                    else
                    {
                        break;
                    }
                    aposY++;
                    if (aposY == Y)
                    {
                        aposX++;
                        aposY = 0;
                    }
                }
                if (emptyPosiCount >= X * Y)
                {
                    // CalculateLeftWallPosition walks rows downward from StartX, so the top row of
                    // the found block is returned. For example, anchor (2,4) with X=3 returns
                    // (4,4), and a later call then covers rows 4, 3 and 2. Only rotation types 0
                    // and 2 return here; other types keep scanning and end in (-1,-1).
                    if (rotationType == 0)
                    {
                        return new IPoint()
                        {
                            X = tempPoint.iPoint.X + X - 1,
                            Y = tempPoint.iPoint.Y
                        };
                    }
                    else if (rotationType == 2)
                    {
                        return new IPoint()
                        {
                            X = tempPoint.iPoint.X + X - 1,
                            Y = tempPoint.iPoint.Y
                        };
                    }
                }
            }
        }
        return new IPoint(-1, -1);
    }

    /// <summary>
    /// 设置适配容器的坐标
    /// </summary>
    /// <param name="wall">判断是那种容器 0-地板  1- 左墙 2-右墙 默认为0</param>
    /// <param name="array">需要存储的容器</param>
    /// <param name="X">存储容器的列</param>
    /// <param name="Y">存储容器的行</param>
    public  void SetAssistPos(int wall, List<Point> array, int X, int Y)
    {
        Point floorTempPoint = new Point();
        // Appends one world offset per cell without clearing array, so array has to start empty
        // for index row*width+column to line up with the grids.
        if (wall == 0 )
        {
            for (int i = 0; i < X; i++)
            {
                for (int j = 0; j < Y; j++)
                {
                    // Floor cells are laid out isometrically: each i step moves (+0.64,+0.32) and
                    // each j step moves (+0.64,-0.32), so i=1, j=2 gives (1.92,-0.32). Because i
                    // is the outer loop, cell (i,j) lands at index i*Y+j.
                    floorTempPoint.X = 0.64f * i + 0.64f * j;
                    floorTempPoint.Y = 0.32f * i - 0.32f * j;
                    array.Add(floorTempPoint);
                }

            }
        }
        else if (wall == 1)
        {
            // The wall loops put j outer, so cell (i,j) lands at index j*X+i. Each j step raises
            // the point by 0.64, and on the left wall each i step moves it 0.64 right and 0.32 up.
            for (int j = 0; j < Y; j++)
            {
                for (int i = 0; i < X; i++)
                {
                    floorTempPoint.X = 0.64f * i;
                    floorTempPoint.Y = 0.64f * j + 0.32f * i;
                    array.Add(floorTempPoint);
                }
            }
        }
        else if (wall == 2)
        {
            // The right wall mirrors that slope: each i step moves 0.64 right and 0.32 down.
            for (int j = 0; j < Y; j++)
            {
                for (int i = 0; i < X; i++)
                {
                    floorTempPoint.X = 0.64f * i;
                    floorTempPoint.Y = 0.64f * j - 0.32f * i;
                    array.Add(floorTempPoint);
                }
            }
        }
    }

    /// <summary>
    /// 计算地板的状态
    /// </summary>
    public  bool CalculateFloorPosition(int StartX, int StartY, int X, int Y, int wall, int type = 1, bool save = true, int buildID = 0)
    {
        // type 1 occupies and expects free cells (State 0), while type 0 frees and expects
        // occupied cells (State 1). For example, type 0 sets star to 1, and each cell found at 1
        // is set to 0.
        int star = 0;
        if (type == 0)
        {
            star = 1;
        }
        Point tempPoint = new Point();
        for (int i = 0; i < X; i++)
        {
            for (int j = 0; j < Y; j++)
            {
                // The footprint runs down in rows from StartX and right in columns from StartY.
                // With floor width 16, start (5,3) and size 2×2, it touches indexes 83, 84, 67 and
                // 68.
                int x = (StartX - i) * (WidthOfWallAndFloor(wall)) + (StartY + j);
                // Any cell outside the list, or past the last column, makes the whole call return
                // false. When save is true, cells before it may already have been changed.
                if ((x < GetPointList(wall).Count) && (x >= 0) && (StartY + j < WidthOfWallAndFloor(wall)))
                {
                    // When save is true, a cell in the wrong state is skipped rather than
                    // reported, so the call still returns true; only check mode (save false)
                    // reports a clash.
                    if (GetPointList(wall)[x].State == star)
                    {
                        if (save)
                        {
                            tempPoint = GetPointList(wall)[x];
                            tempPoint.State = type;
                            // CoverBuildID records which build covers the cell, and
                            // RoomDepthAdapter reads it to find neighbours. The freeing call in
                            // DeleteObject passes 0, which clears it.
                            tempPoint.CoverBuildID = buildID;
                            GetPointList(wall)[x] = tempPoint;
                        }
                    }
                    else if (GetPointList(wall)[x].State != star && !save)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 计算右边墙面
    /// </summary>
    public  bool CalculateRightWallPosition(int StartX, int StartY, int X, int Y, int wall, int type = 1, bool save = true)
    {
        // Unlike the floor variant, a cell in the wrong state returns false even when save is
        // true, and cells changed before it stay changed. Indexes must already lie inside the
        // list, and rows grow upward (StartX+i).
        int star = 0;
        if (type == 0)
        {
            star = 1;
        }
        Point tempPoint = new Point();
        for (int i = 0; i < X; i++)
        {
            for (int j = 0; j < Y; j++)
            {
                if (GetPointList(wall)[(StartX + i) * (WidthOfWallAndFloor(wall)) + (StartY + j)].State == star)
                {
                    if (save)
                    {
                        tempPoint = GetPointList(wall)[(StartX + i) * (WidthOfWallAndFloor(wall)) + (StartY + j)];
                        tempPoint.State = type;
                        GetPointList(wall)[(StartX + i) * (WidthOfWallAndFloor(wall)) + (StartY + j)] = tempPoint;
                    }
                }
                else if (GetPointList(wall)[(StartX + i) * (WidthOfWallAndFloor(wall)) + (StartY + j)].State != star)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 计算左边墙面
    /// </summary>
    public  bool CalculateLeftWallPosition(int StartX, int StartY, int X, int Y, int wall, int type = 1, bool save = true)
    {
        // Follows the same rules as the right wall, but rows run downward from StartX. That is why
        // CalculateEmptyLeftWallPos returns the top row of a free block.
        int star = 0;
        if (type == 0)
        {
            star = 1;
        }
        Point tempPoint = new Point();
        for (int i = 0; i < X; i++)
        {
            for (int j = 0; j < Y; j++)
            {
                if (GetPointList(wall)[(StartX - i) * (WidthOfWallAndFloor(wall)) + (StartY + j)].State == star)
                {
                    if (save)
                    {
                        tempPoint = GetPointList(wall)[(StartX - i) * (WidthOfWallAndFloor(wall)) + (StartY + j)];
                        tempPoint.State = type;
                        GetPointList(wall)[(StartX - i) * (WidthOfWallAndFloor(wall)) + (StartY + j)] = tempPoint;
                    }
                }
                else if (GetPointList(wall)[(StartX - i) * (WidthOfWallAndFloor(wall)) + (StartY + j)].State != star)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 判断两个float的值是否相等
    /// </summary>
    public  bool IsEqual(float a, float b, float absError, float relError)
    {
        // Tests exact equality, then absolute error, then error relative to the smaller magnitude.
        // For a=100, b=101, absError 0.1 and relError 0.02, the result is 1/100=0.01 < 0.02, so
        // true. If the smaller value is 0 and diff is not below absError, the division gives
        // infinity and the result is false.
        float diff = Mathf.Abs(a - b);
        if (a == b)
        {
            return true;
        }
        else if (diff < absError)
        {
            return true;
        }
        else if (Mathf.Abs(a) > Mathf.Abs(b))
        {
            return ((diff / Mathf.Abs(b)) < relError) ? true : false;
        }
        else
        {
            return ((diff / Mathf.Abs(a)) < relError) ? true : false;
        }
    }
    /// <summary>
    /// 获取地板空闲的格子
    /// </summary>
    public  Point GetIdleFloorPoint()
    {
        // Without a floor list the sentinel (-1,-1) is returned, and callers have to check for -1
        // before using the cell.
        if (generateRoom.floorPointList == null)
        {
            return new Point { X = -1, Y = -1 };
        }

        // A cell is idle when it is flagged free and has no buildID. Random.Range with int bounds
        // excludes the upper bound, so index always falls inside the non-empty list.
        List<Point> idleCells = generateRoom.floorPointList.Where(c => { return c.State == PointState.PlayerFlag && c.buildID == 0; }).ToList();
        if (idleCells.Count == 0)
        {
            return new Point { X = -1, Y = -1 };
        }
        int index = UnityEngine.Random.Range(0, idleCells.Count);
        return idleCells[index];
    }

    public List<ShopInfo> ShopInfos;

    public EventManager eventManager;

    public  List<ShopInfo> GetShopInfos(string typeCode)
    {
        // Returns null when ShopInfos is unset but an empty list when nothing matches typeCode;
        // matches are sorted by ShopTaxis in ascending order.
        if (ShopInfos == null)
        {
            return null;
        }

        return ShopInfos.Where(c => { return c.TypeCode == typeCode; }).OrderBy(c => { return c.ShopTaxis; }).ToList();
    }

    public  void CameraMask(int value, bool opera)
    {
        if (opera)
        {
            // value & 31 keeps the shift within 0 to 31, so value 40 acts as layer 8 (bit 256).
            // The plus and minus toggle only that bit when it is clear before adding and set
            // before removing.
            _camera.cullingMask += ((1 << (value & 31)));
        }
        else
        {
            _camera.cullingMask -= ((1 << (value & 31)));
        }
    }

    public  int GetWallOrBuildingIndex(int index)
    {
        if (index == 5001 || index == 5002 || index == 5003 )
        {
            return 2;
        }
        return 0;
    }

    public  int WidthOfWallAndFloor(int index)
    {
        // Walls are half as wide as the floor by integer division: wallWidth 16 gives floor rows
        // of 16 cells and wall rows of 8, and wallWidth 15 gives 15 and 7. Grid indexes everywhere
        // use row * this width + column.
        if (index == 0)
        {
            return generateRoom.wallWidth;
        }
        else
        {
            return (generateRoom.wallWidth / 2);
        }
    }

    public  List<Point> GetPointList(int index)
    {
        // Any index other than 0, 1 or 2 yields null, and callers index the result directly, so
        // build.Wall has to stay in that range.
        if (index == 0)
        {
            return generateRoom.floorPointList;
        }
        if (index == 1)
        {
            return generateRoom.wallPointList_Left;
        }
        if (index == 2)
        {
            return generateRoom.wallPointList_Right;
        }
        return null;
    }

    /// <summary>
    /// 计算一个目标建筑物周围的点
    /// </summary>
    public  IPoint GetAnearPoint(Build build, IPoint targetPoint)
    {
        // Builds a one-cell ring around the floor footprint and returns the free ring cell nearest
        // to targetPoint. For example, StartX 5, StartY 3 and size 2×2 occupy rows 5 to 4 and
        // columns 3 to 4, so the corners become (6,2), (6,5), (3,5) and (3,2).
        IPoint leftPoint = new IPoint();
        IPoint topLeftPoint = new IPoint();
        IPoint rightPoint = new IPoint();
        IPoint topRightPoint = new IPoint();

        RuleBuildBase buildBase = RuleData.GetInstance().GetBuild(build.BuildCode);

        leftPoint.X = build.StartX + 1;
        leftPoint.Y = build.StartY - 1;

        // Clamping keeps the corners on the grid; the upper X limit is the fixed 15 rather than a
        // value from WidthOfWallAndFloor.
        if (leftPoint.Y < 0)
        {
            leftPoint.Y = 0;
        }
        if (leftPoint.X > 15)
        {
            leftPoint.X = 15;
        }

        topLeftPoint.X = leftPoint.X;
        topLeftPoint.Y = build.StartY + buildBase.BuildSizeY;

        rightPoint.X = build.StartX - buildBase.BuildSizeX;
        rightPoint.Y = topLeftPoint.Y;

        if (rightPoint.X < 0)
        {
            rightPoint.X = 0;
        }

        topRightPoint.X = rightPoint.X;
        topRightPoint.Y = leftPoint.Y;

        List<RoadLine> lineList = new List<RoadLine>();

        // The left corner equals the build's own start only when both clamps fired, which means
        // StartX 15 and StartY 0. In that case only the two edges away from those grid borders are
        // walked.
        if (leftPoint.X == build.StartX && leftPoint.Y == build.StartY)
        {
            lineList.Add(new RoadLine
            {
                S = rightPoint,
                E = topLeftPoint
            });

            lineList.Add(new RoadLine
            {
                S = topRightPoint,
                E = rightPoint
            });
        }
        else
        {
            lineList.Add(new RoadLine
            {
                S = leftPoint,
                E = topLeftPoint
            });

            lineList.Add(new RoadLine
            {
                S = topRightPoint,
                E = leftPoint
            });

            lineList.Add(new RoadLine
            {
                S = topRightPoint,
                E = rightPoint
            });

            lineList.Add(new RoadLine
            {
                S = rightPoint,
                E = topLeftPoint
            });
        }

        List<IPoint> emptyCells = new List<IPoint>();

        // Each edge is walked strictly between its end points, so the four corner cells are never
        // candidates. An edge with equal X steps through Y, and any other edge steps through X.
        foreach (var item in lineList)
        {
            IPoint s = item.S;
            IPoint e = item.E;

            if (s.X == e.X)
            {
                for (int i = s.Y + 1; i < e.Y; i++)
                {
                    Point cell = generateRoom.floorPointList.FirstOrDefault(c => { return c.iPoint.X == s.X && c.iPoint.Y == i; });

                    if (cell.State == PointState.PlayerFlag)
                    {
                        emptyCells.Add(new IPoint { X = s.X, Y = i });
                    }
                }
            }
            else
            {
                for (int i = s.X + 1; i < e.X; i++)
                {
                    Point cell = generateRoom.floorPointList.FirstOrDefault(c => { return c.iPoint.X == i && c.iPoint.Y == s.Y; });

                    if (cell.State == PointState.PlayerFlag)
                    {
                        emptyCells.Add(new IPoint { X = i, Y = s.Y });
                    }
                }
            }
        }

        if (emptyCells.Count == 0)
        {
            // A 1×1 build at (0,0) with no free ring cell falls back to cell (1,1) without
            // checking it; any other build with no free ring cell gets (-1,-1).
            if (build.StartX == 0 && build.StartY == 0 && buildBase.BuildSizeX == 1 && buildBase.BuildSizeY == 1)
            {
                emptyCells.Add(new IPoint { X = 1, Y = 1 });
            }
            else
            {
                return new IPoint { X = -1, Y = -1 };
            }
        }

        PointDis dis = null;

        foreach (var item in emptyCells)
        {
            // Squared distance is enough for ranking. Ties go to the later cell because an equal
            // distance still passes the min check: for target (5,5), with (4,5) and then (5,4)
            // both at distance 1, the result is (5,4).
            int cur = (int)(Math.Pow((targetPoint.X - item.X), 2) + Math.Pow((targetPoint.Y - item.Y), 2));

            if (dis != null)
            {
                int min = Math.Min(cur, dis.Dis);

                if (min != cur)
                {
                    continue;
                }
            }

            dis = new PointDis
            {
                Dis = cur,
                Cell = item
            };
        }

        if (dis != null)
        {
            return dis.Cell;
        }

        return new IPoint { X = -1, Y = -1 };
    }

    public Vector3 GetBuildingPositionIndex(Vector3 pos,int index)
    {
        IPoint tempPoint = new IPoint();
        int buildID = 0;
        // Matches pos to a cell by world X and Y within 0.01, then packs that cell's grid
        // coordinates and buildID into x, y and z. With no match, the fields of a newly
        // constructed IPoint and buildID 0 are returned.
        foreach (Point item in GetInstance().GetPointList(index))
        {
            if (Mathf.Abs(pos.x - item.X) < 0.01f && Mathf.Abs(pos.y - item.Y) < 0.01f)
            {
                tempPoint = item.iPoint;
                buildID = item.buildID;
                break;
            }
        }
        return new Vector3(tempPoint.X, tempPoint.Y, buildID);
    }
    /// <summary>
    /// 删除错误的建筑物
    /// </summary>

    public  void DeleteErrorBuilding()
    {
        // Finds the item by the object name "Circle", so each call handles one such object at
        // most.
        GameObject obj = GameObject.Find("Circle");
        if (obj != null)
        {
            PlayerOP op = obj.transform.root.gameObject.GetComponent<PlayerOP>();
            op.DeleteAssistBox();
            Build b = op.build;
            // For editor builds only the matched object is destroyed; for other builds the whole
            // root hierarchy goes.
            if (b.BuildFlag == (int)BuildFlag.EditorBuild)
            {
                Destroy( obj);
            }
            else
            {
                Destroy( obj.transform.root.gameObject);
            }
        }
    }
    /// <summary>
    /// 将下面的小建筑物保存
    /// </summary>
    public  void SaveLittleBuildings(PlayerOP op)
    {
        // Records a save for every registered build whose AttachmentBuildId is op's id; builds
        // attached to those builds are not followed.
        foreach (var item in game_Transforms)
        {
            //判断小建筑物
            if (item.build.AttachmentBuildId == op.build.BuildId)
            {
                IntoBuild(item.build, 1);
            }
        }
    }

    public  void InitAttachmentPointListBuild( PlayerOP playerOp, GameObject _cGo, Build b, PlayerOP op)
    {
        // Places the child object _cGo on its host playerOp and, for obstacles, marks the host
        // cells it covers. Both op and b describe the child: b gives its cell on the host, and op
        // gives its size and obstacle flag.
        if (playerOp != null)
        {
            //小建筑考虑高度
            if (playerOp.AttachmentPointList.Count > playerOp.assistBoxNumberY * b.StartX + b.StartY)
            {
                // The host's attachment grid has assistBoxNumberY cells per row, so start (2,1)
                // with 3 columns uses index 7. An index past the list falls back to cell 0.
                _cGo.transform.position = new Vector3(playerOp.AttachmentPointList[playerOp.assistBoxNumberY * b.StartX + b.StartY].X, playerOp.AttachmentPointList[(playerOp.assistBoxNumberY * b.StartX + b.StartY)].Y, 0);
                //承载父物体
                _cGo.transform.parent = playerOp.transform;
                // Setting parent keeps the world position Unity already has, so only local z is
                // then replaced, with LittleBuildPosZ times that cell's floor value.
                _cGo.transform.localPosition = new Vector3(_cGo.transform.localPosition.x, _cGo.transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * playerOp.AttachmentPointList[playerOp.assistBoxNumberY * b.StartX + b.StartY].floor);
            }
            else
            {
                _cGo.transform.position = new Vector3(playerOp.AttachmentPointList[0].X, playerOp.AttachmentPointList[0].Y, 0);
                //承载父物体
                _cGo.transform.parent = playerOp.transform;
                _cGo.transform.localPosition = new Vector3(_cGo.transform.localPosition.x, _cGo.transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * playerOp.AttachmentPointList[0].floor);
            }

            // Occupies op.assistBoxNumberX × op.assistBoxNumberY host cells from b's start, and
            // also updates matching floor cells.
            if (op.build.IsObstacles == 1)
            {
                //占坑
                //用这里的坐标修改 AssistBase类的PointList的状态
                CalcluateLittle(
        b.StartX, //摆放位置在辅助盒的X
        b.StartY, //摆放位置在辅助盒的Y
        op.assistBoxNumberX,//建筑模型的X
        op.assistBoxNumberY,//建筑模型的Y
        playerOp.assistBoxNumberY, //辅助盒的列数
        playerOp.AttachmentPointList, //小建筑container
        1 //改变状态
        );
            }
        }
    }

    /// <summary>
    /// 删除的方法(删除对象的方法封装，点击删除按钮时调用)
    /// </summary>
    public  void DeleteObject(GameObject obj)
    {
        PlayerOP op = obj.GetComponentInParent<PlayerOP>();
        // An attached item removes only itself, freeing its host's cells if it is an obstacle. A
        // root build also removes every PlayerOP under it and frees their floor cells.
        if (op.build.AttachmentBuildId != 0)
        {
            // The item is recorded as a delete before its flag is cleared and its host cells are
            // freed; it is then passed to both NGUITools.Destroy and Destroy.
            GetInstance().IntoBuild(op.build, 2);
            op.build.BuildFlag = 0;
            if (op.build.IsObstacles == 1)
            {
                //小建筑
                op.CalculateLittlePosition(0);
            }
            op.RemoveOp();
            op.DeleteAssistBox();
            NGUITools.Destroy(op.gameObject);
            Destroy(op.gameObject);
        }
        else
        {
            //把子物体全部移除
            PlayerOP[] opsUnderRoot = obj.transform.root.GetComponentsInChildren<PlayerOP>();
            // GetComponentsInChildren includes the root's own PlayerOP, so this loop also flags,
            // saves through UserData, records and destroys the root.
            foreach (var opUnderRoot in opsUnderRoot)
            {
                opUnderRoot.build.BuildFlag = 0;
                UserData.Instance().UpdateBuild(opUnderRoot.build);
                GetInstance().IntoBuild(opUnderRoot.build, 2);
                if (opUnderRoot.build.AttachmentBuildId == 0)
                {
                    if (opUnderRoot.build.IsObstacles == 1)
                    {
                        // Root-level obstacles free their floor footprint with type 0, which
                        // expects occupied cells and resets them and their CoverBuildID to 0.
                        // Attached items free their host cells instead.
                        GetInstance().Calculate(opUnderRoot.build.StartX, opUnderRoot.build.StartY, opUnderRoot.assistBoxNumberX, opUnderRoot.assistBoxNumberY, opUnderRoot.build.Wall, 0, true, 0);
                    }
                    opUnderRoot.DeleteAttachmentPointList();
                }
                else
                {
                    opUnderRoot.CalculateLittlePosition(0);
                }
                opUnderRoot.RemoveOp();
                opUnderRoot.DeleteAssistBox();
                NGUITools.Destroy(opUnderRoot.gameObject);
                Destroy(opUnderRoot.gameObject);
            }
            // Unity's Destroy takes effect at the end of the frame, so the root's PlayerOP can
            // still be read here to record the delete once more.
            GetInstance().IntoBuild(obj.transform.root.GetComponent<PlayerOP>().build, 2);
        }
    }

    /// <summary>
    /// Moves option just past self on z only when it is not already on the required side: above
    /// self when upOrDown is true, below it otherwise. For example, with self 2.0, upOrDown true
    /// and z 1.5, z becomes 2.01, and the move then spreads to option's own neighbours.
    /// </summary>
    public void ResetBuildDepth(PlayerOP option, float self, bool upOrDown)
    {
        if (isBuildRight(option.transform.position.z, self, upOrDown))
        {
            return;
        }
        else
        {
            if (upOrDown)
            {
                buildPos = option.transform.position;
                buildPos.z = self + 0.01f;
                option.transform.position = buildPos;
                RoomDepthAdapter(option, buildPos.z);
            }
            else
            {
                buildPos = option.transform.position;
                buildPos.z = self - 0.01f;
                option.transform.position = buildPos;

                RoomDepthAdapter(option, buildPos.z);
            }

        } 
    }

    /// <summary>
    /// Equal z counts as the wrong side in both directions, so a build sitting exactly at self is
    /// always moved.
    /// </summary>
    public bool isBuildRight(float target, float self, bool upOrDown)
    {
        if (upOrDown)
        {
            if (target > self)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (target >= self)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public void ResetFollowBuild(PlayerOP option, int buildID, float value)
    {
        // Finds neighbour t by id, then uses the two anchors and footprint sizes to decide whether
        // t goes above (v1) or below (v3) value on z. For example, option at (6,2) with size 2×2
        // and t at (3,5) give 6>3, 2<5 and 6≥3+2, so t goes above. An unknown id changes nothing.
        PlayerOP t = game_Transforms.Where(c => { return c.build.BuildId == buildID; }).FirstOrDefault();
        if (t != null)
        {
            if (option.build.StartX > t.build.StartX)
            {
                if (option.build.StartY < t.build.StartY)
                {
                    if (option.build.StartX >= t.build.StartX + option.assistBoxNumberX)
                    {
                        //v1
                        ResetBuildDepth(t, value, true);
                    }
                    else
                    {
                        if (option.build.StartY <= t.build.StartY - option.assistBoxNumberY)
                        {
                            //v3
                            ResetBuildDepth(t, value, false);
                        }
                        else
                        {
                            // Where the footprints overlap on both axes, option's shape breaks the
                            // tie: wider in X than Y puts t below, otherwise above.
                            if (option.assistBoxNumberX > option.assistBoxNumberY)
                            {
                                //v3
                                ResetBuildDepth(t, value, false);
                            }
                            else
                            {
                                //v1
                                ResetBuildDepth(t, value, true);
                            }
                        }
                    }
                }
                else
                {
                    //v1
                    ResetBuildDepth(t, value, true);
                }
            }
            else
            {
                // Here option.StartX ≤ t.StartX. t's rows run from t.StartX down through
                // t.assistBoxNumberX rows, so this tests whether option's anchor row falls inside
                // t's row range.
                if (option.build.StartX > t.build.StartX - t.assistBoxNumberX)
                {
                    if (option.build.StartY < t.build.StartY)
                    {
                        //v3
                        ResetBuildDepth(t, value, false);
                    }
                    else
                    {
                        //v1
                        ResetBuildDepth(t, value, true);
                    }
                }
                else
                {
                    if (option.build.StartY > t.build.StartY)
                    {
                        if (option.build.StartX <= t.build.StartX - t.assistBoxNumberX)
                        {
                            //v3
                            ResetBuildDepth(t, value, false);
                        }
                        else
                        {
                            // In this mirrored case the tie-break is reversed: option wider in X
                            // than Y puts t above.
                            if (option.assistBoxNumberX > option.assistBoxNumberY)
                            {
                                //v1
                                ResetBuildDepth(t, value, true);
                            }
                            else
                            {
                                //v3
                                ResetBuildDepth(t, value, false);
                            }
                        }
                    }
                    else
                    {
                        //v3
                        ResetBuildDepth(t, value, false);
                    }
                }
            }
        }
    }

    public void RoomDepthAdapter(PlayerOP option, float value)
    {
        // Walks the ring of cells one step outside option's footprint, covering rows StartX+1 down
        // to StartX-assistBoxNumberX and columns StartY-1 to StartY+assistBoxNumberY. Middle rows
        // take only the two end columns, while the first and last rows take every column.
        for (int i = 0; i < option.assistBoxNumberX + 2; i++)
        {//获取建筑上一行的地板
            for (int j = 0; j < option.assistBoxNumberY + 2; j++)
            {
                if (i != 0 && i != option.assistBoxNumberX + 1)
                {
                    if (j == 0 || j == option.assistBoxNumberY + 1)
                    {
                        // Rows and columns are both bounded by the grid width of option's wall, so
                        // ring cells off the grid are skipped.
                        if ((option.build.StartY - 1 + j) >= 0 && (option.build.StartY - 1 + j) <= WidthOfWallAndFloor(option.build.Wall) - 1)
                        {
                            if (option.build.StartX + 1 - i >= 0 && option.build.StartX + 1 - i <= WidthOfWallAndFloor(option.build.Wall) - 1)
                            {
                                int index = (option.build.StartX + 1 - i) * (WidthOfWallAndFloor(option.build.Wall)) + option.build.StartY - 1 + j;
                                if (0 <= index && index <= GetPointList(option.build.Wall).Count)
                                {
                                    if (GetPointList(option.build.Wall)[index].CoverBuildID != 0)
                                    {
                                        // Each covering build is handled once per pass. It is
                                        // added to roomBuildID before ResetFollowBuild runs, which
                                        // may move it and recurse into RoomDepthAdapter for its
                                        // own ring.
                                        if (!this.roomBuildID.Contains(GetPointList(option.build.Wall)[index].CoverBuildID))
                                        {
                                            this.roomBuildID.Add(GetPointList(option.build.Wall)[index].CoverBuildID);

                                            ResetFollowBuild(option, GetPointList(option.build.Wall)[index].CoverBuildID, value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((option.build.StartY - 1 + j) >= 0 && (option.build.StartY - 1 + j) <= WidthOfWallAndFloor(option.build.Wall) - 1)
                    {
                        if (option.build.StartX + 1 - i >= 0 && option.build.StartX + 1 - i <= WidthOfWallAndFloor(option.build.Wall) - 1)
                        {
                            int index = (option.build.StartX + 1 - i) * (WidthOfWallAndFloor(option.build.Wall)) + option.build.StartY - 1 + j;
                            if (0 <= index && index <= GetPointList(option.build.Wall).Count)
                            {
                                if (GetPointList(option.build.Wall)[index].CoverBuildID != 0)
                                {
                                    if (!this.roomBuildID.Contains(GetPointList(option.build.Wall)[index].CoverBuildID))
                                    {
                                        this.roomBuildID.Add(GetPointList(option.build.Wall)[index].CoverBuildID);

                                        ResetFollowBuild(option, GetPointList(option.build.Wall)[index].CoverBuildID, value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 计算建筑坐标
    /// </summary>
    public  Vector3 getBuildPosition(PlayerOP op)
    {
        // X and Y come from the anchor cell's world offset, and z depends on the build's kind.
        // Root floor obstacles use the average floor value over their footprint, other obstacles
        // use floor*0.001 plus NoObstaclesBuildPositionZ, and non-obstacles use
        // NoObstaclesBuildPositionZ alone; each is then scaled by BuildPositionZ.
        Point tempPoint = GetPointList(op.build.Wall)[op.build.StartX * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY];
        float tempFloat = GetPointList(op.build.Wall)[op.build.StartX * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY].floor;
        if (op.build.IsObstacles == 1)
        {
            if (op.build.Wall == 0 && op.build.AttachmentBuildId == 0)
            {
                int indexX = 0;
                int indexY = 0;
                // RotationType 2 swaps the footprint sides, so a 3×1 build covers 1 row by 3
                // columns.
                if (op.build.RotationType == 2)
                {
                    indexX = op.assistBoxNumberY;
                    indexY = op.assistBoxNumberX;
                }
                else
                {
                    indexX = op.assistBoxNumberX;
                    indexY = op.assistBoxNumberY;
                }
                float temps = 0;
                for (int i = 0; i < indexX; i++)
                {
                    for (int j = 0; j < indexY; j++)
                    {
                        temps += this.GetPointList(op.build.Wall)[(op.build.StartX - i) * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY + j].floor;
                    }
                }

                // For example, two cells with floor 2 and 4 average to 3, giving z = 3 ×
                // BuildPositionZ; neighbours are pushed relative to that same z before the method
                // returns.
                tempFloat = temps / (indexX * indexY);
                this.roomBuildID.Clear();
                this.roomBuildID.Add(op.build.BuildId);
                RoomDepthAdapter(op, SceneSingleInstance.GetInstance().BuildPositionZ * tempFloat);
            }
            else
            {
                tempFloat = GetPointList(op.build.Wall)[op.build.StartX * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY].floor * 0.001f + SceneSingleInstance.GetInstance().NoObstaclesBuildPositionZ;
            }
        }
        else
        {
            tempFloat = SceneSingleInstance.GetInstance().NoObstaclesBuildPositionZ;
        }
        // No transform of op itself is set here; only neighbours may already have been moved.
        return new Vector3(tempPoint.X, tempPoint.Y, tempFloat * SceneSingleInstance.GetInstance().BuildPositionZ);
    }

    /// <summary>
    /// Returns only the z value and runs the same neighbour pass, but reads the footprint sides
    /// without the rotation swap. Wall or attached obstacles use the raw anchor floor, and
    /// non-obstacles use floor*0.001 plus NoObstaclesBuildPositionZ; all cases are scaled by
    /// BuildPositionZ.
    /// </summary>
    public float getBuildPositionFloor(PlayerOP op)
    {
        float tempFloat = 0f;
        if (op.build.IsObstacles == 1)
        {
            if (op.build.Wall == 0 && op.build.AttachmentBuildId == 0)
            {
                float temps = 0;
                for (int i = 0; i < op.assistBoxNumberX; i++)
                {
                    for (int j = 0; j < op.assistBoxNumberY; j++)
                    {
                        temps += this.GetPointList(op.build.Wall)[(op.build.StartX - i) * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY + j].floor;
                    }
                }

                tempFloat = temps / (op.assistBoxNumberX * op.assistBoxNumberY);
                this.roomBuildID.Clear();
                this.roomBuildID.Add(op.build.BuildId);
                RoomDepthAdapter(op, SceneSingleInstance.GetInstance().BuildPositionZ * tempFloat);
            }
            else
            {
                tempFloat = GetPointList(op.build.Wall)[op.build.StartX * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY].floor;
            }
        }
        else
        {
            tempFloat = GetPointList(op.build.Wall)[op.build.StartX * (WidthOfWallAndFloor(op.build.Wall)) + op.build.StartY].floor * 0.001f + SceneSingleInstance.GetInstance().NoObstaclesBuildPositionZ;
        }
        return SceneSingleInstance.GetInstance().BuildPositionZ * tempFloat;
    }
    /// <param name="operType">1 保存 2 删除</param>
    public void IntoBuild(Build b, int operType)
    {
        // Upserts by BuildId: a new entry copies position, rotation, attachment and wall, and an
        // existing entry has the same fields refreshed. Any operType other than 1 records Type 3.
        var build = buildInfos.FirstOrDefault(c => { return c.BuildId == b.BuildId; });
        if (build == null)
        {
            build = new BuildInfo();
            build.BuildId = b.BuildId;
            build.X = b.StartX;
            build.Y = b.StartY;
            build.RotationType = b.RotationType;
            build.AttachmentBuildId = b.AttachmentBuildId;
            build.Wall = b.Wall;
            if (operType == 1)
            {

                // A save records Type 2 when BuildFlag equals BuildFlag.EditorBuild or the raw
                // value 2, and Type 1 otherwise.
                build.Type = b.BuildFlag == (int)BuildFlag.EditorBuild ? 2 : 1;
                if (b.BuildFlag == 2)
                {
                    build.Type = 2;
                }
            }
            else
            {
                build.Type = 3;
            }
            this.buildInfos.Add(build);
        }
        else
        {
            build.X = b.StartX;
            build.Y = b.StartY;
            build.Wall = b.Wall;
            build.RotationType = b.RotationType;
            build.AttachmentBuildId = b.AttachmentBuildId;
            if (operType == 1)
            {

                build.Type = b.BuildFlag == (int)BuildFlag.EditorBuild ? 2 : 1;
                if (b.BuildFlag == 2)
                {
                    build.Type = 2;
                }
            }
            else
            {
                build.Type = 3;
            }
        }
    }
}
