/*
 * Drives a placeable building while the player edits it: it shows a grid of assist boxes under it,
 * snaps its dragged position to allowed grid points, then either commits the placement or reverts
 * it. The same component rotates or mirrors the building and keeps the room's occupancy data in
 * step. Buildings that can be covered by small items also publish their own points, so small items
 * can sit on them. It also shows the selection circle and an event bubble. The work is shared
 * through lists held by GameSingleInstance (assist boxes, their states, floor points), so
 * ShowAssistBox must run before BuildDrag and CloseAssistBox. SignOriginalLocalPosition must run
 * before ChangeDirection reads the stored positions.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class PlayerOP : MonoBehaviour
{

    public delegate void TestStatusDelegate();
    /// <summary>
    /// 建筑标签位置选中不能重合状态会调用
    /// </summary>
    public TestStatusDelegate testStatusDelegate;

    /// <summary>
    /// Data record of this object; its Wall, IsObstacles, EnableCover/EnableCoverEd, RotationType,
    /// StartX/StartY and AttachmentBuildId fields choose most branches below, and ChangeDirection
    /// writes RotationType and Wall back into it.
    /// </summary>
    public Build build;
    //辅助框数量
    public int assistBoxNumberX;
    /// <summary>
    /// Footprint size in cells; ChangeDirection swaps it with assistBoxNumberX for floor items, and
    /// AttachmentPointList is laid out with this as the row length, so cell (i, j) is at index
    /// assistBoxNumberY * i + j.
    /// </summary>
    public int assistBoxNumberY;
    //特殊处理,如果不是4方向排布的时候，attachmentPointList 处理可能会出现奔溃
    public bool specialBuild;

    //点击方向计算的时候需要转换层级,左旋转
    public Vector3 ChangeLocalPosition;
    //点击方向计算的时候需要转换层级,右旋转
    public Vector3 ChangeHindLocalPosition;
    //前景层碰撞添加的v3
    public Vector3 AttachmentBuildV3;
    //附属物品节点（小物件）
    public List<Point> AttachmentPointList = new List<Point>();
    /// <summary>
    /// Offsets from the building used instead of the grid when specialBuild is set: this list
    /// serves RotationType 0, the Turn list serves RotationType 2, and a small item's StartX
    /// indexes into both.
    /// </summary>
    public List<Vector3> AttachmentPointV3;
    public List<Vector3> AttachmentPointV3Turn;
    private Camera _camera;
    /// <summary>
    /// Last snapped position accepted by CalculatedV3, together with v3h_X; a drag step only moves
    /// the building when the new snap compares differently against these, measured as distances
    /// from f_D.
    /// </summary>
    private float v3h_Y = -2;
    private int f_D = 1;
    /// <summary>
    /// Scratch point reused by CalculatedV3 to hold the snapped (px, py) pair before it is checked.
    /// </summary>
    private Point _point;
    // 找最大，最小值的数组
    private Point[] arrayMax;
    /// <summary>
    /// Scratch arrays refilled on every CalculatedV3 call: candidate points on the greater-or-equal
    /// and less-or-equal side of the dragged position, first on X, then (the 2 pair) on Y.
    /// </summary>
    private Point[] arrayMin;
    private Point[] arrayMax2;
    private Point[] arrayMin2;

    /// <summary>
    /// 图片中心点的transform
    /// </summary>
    private Transform spriteTran;

    /// <summary>
    /// 鼠标按下时的屏幕坐标
    /// </summary>
    private Vector3 mouseClickPosition;

    /// <summary>
    /// 按下时的建筑物的的世界坐标
    /// </summary>
    private Vector3 buildClickPosition;
    /// <summary>
    /// 新的坐标位置
    /// </summary>
    private float v3h_X;

    /// <summary>
    /// Event tied to the bubble currently shown; while it is non-null ShowPiPao adds no second
    /// bubble, and ClosePiPao resets it.
    /// </summary>
    public EventModel BuildEvent;

    /// <summary>
    /// 调整前的坐标，用来判断是否能放置
    /// </summary>
    public Vector3 startVecto3;

    /// <summary>
    /// 点击方向之前的缩放大小
    /// </summary>
    private Vector3 startScale;

    /// <summary>
    /// 方向点击转向之前的位置
    /// </summary>
    private Vector3 OriginalLocalPosition;

    /// <summary>
    /// 方向点击转向之前的屁股位置
    /// </summary>
    private Vector3 OriginalHindLocalPosition;

    private GenerateRoom my_GenerateRoom;

    private void Start()
    {
        _camera = GameSingleInstance.GetInstance()._camera;
        my_GenerateRoom = GameSingleInstance.GetInstance().generateRoom;
        spriteTran = GetComponentInChildren<SpriteRenderer>().transform;
        // Only items hosted on another building register in game_Transforms; RemoveOp takes them
        // out again.
        if ( build != null && build.AttachmentBuildId != 0)
        {
            GameSingleInstance.GetInstance().game_Transforms.Add(this);
        }
        // The component is disabled right after setup, so Unity's per-frame callbacks do not run
        // for it; its behaviour comes only from calls by other code and UI events.
        this.enabled = false;
    }

    /// <summary>
    ///  前景层附属节点
    /// </summary>
    public void AttachmentPoint()
    {
        // Only obstacles that can be covered but do not cover (EnableCover 0, EnableCoverEd 1) act
        // as hosts for small items; any other build adds no points here.
        if (build.IsObstacles == 1 && build.EnableCover == 0 && build.EnableCoverEd == 1)
        {
            if (!specialBuild)
            {
                Point _pointAttachment = new Point();
                IPoint _iPoint = new IPoint();
                int floor = 1;
                // Builds one point per footprint cell, row by row over i, so the point for cell
                // (i, j) lands at index assistBoxNumberY * i + j, the index used by CloseAssistBox
                // and TurnAttchmentBuildings.
                for (int i = 0; i < assistBoxNumberX; i++)
                {
                    for (int j = 0; j < assistBoxNumberY; j++)
                    {
                        // Each step in i moves 0.64 right and 0.32 up and each step in j moves
                        // 0.64 right and 0.32 down, giving a diamond grid anchored at the
                        // building, lifted by AttachmentBuildV3.y.
                        _pointAttachment.X = 0.64f * i + 0.64f * j + transform.position.x;
                        _pointAttachment.Y = 0.32f * i + (-0.32f) * j + transform.position.y + AttachmentBuildV3.y;
                        _pointAttachment.State = PointState.PlayerFlag;
                        _pointAttachment.buildID = build.BuildId;
                        // Sort floor: with assistBoxNumberX = 2, cells (0,0),(0,1) get 21,22 and
                        // cells (1,0),(1,1) get 11,12, since the counter restarts at 1 for each i.
                        _pointAttachment.floor = Mathf.Abs(i - assistBoxNumberX) * 10 + floor;
                        _pointAttachment.active = true;
                        floor++;
                        _iPoint.X = i;
                        _iPoint.Y = j;
                        _pointAttachment.iPoint = _iPoint;
                        _pointAttachment.Cover = true;
                        // Each point goes both into this building's list and into the room's
                        // floorPointList; DeleteAttachmentPointList removes it from both.
                        AttachmentPointList.Add(_pointAttachment);
                        GameSingleInstance.GetInstance().generateRoom.floorPointList.Add(_pointAttachment);
                    }
                    floor = 1;
                }
            }
            else
            {
                Point _pointAttachment = new Point();
                IPoint _iPoint = new IPoint();
                int floor = 1;
                // RotationType 0 reads AttachmentPointV3, RotationType 2 reads
                // AttachmentPointV3Turn, and types 1 and 3 add no points; floors run 1, 2, 3 in
                // list order and iPoint.X is the list index.
                if (build.RotationType == 0)
                {
                    foreach (Vector3 position in AttachmentPointV3)
                    {
                        _pointAttachment.X = transform.position.x + position.x;
                        _pointAttachment.Y = transform.position.y + position.y;
                        _pointAttachment.State = PointState.PlayerFlag;
                        _pointAttachment.buildID = build.BuildId;
                        _pointAttachment.floor = floor;
                        _pointAttachment.active = true;
                        _iPoint.X = floor - 1;
                        _iPoint.Y = 0;
                        _pointAttachment.iPoint = _iPoint;
                        _pointAttachment.Cover = true;
                        AttachmentPointList.Add(_pointAttachment);
                        GameSingleInstance.GetInstance().generateRoom.floorPointList.Add(_pointAttachment);
                        floor++;
                    }
                }
                else if (build.RotationType == 2)
                {
                    foreach (Vector3 position in AttachmentPointV3Turn)
                    {
                        _pointAttachment.X = transform.position.x + position.x;
                        _pointAttachment.Y = transform.position.y + position.y;
                        _pointAttachment.State = PointState.PlayerFlag;
                        _pointAttachment.buildID = build.BuildId;
                        _pointAttachment.floor = floor;
                        _pointAttachment.active = true;
                        _iPoint.X = floor - 1;
                        _iPoint.Y = 0;
                        _pointAttachment.iPoint = _iPoint;
                        _pointAttachment.Cover = true;
                        AttachmentPointList.Add(_pointAttachment);
                        GameSingleInstance.GetInstance().generateRoom.floorPointList.Add(_pointAttachment);
                        floor++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 删除游戏可见的试试保存点
    /// </summary>
    public void RemoveOp()
    {
        GameSingleInstance.GetInstance().game_Transforms.Remove(this);
    }

    /// <summary>
    /// 计算最小数组
    /// </summary>
    /// <param name="pArray"></param>
    /// <returns></returns>
    private Point Min_Array(Point[] pArray,bool b)
    {
        // pArray needs at least one element; b = true compares X, false compares Y, the first
        // minimum wins a tie, and the whole Point is returned.
        Point tempPoint = pArray[0];
        if (b)
        {
            for (int i = 1; i < pArray.Length; i++)
            {
                if (tempPoint.X > pArray[i].X)
                {
                    tempPoint = pArray[i];
                }
            }
        }
        else
        {
            for (int i = 1; i < pArray.Length; i++)
            {
                if (tempPoint.Y > pArray[i].Y)
                {
                    tempPoint = pArray[i];
                }
            }
        }
        return tempPoint;
    }

    /// <summary>
    /// 计算最大数组
    /// </summary>
    /// <param name="pArray"></param>
    /// <returns></returns>
    private Point Max_Array(Point[] pArray, bool b)
    {
        // Mirror of Min_Array: needs a non-empty array, b picks X or Y, and the first maximum wins
        // a tie.
        Point tempPoint = pArray[0];
        if (b)
        {
            for (int i = 1; i < pArray.Length; i++)
            {
                if (tempPoint.X < pArray[i].X)
                {
                    tempPoint = pArray[i];
                }
            }
        }
        else
        {
            for (int i = 1; i < pArray.Length; i++)
            {
                if (tempPoint.Y < pArray[i].Y)
                {
                    tempPoint = pArray[i];
                }
            }
        }
        return tempPoint;
    }

    /// <summary>
    /// 根据鼠标按下的位置计算出应该显示的位置点
    /// </summary>
    /// <param name="po">放置物的坐标</param>
    /// <param name="point">能放置的点坐标数组</param>
    private void CalculatedV3(Vector3 po, List<Point> point)
    {
        //靠墙建筑物
        if (build.Wall != 0)
        {
            // A wall item dragged far enough to the other side flips walls: Wall 2 flips at x < -2
            // and Wall 1 at x > 1, both only for 0 < y < 4, and ChangeDirection(1) swaps the Wall
            // value itself.
            if (build.Wall == 2)
            {
                if (po.y > 0 && po.y < 4 && po.x < -2)
                {
                    ChangeDirection(1);
                }
            }
            else if (build.Wall == 1)
            {
                if (po.y > 0 && po.y < 4 && po.x > 1)
                {
                    ChangeDirection(1);
                }
            }
        }
        //点标记
        float px = -1, py = -1;
        int index = 0;
        int index2 = 0;
        float pLeft = -1, pRight = -1;
        int indexLeft = 0;
        int indexRight = 0;

        // Obstacles that cover others may snap to any point; all other builds may only snap to
        // points whose Cover flag is false, so host attachment points are excluded for them.
        if (build.IsObstacles == 1 && build.EnableCover == 1 && build.EnableCoverEd == 0)
        {
            //层级逻辑处理
            arrayMax = point.Where(w => w.X >= po.x).ToArray();
            arrayMin = point.Where(w => w.X <= po.x).ToArray();
        }
        else
        {
            //能覆盖和能被覆盖的非障碍物
            arrayMax = point.Where(w => w.X >= po.x && !w.Cover).ToArray();
            arrayMin = point.Where(w => w.X <= po.x && !w.Cover).ToArray();
        }
        if (arrayMax.Length > 0)
        {
            pLeft = Min_Array(arrayMax, true).X;
        }
        if (arrayMin.Length > 0)
        {
            pRight = Max_Array(arrayMin, true).X;
        }
        // Picks the nearer neighbour on X, preferring the greater side on a tie. Example with
        // points at X 0.64 and 1.28 and po.x = 1.0: the distances are 0.28 and 0.36, so px becomes
        // 1.28.
        if (arrayMax.Length>0 && arrayMin.Length>0)
        {
            if (Mathf.Abs(pRight - po.x) >= Mathf.Abs(pLeft - po.x))
            {
                px = pLeft;
            }
            else
            {
                px = pRight;
                index = indexRight;
            }
        }
        else if (arrayMax.Length==0 && arrayMin.Length > 0)
        {
            // When only one side has candidates that side is used; with no candidates px stays at
            // -1.
            px = pRight;
        }
        else if (arrayMax.Length > 0 && arrayMin.Length == 0)
        {
            px = pLeft;
        }

        //纵向
        if (build.IsObstacles == 1 && build.EnableCover == 1 && build.EnableCoverEd == 0)
        {
            //层级逻辑处理
            arrayMax2 = point.Where(w => w.Y >= po.y).ToArray();
            // Y is snapped the same way and independently of X, so (px, py) can be a pair that is
            // not a real grid point; ComparePoint below rejects such pairs.
            arrayMin2 = point.Where(w => w.Y <= po.y).ToArray();
        }
        else
        {
            //能覆盖和能被覆盖的非障碍物
            arrayMax2 = point.Where(w => w.Y >= po.y && !w.Cover).ToArray();
            arrayMin2 = point.Where(w => w.Y <= po.y && !w.Cover).ToArray();
        }
        if (arrayMax2.Length > 0)
        {
            pLeft = Min_Array(arrayMax2, false).Y;
        }
        if (arrayMin2.Length > 0)
        {
            pRight = Max_Array(arrayMin2, false).Y;
        }
        if (arrayMax2.Length > 0 && arrayMin2.Length > 0)
        {
            if (Mathf.Abs(pRight - po.y) >= Mathf.Abs(pLeft - po.y))
            {
                py = pLeft;
            }
            else
            {
                py = pRight;
                index2 = indexRight;
            }
        }
        else if (arrayMax2.Length == 0 && arrayMin2.Length > 0)
        {
            py = pRight;
        }
        else if (arrayMax2.Length > 0 && arrayMin2.Length == 0)
        {
            py = pLeft;
        }
        _point.X = px;
        _point.Y = py;
        // f_D is 1, so both coordinates are compared as distances from 1; when both match the last
        // accepted ones, nothing is redone.
        if (Mathf.Abs(_point.X - f_D) != Mathf.Abs(v3h_X - f_D) || Mathf.Abs(_point.Y - f_D) != Mathf.Abs(v3h_Y - f_D))
        {
            if (ComparePoint(_point, point))
            {
                // Z is set to -5, in front of placed buildings, while dragging; the listener then
                // rechecks overlap and the pair is stored as the last accepted snap.
                transform.position = new Vector3(px, py, -5);
                if (testStatusDelegate != null)
                {
                    testStatusDelegate();
                }
                v3h_X = px;
                v3h_Y = py;
            }
        }
    }

    /// <summary>
    /// 对比能放置的数组
    /// </summary>
    /// <param name="p">需要判断的点</param>
    /// <param name="point">数组</param>
    private bool ComparePoint(Point p, List<Point> point)
    {
        // Linear search over the candidate list; X and Y must both match within 0.0001 absolute or
        // relative error, and an empty list gives false.
        bool b = false;
        foreach (Point compPoint in point)
        {
            if (IsEqual(p.X, compPoint.X, 0.0001f, 0.0001f) && IsEqual(p.Y, compPoint.Y, 0.0001f, 0.0001f))
            {
                b = true;
                break;
            }
        }
        return b;
    }

    /// <summary>
    /// 移除前景层可见的点(货架，柜子)
    /// </summary>
    public void DeleteAttachmentPointList()
    {
        // Uses the same host condition as AttachmentPoint, so only points that method created are
        // removed; the list is then emptied, ready for a fresh AttachmentPoint call.
        if (build.IsObstacles == 1 && build.EnableCover == 0 && build.EnableCoverEd == 1)
        {
            foreach (Point po in AttachmentPointList)
            {
                if (GameSingleInstance.GetInstance().generateRoom.floorPointList.Contains(po))
                {
                    GameSingleInstance.GetInstance().generateRoom.floorPointList.Remove(po);
                }
            }
            AttachmentPointList.Clear();
        }
    }

    /// <summary>
    /// 生成辅助框 不传type表示刚生成，传0表示生成初始化位置1表示移动生成 
    /// </summary>
    public void ShowAssistBox(int type = 0)
    {
        // The mouse position and the building position at this moment are the origin that
        // BuildDrag adds the mouse delta to.
        mouseClickPosition = _camera.ScreenToWorldPoint(Input.mousePosition);
        buildClickPosition = transform.position;
        //重新刷新
        if (build.AttachmentBuildId == 0)
        {
            // Type 0 starts an edit: a floor obstacle first frees its cells (state 0) so it does
            // not collide with itself. Hosted items free their cells on the host instead. Type 1
            // comes from ChangeDirection, which has already updated occupancy.
            if (type == 0)
            {
                //删去原来的障碍格子，计算周围能动的格子
                if (build.IsObstacles == 1)
                {
                    GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, build.Wall, 0, true, 0); 
                }
            }
        }
        else
        {
            //删除小建筑物选中的格子
            CalculateLittlePosition(0);
        }
        // Attachment points are dropped while editing and are rebuilt by AttachmentPoint once the
        // building is placed or turned.
        DeleteAttachmentPointList();
        //辅助框清除点数据
        string prefabName = SceneSingleInstance.GetInstance().box;
        // Wall 0 uses the plain box prefab, Wall 2 the right-wall box and Wall 1 the left-wall
        // box.
        if (build.Wall == 0)
        {
            prefabName = SceneSingleInstance.GetInstance().box;
        }
        else if (build.Wall == 2)
        {
            prefabName = SceneSingleInstance.GetInstance().rightWall_box;
        }

        else if (build.Wall == 1)
        {
            prefabName = SceneSingleInstance.GetInstance().leftWall_box;
        }

        Transform tempTran = GameObjecter.GetInstance().ResourcesFind<GameObject>(prefabName).transform;
        // One box per footprint cell, each with an AssistBoxState on its first child; PlaceBool
        // later reads those states from the shared list.
        for (int i = 0; i < assistBoxNumberX * assistBoxNumberY; i++)
        {
            Transform t = Instantiate(tempTran);
            t.GetChild(0).gameObject.AddComponent<AssistBoxState>();
            GameSingleInstance.GetInstance().assistBoxList.Add(t);
            GameSingleInstance.GetInstance().assistBoxState.Add(t.GetComponentInChildren<AssistBoxState>());
        }

        List<Point> v3s = new List<Point>();

        // A zero-sized footprint creates no boxes and stops here, so startVecto3 and startScale
        // are left unchanged.
        if (assistBoxNumberX == 0 || assistBoxNumberY == 0)
        {
            return;
        }

        // 设置辅助框的位置
        GameSingleInstance.GetInstance().SetAssistPos(build.Wall, v3s, assistBoxNumberX, assistBoxNumberY);

        // SetAssistPos fills v3s with one local offset per box; parenting the boxes to the
        // building makes them follow it while dragged.
        for (int i = 0; i < assistBoxNumberX * assistBoxNumberY; i++)
        {
            GameSingleInstance.GetInstance().assistBoxList[i].parent = transform;
            GameSingleInstance.GetInstance().assistBoxList[i].localPosition = new Vector3(v3s[i].X, v3s[i].Y, 0.0001f);
        }
        // Only a fresh edit records the original footprint, the revert position and, for build
        // types 5001 to 5003, the scale used later to detect a flip.
        if (type == 0)
        {
            //顺便两个一起加载使用
            InitOriAssist();
        }
        if (type != 1)
        {
            startVecto3 = transform.position;
        }
        if (type == 0)
        {
            if (build.BuildType == 5001 || build.BuildType == 5002 || build.BuildType == 5003)
            {
                startScale = transform.GetChild(0).localScale;
            }
        }
    }

    /// <summary>
    /// 生成与Build一样的Box用来方便以后的判断
    /// </summary>
    private void InitOriAssist()
    {
        // Places a second set of boxes at the footprint's current spot and then unparents them, so
        // they stay where the building started while it is dragged. They get no AssistBoxState, so
        // PlaceBool ignores them.
        string prefabName = SceneSingleInstance.GetInstance().box;
        if (build.Wall == 0)
        {
            prefabName = SceneSingleInstance.GetInstance().box;
        }
        else if (build.Wall == 2)
        {
            prefabName = SceneSingleInstance.GetInstance().rightWall_box;
        }
        else if (build.Wall == 1)
        {
            prefabName = SceneSingleInstance.GetInstance().leftWall_box;
        }

        Transform tempTran = GameObjecter.GetInstance().ResourcesFind<GameObject>(prefabName).transform;
        for (int i = 0; i < assistBoxNumberX * assistBoxNumberY; i++)
        {
            Transform t = Instantiate(tempTran);
            GameSingleInstance.GetInstance().assistBoxListOri.Add(t);
        }

        List<Point> v3s = new List<Point>();

        if (assistBoxNumberX == 0 || assistBoxNumberY == 0)
        {
            return;
        }

        // 设置辅助框的位置
        GameSingleInstance.GetInstance().SetAssistPos(build.Wall, v3s, assistBoxNumberX, assistBoxNumberY);

        for (int i = 0; i < assistBoxNumberX * assistBoxNumberY; i++)
        {
            GameSingleInstance.GetInstance().assistBoxListOri[i].parent = transform;
            GameSingleInstance.GetInstance().assistBoxListOri[i].localPosition = new Vector3(v3s[i].X, v3s[i].Y, -0.01f);
            GameSingleInstance.GetInstance().assistBoxListOri[i].parent = null;
        }
    }

    /// <summary>
    /// 关闭辅助框
    /// </summary>
    public void CloseAssistBox()
    {
        // Placement is committed only if no assist box reports state 1; otherwise the building
        // returns to startVecto3.
        if (PlaceBool())
        {
            float buildPositionZ = 0;
            //靠墙建筑不参与碰撞
            if (build.AttachmentBuildId == 0)
            {
                //计算出点放置后的
                if (build.IsObstacles == 1)
                {
                    // Marks the footprint cells as occupied by this BuildId (state 1), undoing the
                    // release done in ShowAssistBox.
                    GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, build.Wall, 1, true, build.BuildId);
                }
                //解除自身依附关系
                transform.parent = null;
                // Floor items take their depth from getBuildPositionFloor, while wall items sit at
                // a fixed -0.01.
                buildPositionZ = GameSingleInstance.GetInstance().getBuildPositionFloor(this);
                Vector3 position = Vector3.zero;
                if (build.Wall == 0)
                {
                    if (build.IsObstacles == 1)
                    {
                        position = new Vector3(transform.position.x, transform.position.y, buildPositionZ);
                    }
                    else if (build.IsObstacles == 0)
                    {
                        position = new Vector3(transform.position.x, transform.position.y, buildPositionZ);
                    }
                }
                else if (build.Wall == 2)
                {
                    position = new Vector3(transform.position.x, transform.position.y, -0.01f); 
                }
                else if (build.Wall == 1)
                {
                    position = new Vector3(transform.position.x, transform.position.y, -0.01f);
                }
                transform.position = position;
            }            
            // A host rebuilds its attachment points at the new spot; non-host builds add nothing.
            AttachmentPoint();
            //把本身的设置成子物体
            if (build.AttachmentBuildId != 0)
            {
                // A small item becomes a child of its host, and its depth is LittleBuildPosZ times
                // the floor of the host cell. Example: a host with assistBoxNumberY 2 and StartX
                // 1, StartY 0 reads index 2, the cell (1,0).
                transform.parent = GameSingleInstance.GetInstance().GetAttachmentBuild(build.AttachmentBuildId);
                PlayerOP hostOp = transform.root.GetComponent<PlayerOP>();
                if (!hostOp.specialBuild)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * (hostOp.AttachmentPointList[hostOp.assistBoxNumberY * build.StartX + build.StartY].floor));
                }
                else
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * (hostOp.AttachmentPointList[build.StartX].floor));
                }
                CalculateLittlePosition(1);
            }
            //生成真正的build
            GameSingleInstance.GetInstance().IntoBuild(build, 1);
            // Hosts are saved together with their small items.
            if (build.IsObstacles == 1 && build.EnableCover == 0 && build.EnableCoverEd == 1)
            {
                //储存小建筑物
                GameSingleInstance.GetInstance().SaveLittleBuildings(this);
            }
        }
        else
        {
            //执行方法的后续其他操作
            print("can not move to the same place");
            // Reverts the position and, for build types 5001 to 5003, flips back if the child
            // scale no longer matches startScale, then drops the assist boxes.
            transform.position = startVecto3;
            GameSingleInstance.GetInstance().playerOption.UpdateBuildingPositionIndex(transform, build.Wall);
            if (startScale != transform.GetChild(0).localScale)
            {
                if (build.BuildType == 5001 || build.BuildType == 5002 || build.BuildType == 5003)
                {
                    ChangeDirection(1);
                }
            }
            DeleteAssistBox();
        }
    }

    /// <summary>
    /// 删除辅助框
    /// </summary>
    public void DeleteAssistBox()
    {
        //游戏局内数组list也要删除
        foreach (Transform t in GameSingleInstance.GetInstance().assistBoxList)
        {
            // Destroys both box sets and empties the shared lists, and also clears
            // testStatusDelegate, so any overlap listener must be set again for the next edit.
            Destroy(t.gameObject);
        }
   
        foreach (Transform tt in GameSingleInstance.GetInstance().assistBoxListOri)
        {
            Destroy(tt.gameObject);
        }

        GameSingleInstance.GetInstance().assistBoxListOri.Clear();
        GameSingleInstance.GetInstance().assistBoxState.Clear();
        GameSingleInstance.GetInstance().assistBoxList.Clear();
        testStatusDelegate = null;
    }

    /// <summary>
    /// 不改变引用的辅助框，删除
    /// </summary>
    public void DeleteAssistOriBox()
    {
        foreach (Transform t in GameSingleInstance.GetInstance().assistBoxListOri)
        {
            Destroy(t.gameObject);
        }
        GameSingleInstance.GetInstance().assistBoxListOri.Clear();
    }

    /// <summary>
    /// 判断放置物是否和其他的放置物重合
    /// </summary>
    /// <returns></returns>
    private bool PlaceBool()
    {
        // Any box with state 1 marks an overlap and blocks placement; an empty state list allows
        // placement.
        List<AssistBoxState> box = GameSingleInstance.GetInstance().assistBoxState;
        bool b = true;
        for (int i = 0; i < box.Count; i++)
        {
            if (box[i].state == 1)
            {
                print("!!!");
                b = false;
                break;
            }
        }
        return b;
    }

    /// <summary>
    /// 对比两个值是否近似相等
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="absError">绝对精度</param>
    /// <param name="relError">相对精度</param>
    private bool IsEqual(float a, float b, float absError, float relError)
    {
        // Checks the absolute difference first, then the difference relative to the smaller
        // magnitude. Example: 100 and 100.005 differ by 0.005, which fails 0.0001 absolute, but
        // 0.005 / 100 = 0.00005 passes relative. A zero divisor gives infinity, so the check
        // returns false.
        if (a == b) return true;
        if (Math.Abs(a - b) < absError)
        {
            return true;
        }
        if (Math.Abs(a) > Math.Abs(b))
        {
            return ((Math.Abs(a - b) / Math.Abs(b)) < relError) ? true : false;
        }
        return ((Math.Abs(a - b) / Math.Abs(a)) < relError) ? true : false;
    }

    /// <summary>
    /// 记录buildling左右方向的位置变化信息
    /// </summary>
    public void SignOriginalLocalPosition()
    {
        // Stores the local positions of the front child (0) and rear child (1); ChangeDirection
        // restores them for RotationType 0 and 1.
        OriginalLocalPosition = transform.GetChild(0).localPosition;
        OriginalHindLocalPosition = transform.GetChild(1).localPosition;
    }

    /// <summary>
    /// n=0 计算使用，n=1使用的方向变化，切换使用的方向
    /// </summary>
    /// <param name="n"></param>
    public void ChangeDirection(int n=0)
    {
        //做偏转角度的计算，如果可以正常放置就执行，如果不能正常放置就返回原来的位置
        if (build.IsObstacles == 1 && build.Wall == 0)
        {
            // A floor obstacle first frees its cells, then tests the swapped footprint (Y by X)
            // without marking it. A hosted item re-registers on its host, and b stays true.
            if (build.AttachmentBuildId == 0)
            {
                GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, build.Wall, 0, true, 0);
            }
            else
            {
                CalculateLittlePosition();
            }
        }
        bool b = true;
        if (build.IsObstacles == 1 && build.Wall == 0)
        {
            if (build.AttachmentBuildId == 0)
            {
                //判断是否能放置
                b = GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberY, assistBoxNumberX, build.Wall, 1, false, 0);
            }
            else
            {
                CalculateLittlePosition(1);
            }
        }
        if (b)
        {
            // Rule type 2 uses a four-state cycle 0→2→3→1→0 (front, mirrored front, mirrored rear,
            // rear); other rule types toggle only between 0 and 2.
            int rotationType = RuleData.GetInstance().GetRotationType(build.BuildCode);
            //处理附属的方向 1,左右移动图片  2.有方块的隐藏左右的方向
            if (rotationType == 2)
            {
                if (n != 0)
                {
                    //0正1反2右旋转反转3隐藏转
                    if (build.RotationType == 0)
                    {
                        build.RotationType = 2;
                    }
                    else if (build.RotationType == 2)
                    {
                        build.RotationType = 3;
                    }
                    else if (build.RotationType == 1)
                    {
                        build.RotationType = 0;
                    }
                    else if (build.RotationType == 3)
                    {
                        build.RotationType = 1;
                    }
                }
                //正
                if (build.RotationType == 0)
                {
                    // Front states show child 0 at its stored or changed position, mirrored for 2,
                    // and hide child 1. Rear states below show child 1 and hide child 0's sprites.
                    Transform originalCover = transform.GetChild(0);
                    Transform originalHinder = transform.GetChild(1);
                    originalCover.localPosition = OriginalLocalPosition;
                    originalCover.localScale = new Vector3(1, 1, 1);
                    originalHinder.gameObject.SetActive(false);
                    originalCover.GetComponent<SpriteRenderer>().enabled = true;
                    originalCover.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                else if (build.RotationType == 2)
                {
                    Transform originalCover = transform.GetChild(0);
                    Transform originalHinder = transform.GetChild(1);

                    originalCover.localPosition = ChangeLocalPosition;
                    originalCover.localScale = new Vector3(-1, 1, 1);
                    originalHinder.gameObject.SetActive(false);
                    originalCover.GetComponent<SpriteRenderer>().enabled = true;
                    originalCover.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                }
                //反
                else if (build.RotationType == 1)
                {
                    Transform originalCover = transform.GetChild(0);
                    Transform originalHinder = transform.GetChild(1);

                    originalHinder.localPosition = OriginalHindLocalPosition;
                    originalHinder.localScale = new Vector3(1, 1, 1);
                    originalHinder.gameObject.SetActive(true);
                    originalCover.GetComponent<SpriteRenderer>().enabled = false;
                    originalCover.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
                else if (build.RotationType == 3)
                {
                    Transform originalCover = transform.GetChild(0);
                    Transform originalHinder = transform.GetChild(1);

                    originalHinder.localPosition = ChangeHindLocalPosition;
                    originalHinder.localScale = new Vector3(-1, 1, 1);
                    originalHinder.gameObject.SetActive(true);
                    originalCover.GetComponent<SpriteRenderer>().enabled = false;
                    originalCover.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            else
            {
                if (n != 0)
                {
                    build.RotationType = build.RotationType == 0 ? 2 : 0;
                }
                Transform originalCoverr = transform.GetChild(0);
                // Here the front sprite is mirrored on every successful call, even with n = 0,
                // while only n decides whether RotationType changes.
                originalCoverr.localScale = new Vector3(originalCoverr.localScale.x * (-1), originalCoverr.localScale.y, originalCoverr.localScale.z);
                
                if (build.RotationType == 0)
                {
                    originalCoverr.localPosition = OriginalLocalPosition;
                }
                else if (build.RotationType == 2)
                {
                    originalCoverr.localPosition = ChangeLocalPosition;
                }
            }
            //处理长宽信息
            if (build.Wall == 0)
            {
                // Floor items swap their footprint on every successful call; wall items keep their
                // size and, when n is 1, move to the opposite wall instead.
                int temp = 0;
                temp = assistBoxNumberX;
                assistBoxNumberX = assistBoxNumberY;
                assistBoxNumberY = temp;
            }
            else
            {
                if (n == 1)
                {
                    //靠墙物品转换靠墙，只是反转了而已
                    if (build.Wall == 1)
                    {
                        build.Wall = 2;
                    }
                    else if (build.Wall == 2)
                    {
                        build.Wall = 1;
                    }
                    GameSingleInstance.GetInstance().IntoBuild(build, 1);
                }
            }

            //重新绘制障碍
            if (build.IsObstacles == 1 && build.Wall == 0)
            {
                // Marks the new footprint as occupied under this BuildId before the change is
                // saved to user data.
                if (build.AttachmentBuildId == 0)
                {
                    GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, build.Wall, 1, true, build.BuildId);
                }
                else
                {
                    CalculateLittlePosition(1);
                }
            }
            //修改方向数据
            UserData.Instance().UpdateBuild(build);
            if (n == 1)
            {
                //根据旋转刷新辅助框(里面包含了清除之前的之后重新计算的方法n=1)
                DeleteAssistBox();
                // ShowAssistBox(1) rebuilds the boxes without releasing cells or resetting
                // startVecto3; the building is then re-registered and its attachment points
                // rebuilt for the new orientation.
                ShowAssistBox(n);
                GameSingleInstance.GetInstance().IntoBuild(build, 1);
                AttachmentPoint();
            }

            //多层建筑修正
            TurnAttchmentBuildings();
            // Floor obstacles recompute their depth, because the swapped footprint can change
            // their sort order.
            if (build.Wall==0&&build.IsObstacles == 1 && build.AttachmentBuildId == 0)
            {
                float buildPositionZ = GameSingleInstance.GetInstance().getBuildPositionFloor(this);
                Vector3 position = Vector3.zero;
                position = new Vector3(transform.position.x, transform.position.y, buildPositionZ);
                transform.position = position;
            }
        }
        else
        {
            //重新绘制障碍
            if (build.IsObstacles == 1)
            {
                // Rotation failed: the old footprint, which was freed above, is marked occupied
                // again.
                if (build.AttachmentBuildId == 0)
                {
                    GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, build.Wall, 1, true, build.BuildId);
                }
                else
                {
                    CalculateLittlePosition();
                }
            }
        }
    }

    /// <summary>
    /// 多层建筑差值计算
    /// </summary>
    public void TurnAttchmentBuildings()
    {
        // After a host turns, each small item it carries is moved to the matching cell of the new
        // layout, and its depth is set again from that cell's floor.
        if (build.IsObstacles == 1 && build.EnableCover == 0 && build.EnableCoverEd == 1)
        {
            PlayerOP[] childOps = GetComponentsInChildren<PlayerOP>();
            foreach (PlayerOP po in childOps)
            {
                if (po.build.AttachmentBuildId == build.BuildId)
                {
                    if (!specialBuild)
                    {
                        print(po.build.StartX);
                        print(po.build.StartY);
                        if (build.RotationType == 0)
                        {
                            // For the new RotationType 0: StartX becomes |StartY -
                            // assistBoxNumberX + 1| and StartY becomes the old StartX. Example:
                            // with assistBoxNumberX 3 and an item at (0,1), |1-3+1| = 1, so the
                            // item moves to (1,0).
                            int x1 = po.build.StartX;
                            int x2 = Mathf.Abs(po.build.StartY - assistBoxNumberX + 1);
                            po.build.StartX = x2;
                            po.build.StartY = x1;
                            po.transform.position = new Vector3(AttachmentPointList[assistBoxNumberY*po.build.StartX + po.build.StartY].X, AttachmentPointList[assistBoxNumberY * po.build.StartX + po.build.StartY].Y, po.transform.position.z);
                            po.transform.localPosition = new Vector3(po.transform.localPosition.x, po.transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * AttachmentPointList[assistBoxNumberY * po.build.StartX + po.build.StartY].floor);
                        }
                        else if (build.RotationType == 2)
                        {
                            // For the new RotationType 2: StartX takes the old StartY and StartY
                            // becomes |old StartX - assistBoxNumberY + 1|.
                            int x1 = po.build.StartY;
                            int x2 = Mathf.Abs(po.build.StartX - assistBoxNumberY + 1);
                            po.build.StartX = x1;
                            po.build.StartY = x2;
                            po.transform.position = new Vector3(AttachmentPointList[assistBoxNumberY * po.build.StartX + po.build.StartY].X, AttachmentPointList[assistBoxNumberY * po.build.StartX + po.build.StartY].Y, po.transform.position.z);
                            po.transform.localPosition = new Vector3(po.transform.localPosition.x, po.transform.localPosition.y, SceneSingleInstance.GetInstance().LittleBuildPosZ * AttachmentPointList[assistBoxNumberY * po.build.StartX + po.build.StartY].floor);
                        }
                    }
                    else
                    {
                        // Special hosts place items by StartX directly from the offset list that
                        // matches the rotation.
                        if (build.RotationType == 0)
                        {
                            po.transform.localPosition = new Vector3(AttachmentPointV3[po.build.StartX].x, AttachmentPointV3[po.build.StartX].y, SceneSingleInstance.GetInstance().LittleBuildPosZ * AttachmentPointList[po.build.StartX].floor);
                        }
                        else if (build.RotationType == 2)
                        {
                            po.transform.localPosition = new Vector3(AttachmentPointV3Turn[po.build.StartX].x, AttachmentPointV3Turn[po.build.StartX].y, SceneSingleInstance.GetInstance().LittleBuildPosZ * AttachmentPointList[po.build.StartX].floor);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建辅助外框
    /// </summary>
    public void CreateCircle()
    {
        // Removes any previous circle found by name, then picks a prefab and scale from the first
        // CircleCollider2D radius in the children.
        Destroy(GameObjecter.GetInstance().GameObjectFind(SceneSingleInstance.GetInstance().circle));
        string circleName = String.Empty;
        float raius = GetComponentInChildren<CircleCollider2D>().radius;
        float scale = 0f;
        // Ranges: below 0.5 uses circle_1 at r + 0.4; 0.5 up to 1.1 uses circle_1 at r + 0.2; 1.1
        // up to 2 uses circle_2 at sqrt(r) - 0.4; 2 and above uses circle_3 at sqrt(r) - 0.8.
        // Example: r = 1.44 gives 1.2 - 0.4 = 0.8.
        if (raius<0.5f)
        {
            circleName = SceneSingleInstance.GetInstance().UIObject + "circle_1";
            scale = raius + 0.4f;
        }
        else if (raius < 1.1f && raius>=0.5f)
        {
            circleName = SceneSingleInstance.GetInstance().UIObject + "circle_1";
            scale = raius + 0.2f;
        }
        else if (raius >= 1.1f && raius < 2f)
        {
            circleName = SceneSingleInstance.GetInstance().UIObject + "circle_2";
            scale = Mathf.Sqrt(raius);
            scale -= 0.4f;
        }
        else if (raius >= 2f)
        {
            circleName = SceneSingleInstance.GetInstance().UIObject + "circle_3";
            scale = Mathf.Sqrt(raius);
            scale -= 0.8f;
        }
        if (circleName != String.Empty)
        {
            GameObject temp = Instantiate(GameObjecter.GetInstance().ResourcesFind<GameObject>(circleName)) as GameObject;
            if (temp != null)
            {   
                //方向禁用    
                temp.transform.parent = transform;
                // Giving the circle the shared name lets the next CreateCircle call find and
                // destroy it.
                temp.name = SceneSingleInstance.GetInstance().circle;
                if (build.Wall!=0)
                {
                    // Wall items lose the circle's fourth child.
                    Destroy(temp.transform.GetChild(3).gameObject);
                }  
                //这里只修改X,Y
                temp.transform.localScale = new Vector3(scale, scale, 1);
                temp.transform.localPosition = new Vector3(GetComponentInChildren<SpriteRenderer>().transform.localPosition.x, GetComponentInChildren<SpriteRenderer>().transform.localPosition.y, -10f);
                // Dragging the circle's circle_move child drives BuildDrag.
                UIEventListener.Get(temp.transform.Find("circle_move").gameObject).onDrag = BuildDrag;
            }
        }
    }

    public int getSortInt(int x, int y, int width, int height)
    {
        // Integer halves of the size are added, then x for tall footprints or y otherwise.
        // Example: x 2, y 3, width 2, height 4 gives 2+3+1+2 = 8, then + x = 10.
        int result = x + y + width / 2 + height / 2;
        if (height > width)
        {
            result += x;
        }
        else
        {
            result += y;
        }
        return result;
    }

    /// <summary>
    /// 小建筑计算与大建筑物占位关系
    /// </summary>
    /// <param name="state">state=0删除，1增加</param>
    public void CalculateLittlePosition(int state=0)
    {
        // The host is the root object's PlayerOP; the item's own start and size are passed with
        // the host's row length and point list. state 0 frees the cells and 1 marks them, and
        // special hosts use the special variant.
        PlayerOP hostOp = transform.root.GetComponent<PlayerOP>();
        if (!hostOp.specialBuild)
        {
            GameSingleInstance.GetInstance().CalcluateLittle(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, hostOp.assistBoxNumberY, hostOp.AttachmentPointList, state);
        }
        else
        {
            GameSingleInstance.GetInstance().CalcluateLittleSpecial(build.StartX, build.StartY, assistBoxNumberX, assistBoxNumberY, hostOp.assistBoxNumberY, hostOp.AttachmentPointList, state);
        }
    }

    /// <summary>
    /// 前景层界面的建筑框拖拽
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    public void BuildDrag(GameObject go, Vector2 delta)
    {
        if (SceneSingleInstance.GetInstance().buildCanMove)
        {
            // The target is the building's position when editing began plus the mouse's world
            // movement since then, snapped to the point list for this wall type; dragging is
            // ignored while buildCanMove is false.
            CalculatedV3(buildClickPosition + _camera.ScreenToWorldPoint(Input.mousePosition) - mouseClickPosition,GameSingleInstance.GetInstance().GetPointList(build.Wall));
        }
    }

    /// <summary>
    /// 冒泡
    /// </summary>
    /// <param name="paopaoName"></param>
    /// <param name="eventModel"></param>
    public void ShowPiPao(string paopaoName,EventModel eventModel)
    {
        // Needs a qipao child and no bubble already shown; otherwise it returns without changes.
        Transform piPaoTransform = transform.FindChild("qipao");
        if (piPaoTransform == null)
        {
            return;
        }
        if (BuildEvent != null)
        {
            return;
        }
        GameObject go = Instantiate(GameSingleInstance.GetInstance().paopao);
        go.transform.parent = piPaoTransform.transform;
        go.transform.localPosition = new Vector3(0, 0, -1.0f);
        // The bubble sprite is looked up by name among all sprites under charater/qipao; with no
        // match the sprite is set to null.
        Sprite[] spps = Resources.LoadAll<Sprite>("charater/qipao");
        go.transform.FindChild("chifan").GetComponent<SpriteRenderer>().sprite = spps.FirstOrDefault(c => c.name == paopaoName);
        BuildEvent = eventModel;
        CircleCollider2D col= go.transform.GetComponentInChildren<CircleCollider2D>();
        // Clicking the bubble's collider calls GotoBuild.
        UIEventListener.Get(col.gameObject).onClick = GotoBuild;
    }

    /// <summary>
    /// 关闭冒泡
    /// </summary>
    public void ClosePiPao()
    {
        // Clears the event first, then destroys the first bubble under qipao if one exists.
        BuildEvent = null;
        Transform piPaoTransform = transform.FindChild("qipao");
        if (piPaoTransform != null && piPaoTransform.childCount>0)
        {
            Destroy(piPaoTransform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// 去哪个建筑物建筑物模型
    /// </summary>
    /// <param name="obj"></param>
    private void GotoBuild(GameObject obj)
    { 
        PlayerMove player = GameSingleInstance.GetInstance().player;
        // The request is ignored only while both player flags are set, and only obstacle builds
        // send the player to the building.
        if (player.inJiaoHu && player.waitHuanhu)
        {
            return;
        }
        if (build.IsObstacles == 1)
        {
            player.GotoBuild(build);
        }
    }

}
