/*
 * Builds the room scene on a 2:1 diamond grid. Start sets the grid width and calls Init, which
 * fills the logical point lists for the two walls and the floor, then either asks the server for
 * room data or goes straight to LoadRoomInfo. LoadRoomInfo draws walls, floor and furniture
 * through CreateUserBuild, which falls back to InitWall and InitFloor, then places the player and,
 * when visiting, the friend on idle floor points. Floor tiles outside the starting 8×8 block sit
 * in numbered groups under RoomFloors, and the comma-separated RoomArea string names the groups
 * that are open. The extend tips let the owner buy another group, after which the scene reloads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GenerateRoom : MonoBehaviour
{
    public GameObject floorGuidesPrefab;//向导预制件
    public GameObject wallGuides_RightPrefab;//向导预制件
    public GameObject wallGuides_LeftPrefab;//向导预制件
    public GameObject wall_LeftPrefab;//墙预制件
    public GameObject wall_RightPrefab;//墙预制件
    public GameObject floorPrefab;//地板预制件
    public GameObject RoomExtendLine;
    public GameObject visitBtn;//访问按钮
    public GameObject ownerBtns;//拥有者按钮
    public List<Point> wallPointList_Left;//逻辑墙运算列表
    public List<Point> wallPointList_Right;//逻辑墙运算列表
    public List<Point> floorPointList;//逻辑地板运算列表
    public List<Point> PointList;
    public GameObject buildClone;
    public GameObject room_box;
    /// <summary>
    /// Logical grid width: each wall has wallWidth columns of points and the floor has wallWidth²
    /// points, drawn as wallWidth/2 visual tiles per side, because each tile spans two logical
    /// steps. Start sets it from floorNum.
    /// </summary>
    public int wallWidth;//宽度
    /// <summary>
    /// Child 0 holds the floor guide arrows and child 1 holds the wall guide arrows.
    /// </summary>
    public Transform GuidesFile;
    public Transform wallsLeft;
    public Transform wallsRight;
    /// <summary>
    /// Parent of the starting floor tiles; its RoomFloors child holds the numbered groups of extra
    /// tiles.
    /// </summary>
    public Transform floorFile;
    /// <summary>
    /// Scratch value used when InitWall adjusts segment scale.
    /// </summary>
    private Vector3 v3Pos;

    #region 单例模式
    private static GenerateRoom instance = null;
    /// <summary>
    /// Looks up the scene's GenerateRoom on the first call and caches it. While none exists it
    /// returns null and searches again on the next call.
    /// </summary>
    public static GenerateRoom getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(GenerateRoom)) as GenerateRoom;
        }
        return instance;
    }
    #endregion

    /// <summary>
    /// Order matters here: wallWidth must be set before Init, which sizes and fills every point
    /// list from it. LoadBuilds runs before Init, because Init can draw the owner's room at once.
    /// </summary>
    void Start()
    {
        EventClick.UnRegisterClick(EventClick.EntryHouse);
        wallWidth = SceneSingleInstance.GetInstance().floorNum;

        //加载默认
        BuildResource.getInstance().LoadBuilds();
        Init();
    }

    void writeLog(string str)
    {
    }

    #region 初始化
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        //构造逻辑瓷砖和地址对象
        Point tempWall = new Point();
        // Each wall gets 8 height rows per column, added column by column, so entry i*8+j is
        // column i, height j.
        Point tempWall2 = new Point();
        Point tempFloor = new Point();
        IPoint temptp = new IPoint();

        wallPointList_Left = new List<Point>(wallWidth * 8);//初始化墙逻辑列表, 令行列一致
        wallPointList_Right = new List<Point>(wallWidth * 8);//初始化墙逻辑列表, 令行列一致
        floorPointList = new List<Point>(wallWidth * wallWidth);//初始化地板逻辑列表
        for (int i = 0; i < wallWidth; i++)//循环行
        {
            for (int j = 0; j < 8; j++)//循环列
            {
                // The right wall starts at x 0 and steps +0.64 per column, while the left wall
                // starts at -0.64 and steps -0.64. Both drop 0.32 per column to follow the floor
                // diagonal. Example: i=1, j=2 gives right X 0.64 and Y 1.28-0.32+0.16=1.12; the
                // left point has X -1.28 and the same Y.
                tempWall.X = i * 0.64f;
                tempWall.Y = j * 0.64f + (-0.32f) * i + 0.16f;
                tempWall.State = PointState.PlayerFlag;
                tempWall.floor = 1;
                tempWall.active = true;
                temptp.X = i;
                temptp.Y = j;
                tempWall.iPoint = temptp;
                wallPointList_Right.Add(tempWall);

                tempWall2.X = i * (-0.64f) - 0.64f;
                tempWall2.Y = j * 0.64f + (-0.32f) * i + 0.16f;
                tempWall2.State = PointState.PlayerFlag;
                tempWall2.floor = 1;
                tempWall2.active = true;
                temptp.X = i;
                temptp.Y = j;
                tempWall2.iPoint = temptp;
                wallPointList_Left.Add(tempWall2);
            }
        }

        // floor starts at the row index and grows by one per column, so each floor point gets
        // i+j+1. Later code multiplies this value by BuildPositionZ to get z.
        int floor = 0;
        for (int i = 0; i < wallWidth; i++)//循环行
        {
            floor = i;
            for (int j = 0; j < wallWidth; j++)//循环列
            {
                // Example: i=1, j=2 gives X -0.64+1.28-0.32=0.32, Y -0.32-0.64-0.32=-1.28 and
                // floor 4. The list is row-major, with entry i*wallWidth+j.
                tempFloor.X = (-0.64f * i) + (0.64f * j) + (-0.32f);
                tempFloor.Y = (-0.32f * i) + (-0.32f) * j + (-0.32f);
                tempFloor.State = PointState.PlayerFlag;
                tempFloor.floor = floor + 1;
                temptp.X = i;//x坐标
                temptp.Y = j;//Y坐标
                tempFloor.iPoint = temptp;
                // Only the 16×16 block of points with i and j up to 15 starts active. This matches
                // the 8×8 starting tiles, each covering 2×2 points. InitFloor later activates the
                // points under opened groups.
                if (i <= 15 && j <= 15)
                {
                    tempFloor.active = true;
                }
                else
                {
                    tempFloor.active = false;
                    
                }

                floorPointList.Add(tempFloor);

                floor++;
            }
        }
        // Both button sets stay hidden until LoadRoomInfo shows the one for owner or visitor mode.
        ownerBtns.SetActive(false);
        visitBtn.SetActive(false);
        // In visitor mode, LoadRoomInfo runs as the callback of the friend request, which sends
        // the friend id, or the other action code when FriendId is 0. For the owner's own room it
        // runs immediately with null.
        if (!UIStatus.LoadOwner)
        {
            if (UIStatus.FriendId == 0)
            {
                //查看房主房屋信息
                FriendService.CtosAction(2,0,string.Empty,0,0,0,0, LoadRoomInfo);
            }
            else
            {
                //查看房主或者好友房屋信息
                FriendService.CtosAction(1, UIStatus.FriendId, string.Empty, 0, 0, 0, 0, LoadRoomInfo);
            }
        }
        else
        {
            LoadRoomInfo(null);
        }
    }

    private void LoadRoomInfo(object obj)
    {

        //创建墙和地板装修
        CreateUserBuild(UserData.Instance().GetUsingBuilds(UIStatus.LoadOwner));
        // CreateUserBuild above has already run InitFloor, so the active flags of opened groups
        // are set before the player's A* setup below reads floorPointList.
        try
        {
            if (!UIStatus.LoadOwner)
            {
                // Visitor mode: the friend avatar is shown and gets a heart bubble when SendHelp
                // is set. It starts on an idle floor point and wanders over floorPointList, and
                // the visit button replaces the owner buttons.
                GameSingleInstance.GetInstance().friend.gameObject.SetActive(true);
                if (UserData.Instance().FriendInfo.SendHelp)
                {
                    GameSingleInstance.GetInstance().friend.ShowPiPao("aixin", true);

                }
                //初始化随机创建位置
                Point tempPoint = GameSingleInstance.GetInstance().GetIdleFloorPoint();
                Vector3 position = new Vector3(tempPoint.X, tempPoint.Y, SceneSingleInstance.GetInstance().BuildPositionZ * tempPoint.floor);
                GameSingleInstance.GetInstance().friend.SetPlayerInitPos(position);
                GameSingleInstance.GetInstance().friend.RandomMove(floorPointList);

                visitBtn.SetActive(true);
            }
            else
            {
                ownerBtns.SetActive(true);
            }

            PlayerMove player = GameSingleInstance.GetInstance().player;
            player.InitAStar(floorPointList);

            Point point = GameSingleInstance.GetInstance().GetIdleFloorPoint();
            // z is floor times BuildPositionZ, the same depth rule getBuildPosition uses for
            // furniture.
            Vector3 v = new Vector3(point.X, point.Y, SceneSingleInstance.GetInstance().BuildPositionZ * point.floor);
            player.SetPlayerInitPos(v);
            //自动触发走动记录
            EventService.CtosAction(1, UIStatus.LoadOwner ? UserData.Instance().OwnerInfo.Player.PlayerId : UserData.Instance().FriendInfo.Player.PlayerId, 0, null);
            SoundManager.GetInstance().SetMusic(SoundManager.GetInstance().houseMusic, true);
        }
        catch (Exception e)
        {
            // Any failure is only printed, and the scene stays as far as setup got.
            print("LoadRoomInfo error:" + e);
        }
    }

    private void LookPlayer(GameObject obj)
    {
        PlayerInfo playerinfo = UserData.Instance().FriendInfo;
        GameObject prefabes = Resources.Load("Prefab/UI/Friend/Friend_Dialog") as GameObject;
        GameObject Root = GameObject.Find("UI Root");
        GameObject g = NGUITools.AddChild(Root, prefabes);
        FriendDetail fd = g.GetComponent<FriendDetail>();
        fd.LoadInfo(playerinfo, null);
        fd.LoadDress(playerinfo.DresseList, playerinfo.Player);
    }

    /// <summary>
    /// 创建用户装修墙等
    /// </summary>
    public void CreateUserBuild(List<Build> builds)
    {
        // Works in two passes. Top-level builds (AttachmentBuildId 0) come first; walls and floors
        // replace the room skin with start true, so nothing is recorded, and everything else goes
        // to CreateStuff. Top-level builds are skipped entirely while buildClone is null.
        try
        {
            bool hasWall = false;
            bool hasFloor = false;
            List<Build> attachedBuilds=new List<Build>();
            if (builds != null && builds.Count != 0)
            {
                foreach (Build build in builds)
                {
                    if (build.AttachmentBuildId==0)
                    {
                        if (buildClone != null)
                        {

                            if (build.BuildType == (int)BuildType.WALL)
                            {
                                GameObject obj = GameObjecter.GetInstance().ResourcesFind<GameObject>(SceneSingleInstance.GetInstance().RoomObject + build.BuildCode);
                                ChangeWall(build, true);
                                hasWall = true;

                                            

                            }
                            else if (build.BuildType == (int)BuildType.FLOOR)
                            {
                                GameObject obj = GameObjecter.GetInstance().ResourcesFind<GameObject>(SceneSingleInstance.GetInstance().RoomObject + build.BuildCode);
                                ChangeFloor(build, true);
                                hasFloor = true;
                            }
                            else
                            {
                                GameSingleInstance.GetInstance().playerOption.CreateStuff(BuildResource.getInstance().GetBuildingSprites(),buildClone, build);
                            }


                        }
                    }
                    else if (build.AttachmentBuildId != 0)
                    {
                        attachedBuilds.Add(build);
                    }
                }
                // Attached builds are matched against game_Transforms only after the first pass.
                // One with no host of that BuildId is dropped, and one whose id matches several
                // hosts is created once per match.
                if (attachedBuilds!=null&&attachedBuilds.Count!=0)
                {
                    foreach (Build build in attachedBuilds)
                    {
                        foreach (PlayerOP hostOp in GameSingleInstance.GetInstance().game_Transforms)
                        {
                            if (hostOp.build.BuildId == build.AttachmentBuildId)
                            {
                                GameSingleInstance.GetInstance().playerOption.CreateStuff(BuildResource.getInstance().GetBuildingSprites(), buildClone, build, build.AttachmentBuildId, hostOp);
                            }
                        }
                    }
                }
            }
            // A null or empty list, or one with no wall or no floor entry, gets the default wall
            // and floor codes drawn instead.
            if (!hasWall)
            {
                InitWall("QD1017", 1);
            }
            if (!hasFloor)
            {
                InitFloor("QD2021", 1);
            }
        }
        catch (Exception e)
        {
            print("CreateUserBuild error:" + e);
        }
    }

    /// <summary>
    /// 创建用户装修墙等
    /// </summary>
    public GameObject CreateUserBuild(Build build,int flag=1)
    {
        // Places one build chosen by the user. Walls and floors go through ChangeWall or
        // ChangeFloor with start false, which records the change, and the method returns null.
        // Other builds get a wall index and a free start cell; X or Y of -1 means no space, so
        // null is returned and nothing is created. Exceptions are printed and also give null.
        try
        {
            if (build.BuildType == (int)BuildType.WALL)
            {
                GameObject obj = GameObjecter.GetInstance().ResourcesFind<GameObject>(SceneSingleInstance.GetInstance().RoomObject + build.BuildCode);
                ChangeWall(build);
            }
            else if (build.BuildType == (int)BuildType.FLOOR)
            {
                GameObject obj = GameObjecter.GetInstance().ResourcesFind<GameObject>(SceneSingleInstance.GetInstance().RoomObject + build.BuildCode);
                ChangeFloor(build);
            }
            else
            {
                RuleBuildBase rule = RuleData.GetInstance().GetBuild(build.BuildCode);
                build.Wall = GameSingleInstance.GetInstance().GetWallOrBuildingIndex(rule.BuildType);//计算创建的位置
                IPoint point = GameSingleInstance.GetInstance().SelectEmptyBuildingPos(rule.BuildSizeX, rule.BuildSizeY, build.Wall,build.RotationType);//计算创建的位置
                if (point.X != -1 && point.Y != -1)
                {
                    // StartX and StartY are stored before CreateStuff and IntoBuild read the
                    // build, and BuildFlag is set to flag last.
                    build.StartX = point.X;
                    build.StartY = point.Y;
                    GameObject obj = GameSingleInstance.GetInstance().playerOption.CreateStuff(BuildResource.getInstance().GetBuildingSprites(),buildClone, build);
                    GameSingleInstance.GetInstance().IntoBuild(build, 1);
                    build.BuildFlag = flag;
                    return obj;
                }
            }

            return null;
        }
        catch (Exception e)
        {
            print("CreateUserBuild22 error:" + e);
            return null;
        }
    }

    /// <summary>
    /// 获取摆放物品的世界坐标
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    public Vector3 getBuildPosition(int _x, int _y,int wall)
    {
        // Each point list is row-major, with WidthOfWallAndFloor(wall) entries per row. Example:
        // width 24, _x 2, _y 5 gives index 2*24+5=53. z uses the same floor times BuildPositionZ
        // rule as the characters.
        Point p = GameSingleInstance.GetInstance().GetPointList(wall)[_x * GameSingleInstance.GetInstance().WidthOfWallAndFloor(wall) + _y];
        return new Vector3(p.X, p.Y, p.floor * SceneSingleInstance.GetInstance().BuildPositionZ);
    }

    /// <summary>
    /// 重置列表状态
    /// </summary>
    public void ResetFloorListState()
    {
        // Clears occupancy (State, Cover, buildID, CoverBuildID) on every floor point but keeps
        // coordinates, floor and active. Each entry is read, changed and written back to the list.
        Point temp=new Point();
        for (int i = 0; i < floorPointList.Count; i++)
        {
            temp = floorPointList[i];
            temp.State = PointState.PlayerFlag;
            temp.Cover = false;
            temp.buildID = 0;
            temp.CoverBuildID = 0;
            floorPointList[i] = temp;
        }
    }

    /// <summary>
    /// 初始化墙
    /// </summary>
    public void InitWall(string buildCode= "QD1017", int buildCount=1)
    {
        try
        {
            // Right sprites are named buildCode_2 and left sprites buildCode_1. With buildCount
            // above 1 a suffix is added, so 3 gives buildCode_2_1 to buildCode_2_3. A buildCount
            // of 0 or less leaves both lists empty, and each segment keeps its prefab sprite.
            // ChangeWall passes the rule's BuildSizeX as buildCount.
            List<Sprite> rightWallSprites = new List<Sprite>();
            List<Sprite> leftWallSprites = new List<Sprite>();
            if (buildCount == 1)
            {
                rightWallSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode + "_2"));
                leftWallSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode + "_1"));
            }
            else if (buildCount > 1)
            {
                for (int i = 1; i < buildCount + 1; i++)
                {
                    rightWallSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode + "_2_" + i));
                    leftWallSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode + "_1_" + i));
                }
            }
            int spriteIndex = 0;
            // Each segment is 1.28 wide, covering two logical columns. Right segments start at x
            // 0.48 and move 1.28 right and 0.64 down per step, with z lowered by 0.001 each time;
            // every segment is widened by 0.01 on x.
            for (int i = 0; i < wallWidth / 2; i++)//循环墙的宽度
            {
                GameObject obj = Instantiate(wallGuides_RightPrefab, new Vector3(0.32f + i * 1.28f, 2.24f + (-0.64f) * i, -0.01f), Quaternion.identity) as GameObject;
                obj.transform.parent = GuidesFile.GetChild(1).transform;//递归创建墙引导对象
                GameObject wall_Right = Instantiate(wall_RightPrefab, new Vector3(0.48f + i * 1.28f, 2.24f + (-0.64f) * i, -0.001f * (i + 1)), Quaternion.identity) as GameObject;
                wall_Right.transform.parent = wallsRight;
                v3Pos = wall_Right.transform.localScale;
                v3Pos.x += 0.01f;
                wall_Right.transform.localScale = v3Pos;
                if (buildCount == 1)
                {
                    wall_Right.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = rightWallSprites[0];
                }
                else if (buildCount >= 1)
                {
                    // spriteIndex wraps to 0 after the last sprite, so segment k uses sprite k mod
                    // buildCount. With 3 sprites the order is 0,1,2,0,1,2.
                    if (spriteIndex > buildCount - 1)
                    {
                        spriteIndex = 0;
                    }
                    wall_Right.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = rightWallSprites[spriteIndex];
                    spriteIndex++;
                }
            }

            spriteIndex = 0;
            for (int i = 0; i < wallWidth / 2; i++)//循环墙的宽度
            {
                // Left segments mirror the right ones: x starts at -1.114 and steps 1.28 left,
                // with z lowered by 0.0001 per step.
                GameObject obj = Instantiate(wallGuides_LeftPrefab, new Vector3(i * -1.28f - 0.96f, -0.64f * i + 2.24f, -0.01f), Quaternion.identity) as GameObject;
                obj.transform.parent = GuidesFile.GetChild(1).transform;//递归创建墙引导对象
                GameObject wall_Left = Instantiate(wall_LeftPrefab, new Vector3(i * -1.28f - 1.114f, -0.64f * i + 2.24f, -0.0001f * i - 0.0001f), Quaternion.identity) as GameObject;
                wall_Left.transform.parent = wallsLeft;
                v3Pos = wall_Left.transform.localScale;
                v3Pos.x += 0.01f;
                wall_Left.transform.localScale = v3Pos;
                if (buildCount == 1)
                {
                    wall_Left.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = leftWallSprites[0];
                }
                else if (buildCount >= 1)
                {
                    if (spriteIndex > buildCount - 1)
                    {
                        spriteIndex = 0;
                    }
                    wall_Left.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = leftWallSprites[spriteIndex];
                    spriteIndex++;
                }
            }

        }
        catch (Exception e)
        {
            print("InitWall error:" + e);
        }
    }

    /// <summary>
    /// 初始化地板
    /// </summary>
    public void InitFloor(string buildCode= "QD2021", int buildCount=1)
    {
        try
        {
            // Draws (wallWidth/2)² tiles, each covering 2×2 logical floor points. Tiles in rows
            // and columns 0–7 form the starting room, are named floor_i_j and get a guide arrow.
            // All other tiles are named i_j, hidden, and filed into numbered groups under
            // RoomFloors so whole groups can be opened. Sprite names follow InitWall's pattern
            // without the side part.
            List<Sprite> floorSprites = new List<Sprite>();
            if (buildCount == 1)
            {
                floorSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode));
            }
            else if (buildCount > 1)
            {
                for (int i = 1; i < buildCount + 1; i++)
                {
                    floorSprites.Add(BuildResource.getInstance().GetBuildingSprite(buildCode + "_" + i));
                }
            }

            // Each count/num pair tracks the current group and how many tiles it has taken, one
            // pair per band: columns 8–9, columns 10–11, rows 8–9 and rows 10–11.
            int spriteIndex = 0;
            int count = 1;
            int count2 = 5;
            int count3 = 9;
            int count4 = 15;
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            bool igt4 = false;
            Transform spreadFloor = floorFile.Find("RoomFloors");
            for (int i = 0; i < wallWidth / 2; i++)//创建房间外的地板
            {
                for (int j = 0; j < wallWidth / 2; j++)
                {
                    GameObject floor = Instantiate(floorPrefab, new Vector3(-1.28f * i + (-0.32f) + 1.28f * j, (-0.64f) * i + (-0.64f) * j + (-0.8f), -0.01f * (i + 1) - 0.001f * (j + 1)), Quaternion.identity) as GameObject;
                    if (i < 8 && j < 8)//创建初始地板
                    {
                        floor.transform.parent = floorFile;
                        floor.name = "floor_" + i + "_" + j;
                        GameObject floorGuides = Instantiate(floorGuidesPrefab, new Vector3(-1.28f * i + (-0.32f) + 1.28f * j, (-0.64f) * i + (-0.64f) * j + (-0.64f), -0.2f), Quaternion.identity) as GameObject;
                        floorGuides.transform.parent = GuidesFile.GetChild(0).transform;//创建引导对象
                    }
                    else
                    {
                        floor.transform.parent = spreadFloor;
                        floor.name = i + "_" + j;

                        #region 根据位置分配父级
                        // Example with wallWidth/2 = 12: in rows 0–7, columns 8 and 9 give two
                        // tiles per row. Group 1 therefore takes rows 0–1, group 2 rows 2–3, up to
                        // group 4, and columns 10–11 fill groups 5–8 the same way.
                        if ((j == 8 || j == 9) && i < 8)
                        {
                            if (num >= 4)
                            {
                                num = 0;
                                count++;
                            }
                            floor.transform.parent = spreadFloor.Find(count.ToString());
                            num++;
                        }
                        else if ((j == 10 || j == 11) && i < 8)
                        {
                            if (num2 >= 4)
                            {
                                num2 = 0;
                                count2++;
                            }
                            floor.transform.parent = spreadFloor.Find(count2.ToString());
                            num2++;
                        }
                        else if (i >= 8 && i < 10)
                        {

                            // Rows 8–9 take every column, two tiles per group, with count wrapping
                            // from 15 back to 9. With 12 columns, row 8 fills groups 9–14 and row
                            // 9 adds two more to each, so every group holds a 2×2 block of four
                            // tiles.
                            if (num3 >= 2)
                            {
                                num3 = 0;
                                count3++;
                                if (count3 >= 15)
                                {
                                    count3 = 9;
                                }
                            }
                            floor.transform.parent = spreadFloor.Find(count3.ToString());
                            num3++;
                        }
                        else if (i >= 10 && i < 12)
                        {
                            // Rows 10–11 work the same way with groups 15–20, wrapping at 21.
                            if (num4 >= 2)
                            {
                                num4 = 0;
                                count4++;
                                if (count4 >= 21)
                                {
                                    count4 = 15;
                                }
                            }
                            floor.transform.parent = spreadFloor.Find(count4.ToString());
                            num4++;
                        }
                        #endregion

                        floor.SetActive(false);
                    }

                    if (buildCount == 1)
                    {
                        floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[0];
                    }
                    else if (buildCount >= 1 && buildCount != 8)
                    {
                        if (spriteIndex > buildCount - 1)
                        {
                            spriteIndex = 0;
                        }
                        floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[spriteIndex];
                        spriteIndex++;
                    }
                    else if (buildCount == 8)
                    {
                        if (i == 0 || i % 4 == 0)
                        {
                            if (!igt4)
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[0];
                            }
                            else
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[1];
                            }
                            igt4 = !igt4;
                        }
                        else if (i == 1 || i % 4 == 1)
                        {
                            if (!igt4)
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[2];
                            }
                            else
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[3];
                            }
                            igt4 = !igt4;
                        }
                        else if (i == 2 || i % 4 == 2)
                        {
                            if (!igt4)
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[4];
                            }
                            else
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[5];
                            }
                            igt4 = !igt4;
                        }
                        else if (i == 3 || i % 4 == 3)
                        {
                            if (!igt4)
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[6];
                            }
                            else
                            {
                                floor.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = floorSprites[7];
                            }
                            igt4 = !igt4;
                        }
                    }

                }
            }

            //激活将要激活的地板
            string roomArea = (UIStatus.LoadOwner ? UserData.Instance().OwnerInfo : UserData.Instance().FriendInfo).Player.RoomArea;
            if (!string.IsNullOrEmpty(roomArea))
            {
                foreach (string index in roomArea.Split(','))
                {
                    // A name with no matching group makes Find return null, so the next line
                    // throws. The catch below logs it, and later groups stay closed.
                    Transform currentParent = spreadFloor.Find(index);
                    currentParent.gameObject.SetActive(true);
                    Point temp = new Point();
                    for (int i = 0; i < currentParent.childCount; i++)
                    {
                        //创建箭头
                        int x = int.Parse(currentParent.GetChild(i).name.Split('_')[0]);
                        int y = int.Parse(currentParent.GetChild(i).name.Split('_')[1]);
                        GameObject floorGuides = Instantiate(floorGuidesPrefab, new Vector3(-1.28f * x + (-0.32f) + 1.28f * y, (-0.64f) * x + (-0.64f) * y + (-0.64f), -0.2f), Quaternion.identity) as GameObject;

                        floorGuides.transform.parent = GuidesFile.GetChild(0).transform;//创建引导对象

                        currentParent.GetChild(i).gameObject.SetActive(true);
                        //判断激活逻辑地板
                        for (int j = 0; j < 2; j++)
                        {
                            for (int p = 0; p < 2; p++)
                            {

                                // Tile (x, y) covers logical rows 2x to 2x+1 and columns 2y to
                                // 2y+1. Example: tile 8_3 with wallWidth 24 activates indices 390,
                                // 391, 414 and 415.
                                temp = floorPointList[(x * 2 + j) * wallWidth + (y * 2 + p)];
                                temp.active = true;
                                floorPointList[(x * 2 + j) * wallWidth + (y * 2 + p)] = temp;
                            }
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            print("InitFloor error:" + e);
        }
    }

    /// <summary>
    /// Shows buy tips for the next band of groups. Split on an empty RoomArea still yields one
    /// entry. With at most 8 entries the candidates are groups 1–4 and 9–13, otherwise 5–8 and
    /// 14–20. ExtendTipsInit skips groups that are already active.
    /// </summary>
    public void ExtendButtonInit()
    {
        Transform spreadFloor = floorFile.Find("RoomFloors");
        List<string> openAreas = UserData.Instance().OwnerInfo.Player.RoomArea.Split(',').ToList();
        if (openAreas.Count <= 8)
        {
            string[] roomClose = new string[9] { "1", "2", "3", "4", "9", "10", "11", "12", "13" };
            ExtendTipsInit(roomClose);
            // Group 13 stays on offer only if group 4 or 12 is open; otherwise its tip is removed
            // and the group hidden again.
            if (!openAreas.Contains("4") && !openAreas.Contains("12"))
            {
                Transform tipsParentFloor = spreadFloor.Find("13").Find("ExtendTips");
                if (tipsParentFloor != null)
                {
                    Destroy(tipsParentFloor.gameObject);
                    spreadFloor.Find("13").gameObject.SetActive(false);
                }
            }

        }
        else
        {

            string[] roomClose = new string[11] { "5", "6", "7", "8", "14", "15", "16", "17", "18", "19", "20" };
            ExtendTipsInit(roomClose);
            // Group 20 follows the same rule with groups 14 and 19.
            if (!openAreas.Contains("14") && !openAreas.Contains("19"))
            {
                Transform tipsParentFloor = spreadFloor.Find("20").Find("ExtendTips");
                if (tipsParentFloor != null)
                {
                    Destroy(tipsParentFloor.gameObject);
                    spreadFloor.Find("20").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// For each listed group that is still inactive, activates the group (its tiles stay hidden)
    /// and adds an ExtendTips object. The object sits 0.64 above the group's fourth child at z -1.
    /// Clicking it opens the extend dialog, whose Sure button buys the group.
    /// </summary>
    private void ExtendTipsInit(string[] num)
    {
        UserData.Instance().OwnerInfo.Player.MagicValue = 1;
        GameObject tipsPrefab = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().RoomObject + "ExtendTips");
        GameObject extendUI = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Room/RoomExtendUI");
        Transform spreadFloor = floorFile.Find("RoomFloors");
        for (int i = 0; i < num.Length; i++)
        {
            Transform tip = spreadFloor.Find(num[i]);
            if (!tip.gameObject.activeSelf)
            {
                tip.gameObject.SetActive(true);
                GameObject tipUI = GameObject.Instantiate<GameObject>(tipsPrefab);
                tipUI.transform.parent = tip;
                tipUI.transform.localPosition = tip.GetChild(3).localPosition;
                tipUI.transform.localPosition = new Vector3(tipUI.transform.localPosition.x, tipUI.transform.localPosition.y + 0.64f, -1);
                tipUI.name = "ExtendTips";
                tipUI.GetComponentInChildren<CircleCollider2D>().gameObject.AddComponent<UIEventListener>().onClick = (obj) =>
                {
                    // The price rule is looked up by how many comma-separated entries RoomArea has
                    // when clicked.
                    RuleRoomExtend roomInfo = RuleData.GetInstance().GetRoomExtend(UserData.Instance().OwnerInfo.Player.RoomArea.Split(',').Length);
                    GameObject tipsDetail = NGUITools.AddChild(GameObject.Find("UI Root"), extendUI);
                    Transform backGround = tipsDetail.transform.Find("BackGround/Sprite");
                    backGround.Find("2").GetChild(0).GetChild(0).GetComponent<UILabel>().text += roomInfo.MagicValue.ToString();
                    backGround.Find("3").GetChild(0).GetChild(0).GetComponent<UILabel>().text += roomInfo.NeedGold.ToString();
                    tipsDetail.transform.GetChild(0).Find("Sure").gameObject.AddComponent<UIEventListener>().onClick = (ok) =>
                     {
                         if (roomInfo != null)//判断是否达标
                         {
                             // Both checks are strict: gold and magic must exceed the rule's
                             // values, and being equal is not enough.
                             if (UserData.Instance().OwnerInfo.Player.PlayerGold > roomInfo.NeedGold && UserData.Instance().OwnerInfo.Player.MagicValue > roomInfo.MagicValue)
                             {
                                 Destroy(ok.GetComponentInParent<UIPanel>().gameObject);
                                 // The group number is parsed from the name of the clicked
                                 // object's third ancestor, which must be the numbered group for
                                 // int.Parse to succeed.
                                 RoomExtendService.CtosAction(1, int.Parse(obj.transform.parent.parent.parent.name), (o) =>
                                 {
                                     // After the server call the group is appended to RoomArea,
                                     // with a comma unless the string is empty. loadCloud is then
                                     // cleared and the scene reloads, so InitFloor opens the new
                                     // group.
                                     if (UserData.Instance().OwnerInfo.Player.RoomArea == string.Empty)
                                     {
                                         UserData.Instance().OwnerInfo.Player.RoomArea += obj.transform.parent.parent.parent.name;
                                     }
                                     else
                                     {
                                         UserData.Instance().OwnerInfo.Player.RoomArea += "," + obj.transform.parent.parent.parent.name;
                                     }
                                     SceneSingleInstance.GetInstance().loadCloud = false;
                                     Application.LoadLevel(Application.loadedLevel);
                                 });
                             }
                             else
                             {
                                 AlertHelper.ShowFloatAlert("您未达到购买的条件~");
                             }
                         }
                         else
                         {
                             return;
                         }
                     };
                    tipsDetail.transform.GetChild(0).Find("Cancel").gameObject.AddComponent<UIEventListener>().onClick = (cancel) =>
                     {
                         Destroy(cancel.GetComponentInParent<UIPanel>().gameObject);
                     };
                };

            }
        }
    }

    /// <summary>
    /// Removes every ExtendTips object and hides the groups that held one, since ExtendTipsInit had
    /// activated them only to show the tip.
    /// </summary>
    public void ExtendButtonDestroy()
    {
        Transform spreadFloor = floorFile.Find("RoomFloors");
        for (int i = 0; i < spreadFloor.childCount; i++)
        {
            if (spreadFloor.GetChild(i).Find("ExtendTips") != null)
            {
                Destroy(spreadFloor.GetChild(i).Find("ExtendTips").gameObject);
                spreadFloor.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void ExtendFloorOpenAndClose(string index, bool active)
    {
        Transform spreadFloor = floorFile.Find("RoomFloors/" + index);
        for (int i = 0; i < 4; i++)
        {
            spreadFloor.GetChild(i).gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// 修改墙壁
    /// </summary>
    private void ChangeWall(Build build, bool start = false)
    {
        // Each segment's SpriteRenderer sits on a child, so destroying the renderer's parent
        // removes the whole segment. Unity carries out Destroy at the end of the frame, after
        // InitWall below has added the new segments.
        SpriteRenderer[] rightWallRenderers = wallsRight.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer g in rightWallRenderers)
        {
            Destroy(g.transform.parent.gameObject);
        }

        SpriteRenderer[] leftWallRenderers = wallsLeft.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer g in leftWallRenderers)
        {
            Destroy(g.transform.parent.gameObject);
        }

        // start is true when saved builds are drawn at load. Only a user change records the new
        // wall through UpdateFloorAndWall and IntoBuild with the EditorBuild flag.
        if (!start)
        {
            UserData.Instance().UpdateFloorAndWall(build.BuildType);
            build.BuildFlag = (int)BuildFlag.EditorBuild;
            GameSingleInstance.GetInstance().IntoBuild(build,1);
        }
        InitWall(build.BuildCode, RuleData.GetInstance().GetBuild(build.BuildCode).BuildSizeX);//改变墙壁和地板的图片
    }

    private void ChangeFloor(Build build, bool start = false)
    {
        // GetComponentsInChildren without its include-inactive argument returns only renderers on
        // active objects. Tiles hidden in unopened groups are therefore not collected, and each
        // found tile is destroyed through its renderer's parent.
        SpriteRenderer[] floorRenderers = floorFile.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer g in floorRenderers)
        {
            Destroy(g.transform.parent.gameObject);
        }
        Transform guids = GuidesFile.Find("Floor");
        // All floor guide arrows are destroyed except the last child of Floor.
        for (int i = 0; i < guids.childCount - 1; i++)
        {
            Destroy(guids.GetChild(i).gameObject);
        }
        if (!start)
        {
            UserData.Instance().UpdateFloorAndWall(build.BuildType);
            build.BuildFlag = (int)BuildFlag.EditorBuild;
            GameSingleInstance.GetInstance().IntoBuild(build, 1);
        }
        // The rule's BuildSizeX is passed as the sprite count, so a value of 8 selects InitFloor's
        // paired pattern.
        InitFloor(build.BuildCode, RuleData.GetInstance().GetBuild(build.BuildCode).BuildSizeX);
    }

    private void OnLevelWasLoaded(int level)
    {
        if (level == 2)
        {

        }
    }

    #endregion
}
