/*
 * Drives one on-map character, either the owner or a visiting friend, between grid cells and
 * buildings, and keeps its front and back animators in step with where it is heading. A path is
 * planned with an A* planner over a 16x16 floor grid, then played as a linear HOTween path; the
 * tween's update callback picks the facing, and its completion callback either starts a building
 * interaction or goes back to idling. A non-owner runs a self-rescheduling AI loop through Invoke
 * that picks between idling, wandering and visiting buildings. The two characters read each
 * other's stopAtBuild so that they do not share a building. lastV3 holds the last settled position
 * and is restored whenever the character leaves a building.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

public class PlayerMove : MonoBehaviour
{
    public PlayerAnimationContraller playerAnima;
    public Animator animator_FM;
    public Animator animator_BM;

    /// <summary>
    /// Set true by Move and cleared in MoveBack, so it is true only while a path tween is running.
    /// </summary>
    public bool moving = false;

    /// <summary>
    /// Chooses whether owner or friend user data is used for skin, dress and the info dialog, and
    /// whether the AI loop or the owner's timed interaction follows arrival at a building.
    /// </summary>
    public bool Owner;

    /// <summary>
    /// True only during the owner's three-second building interaction; GotoBuild reads it to cancel
    /// the pending StopJiaohu.
    /// </summary>
    public bool inJiaoHu;

    //玩家所属的地图
    private Transform parent_transform;

    public Vector3 TargetPos { get; set; }
    //这个用于判断方向改动向
    DirectionEnum currentDir = DirectionEnum.Left;
    private List<Road> roadGroup;

    private bool loadDR = true;
    /// <summary>
    /// Start sets this after the first call, so the back (UL) model is dressed at most once per
    /// instance.
    /// </summary>
    private bool loadUL = false;


    #region A星路径
    /// <summary>
    /// Grid cells in the order the planner's X*16+Y index expects; FindPath and the AI read
    /// positions from it.
    /// </summary>
    private List<Point> _floorPointList;
    private AStarRoutePlanner aStarRoutePlanner;
    /// <summary>
    /// Every floor cell, walkable or not, passed to the planner as the map; obstacles are given to
    /// it separately.
    /// </summary>
    private List<IPoint> map;
    #endregion

    #region 建筑交互
    private Build targetBuild;
    /// <summary>
    /// Building picked in the last AI visit; StartAI skips a repeat pick of the same building until
    /// a wander resets it.
    /// </summary>
    private Build lastBuild;
    private bool interaction;
    public bool waitHuanhu;
    #endregion

    #region tween移动
    private Vector3 lastV3 = Vector3.zero;
    /// <summary>
    /// Counts tween updates so that direction is checked only every tenth update; Move sets it to 9
    /// so the first update already checks.
    /// </summary>
    private int timeNum = 9;
    private Holoville.HOTween.Tweener tweener;
    #endregion

    #region  建筑特效相关
    public string mcCode;
    /// <summary>
    /// BuildId of the building the character is parented to, 0 when free; the other character reads
    /// it in ArriveBuild.
    /// </summary>
    public int stopAtBuild;
    /// <summary>
    /// A value of 5 selects the first gold sprite, any other positive value the second; ShowGold
    /// resets it to 0.
    /// </summary>
    public int gold;
    public Sprite[] goldSprite;
    #endregion

    /// <summary>
    /// Last AI choice: 0 idle, 1 wander, 2 building visit; StartAI resets the animators only when
    /// the last choice was not idle.
    /// </summary>
    private int lastStatus;
    private int lastDaiji;

    /// <summary>
    /// Dresses the front model every time, then the back model once, and makes a click on the
    /// character open its info dialog.
    /// </summary>
    void Start()
    {
        lastV3 = transform.position;
        CreatePlayer(true);
        if (!loadUL)
        {
            CreatePlayer(false);
            loadUL = true;
        }
        UIEventListener.Get(transform.gameObject).onClick = LookPlayer;
    }

    /// <summary>
    /// Loads the friend dialog prefab under the NGUI root and fills it with the info and dress of
    /// the owner or friend, as Owner selects.
    /// </summary>
    private void LookPlayer(GameObject obj)
    {
        //打开弹窗
        var info = Owner ? UserData.Instance().OwnerInfo : UserData.Instance().FriendInfo;
        GameObject res = Resources.Load("Prefab/UI/Friend/Friend_Dialog") as GameObject;
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject dialog = NGUITools.AddChild(uiroot, res);
        FriendDetail detail = dialog.GetComponent<FriendDetail>();
        detail.LoadInfo(info, null);
        detail.LoadDress(info.DresseList,info.Player);
    }



    /// <summary>
    /// A星 initmap创建
    /// </summary>
    /// <param name="floorPointList"></param>
    public void InitAStar(List<Point> floorPointList)
    {
        _floorPointList = floorPointList;
        // Grid size 16x16 must match the X*16+Y index used in FindPath.
        aStarRoutePlanner = new AStarRoutePlanner(16, 16);          //a星初始化路径节点矩阵等长
        List<IPoint> obstacles = new List<IPoint>();
        map = new List<IPoint>();
        foreach (var point in _floorPointList)        //建筑可以点击。
        {
            if (point.State == PointState.HaveHousesFalg && !point.Cover)
                obstacles.Add(new IPoint(point.iPoint.X, point.iPoint.Y));
            map.Add(point.iPoint);
        }
        aStarRoutePlanner.Initialize(obstacles); //初始化不可走节点。
    }

    /// <summary>
    /// Sets both the settled position and the transform, so later OutBuild or StartAI calls return
    /// the character here.
    /// </summary>
    public void SetPlayerInitPos(Vector3 pos) 
    {
        lastV3 = pos;
        transform.localPosition = pos;
    }

    public Vector3 GetPlayerPos()
    {
        return lastV3;
    }

    /// <summary>
    /// HOTween update callback; it compares the current position, rounded to two decimals, with the
    /// last sampled one to pick one of four facings and switch between front (FM) and back (BM)
    /// models.
    /// </summary>
    private void MoveUpdate(Holoville.HOTween.TweenEvent data)
    {
        timeNum++;
        // Move sets timeNum to 9, so the first update goes to 10 and runs at once; after that the
        // check runs every tenth update.
        if (timeNum == 10)
        {
            timeNum = 0;
            //能进入这个方法说明已经走动了
            DirectionEnum dir = currentDir;
            // Rounding with the "N2" format and parsing back gives two decimals, e.g. 1.2345
            // becomes 1.23; this parse follows the current culture's number format.
            float oldx = float.Parse(lastV3.x.ToString("N2"));
            float oldy = float.Parse(lastV3.y.ToString("N2"));
            float newx = float.Parse(transform.localPosition.x.ToString("N2"));
            float newy = float.Parse(transform.localPosition.y.ToString("N2"));

            if (lastV3.x != newx || lastV3.y != newy)
            {
                //说明已经改变了xy坐标角色移动了
                //具体方位  下面判断
                if (newx == oldx)
                {
                    if (newy > oldy)
                    {
                        dir = DirectionEnum.Up;
                    }
                    else
                    {
                        dir = DirectionEnum.Down;
                    }
                }
                else if (newx > oldx)
                {
                    if (newy >= oldy + 0.001)
                    {
                        dir = DirectionEnum.Up;
                    }
                    else
                    {
                        dir = DirectionEnum.Right;
                    }
                }
                else if (newx < oldx)
                {
                    if (newy <= oldy + 0.001)
                    {
                        dir = DirectionEnum.Down;
                    }
                    else
                    {
                        dir = DirectionEnum.Left;
                    }
                }
                animator_FM.SetBool("idel", false);
                animator_BM.SetBool("idel", false);

                // Mirroring is applied only when the facing changes; a scale x of -0.4 flips the
                // model, so Right mirrors the front and Left mirrors the back.
                if (currentDir != dir)
                {
                    GameObject spine_fm = transform.GetChild(0).gameObject;
                    GameObject spine_bm = transform.GetChild(1).gameObject;
                    // Up and Left are drawn with the back model, Down and Right with the front
                    // model; the other model is hidden.
                    if (dir == DirectionEnum.Up || dir == DirectionEnum.Left)
                    {
                        animator_FM.SetBool("walk", false);
                        animator_FM.SetBool("hide", true);
                        animator_BM.SetBool("hide", false);
                        animator_BM.SetBool("walk", true);
                    }
                    else
                    {
                        animator_BM.SetBool("walk", false);
                        animator_BM.SetBool("hide", true);
                        animator_FM.SetBool("hide", false);
                        animator_FM.SetBool("walk", true);
                    }
                    switch (dir)
                    {
                        case DirectionEnum.Right:
                            {
                                spine_fm.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
                            }
                            break;
                        case DirectionEnum.Down:
                            {
                                spine_fm.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                            }
                            break;
                        case DirectionEnum.Up:
                            {
                                spine_bm.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                            }
                            break;
                        case DirectionEnum.Left:
                            {
                                spine_bm.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
                            }
                            break;
                    }
                    currentDir = dir;
                }
                if (dir == DirectionEnum.Up || dir == DirectionEnum.Left)
                {
                    animator_FM.SetBool("walk", false);
                    animator_FM.SetBool("hide", true);
                    animator_BM.SetBool("walk", true);
                    animator_BM.SetBool("hide", false);
                }
                else
                {
                    animator_BM.SetBool("walk", false);
                    animator_BM.SetBool("hide", true);
                    animator_FM.SetBool("walk", true);
                    animator_FM.SetBool("hide", false);
                }
                // Sampled after the check, so the next check measures motion over the following
                // ten updates.
                lastV3 = transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Stops any running tween, detaches from a building, restores the settled position and plays
    /// roads as a linear path; e.g. 5 waypoints take 5 * 0.3 = 1.5 seconds.
    /// </summary>
    public void Move(List<Vector3> roads)
    {
        if (tweener != null)
        {
            tweener.Kill();
            Holoville.HOTween.HOTween.Kill(tweener);
        }
        stopAtBuild = 0;
        // The path is in world positions, so the character must leave any building parent before
        // tweening.
        transform.parent = null;
        transform.localPosition = lastV3;
        transform.localScale = Vector3.one;
        IDELAnima();
        moving = true;
        interaction = true;
        timeNum = 9;
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(roads.ToArray())).Ease(Holoville.HOTween.EaseType.Linear);
        parms.OnUpdate(MoveUpdate);
        // MoveBack runs on completion and decides between arriving at a building and idling.
        parms.OnComplete(MoveBack);
        tweener = Holoville.HOTween.HOTween.To(transform, roads.Count * 0.3f, parms);
    }

    /// <summary>
    /// Default idle: front model visible and idling, back model hidden; Invoke("IDELAnima") in
    /// StopJiaohu calls this form.
    /// </summary>
    public void IDELAnima()
    {
        animator_BM.SetBool("walk", false);
        animator_BM.SetBool("hide", true);
        animator_BM.SetBool("idel", false);
        animator_FM.SetBool("hide", false);
        animator_FM.SetBool("walk", false);
        animator_FM.SetBool("idel", true);
    }

    /// <summary>
    /// True shows the front model idling, false the back model idling; MoveBack passes the facing
    /// the walk ended in.
    /// </summary>
    public void IDELAnima(bool showDR)
    {
        animator_BM.SetBool("walk", false);
        animator_FM.SetBool("walk", false);
        if (showDR)
        {
            animator_BM.SetBool("hide", true);
            animator_BM.SetBool("idel", false);
            animator_FM.SetBool("hide", false);
            animator_FM.SetBool("idel", true);
        }
        else
        {
            animator_BM.SetBool("hide", false);
            animator_BM.SetBool("idel", true);
            animator_FM.SetBool("hide", true);
            animator_FM.SetBool("idel", false);
        }
    }
    /// <summary>
    /// Ends the owner's timed interaction; for MC_1 or MC_2 without a pending cheer the character
    /// stays on the building, otherwise it leaves and, if an event fired, plays "huanhu" then
    /// idles.
    /// </summary>
    private void StopJiaohu()
    {
        inJiaoHu = false;
        if (Owner && !string.IsNullOrEmpty(mcCode))
        {
            if (mcCode == "MC_1" || mcCode == "MC_2")
            {
                if (!waitHuanhu)
                    return;
            }
        }
        OutBuild();
        if (waitHuanhu)
        {
            animator_FM.SetBool("idel",false);
            animator_FM.Play("huanhu");

            // Both calls wait 0.9 seconds, so the gold effect appears as the cheer ends.
            Invoke("IDELAnima", 0.9f);
            
            if (gold > 0)
            {
                Invoke("ShowGold", 0.9f);
            }
            waitHuanhu = false;
        }
    }

    /// <summary>
    /// Sets the gold sprite, shows and plays the "gold" child's animation, then clears gold so it
    /// is not shown again.
    /// </summary>
    private void ShowGold()
    {
        transform.FindChild("gold/target").GetComponent<SpriteRenderer>().sprite = goldSprite[gold == 5 ? 0 : 1];
        Transform gold_trf = transform.FindChild("gold");
        gold_trf.gameObject.SetActive(true);
        gold_trf.GetComponent<Animation>().Play();
        gold = 0;
    }

    /// <summary>
    /// Leaves a building: clears stopAtBuild, idles, unparents and goes back to the position saved
    /// at the end of the last walk.
    /// </summary>
    public void OutBuild()
    {
        stopAtBuild = 0;
        IDELAnima();
        transform.parent = null;
        transform.localScale = Vector3.one;
        transform.localPosition = lastV3;
    }

    

    /// <summary>
    /// Runs when a walk ends next to targetBuild, or at once when already there; it plays the
    /// building's animation, may fire its event and sets up what follows.
    /// </summary>
    private void ArriveBuild()
    {
        //播放帽子动画
        if (Owner)
        {
            // The owner does not enter a building the friend already occupies; targetBuild is left
            // set on this early return.
            if (GameSingleInstance.GetInstance().friend.stopAtBuild == targetBuild.BuildId)
            {
                animator_FM.Play("shouzu");
                return;
            }
        }
        else
        {
            // Same check for the friend, which resumes its AI after three seconds.
            if (GameSingleInstance.GetInstance().player.stopAtBuild == targetBuild.BuildId)
            {
                animator_FM.Play("shouzu");
                Invoke("StartAI", 3);
                return;
            }
        }
        interaction = true;
        animator_FM.SetBool("idel",false);
        RuleBuildBase build = RuleData.GetInstance().GetBuild(targetBuild.BuildCode);
        if (!string.IsNullOrEmpty(build.McCode))
        {
            PlayerOP op = GameSingleInstance.GetInstance().GetBuildOp(targetBuild.BuildId);
            mcCode = build.McCode;
            // MC_6 and MC_7 buildings are visited only while they still have an event; without one
            // the character just plays "shouzu".
            if (build.McCode == "MC_6" || build.McCode == "MC_7")
            {
                if (op.BuildEvent == null)//游戏有结果
                {
                    animator_FM.Play("shouzu");
                    targetBuild = null;
                    return;
                }
            }
            Transform buildTransform = null;
            // Visual transform comes from the attached building when there is one, otherwise from
            // the building itself.
            if (targetBuild.AttachmentBuildId > 0)
            {
                buildTransform = GameSingleInstance.GetInstance().GetAttachmentBuild(targetBuild.AttachmentBuildId);
            }
            else
            {
                buildTransform = GameSingleInstance.GetInstance().GetAttachmentBuild(targetBuild.BuildId);
            }
            var spine_fm = transform.GetChild(0).gameObject;
            var spine_bm = transform.GetChild(1).gameObject;
            // For MC_1, MC_2 and MC_3 the character sits inside the building: it is parented to
            // the front or back "mc" slot by rotation (0 and 2 front, 1 and 3 back) and
            // stopAtBuild is set.
            if (build.McCode == "MC_1" || build.McCode == "MC_2" || build.McCode == "MC_3")
            {
                stopAtBuild = targetBuild.BuildId;
                transform.parent = buildTransform.FindChild((targetBuild.RotationType == 0 || targetBuild.RotationType == 2) ? "sprites/mc" : "sprites_BM/mc");   //MC_1
                transform.localScale = Vector3.one;
                transform.localPosition = Vector3.zero;
                if (targetBuild.RotationType == 0)
                {
                    spine_fm.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                }
                else if (targetBuild.RotationType == 2)
                {
                    spine_fm.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                }
                else if (targetBuild.RotationType == 1)
                {
                    spine_bm.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
                }
                else if (targetBuild.RotationType == 3)
                {
                    spine_bm.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
                }
            }
            //播放mc动画。
            //上下镜像可以上前  播
            //朝向14 会转向。
            if (targetBuild.RotationType == 0 || targetBuild.RotationType == 2)
            {
                animator_FM.Play(CommandFunc.GetPlayerMc(build.McCode));
            }
            else
            {

                // Back-facing buildings switch to the back model and clear walk and idle on both
                // before playing the clip.
                animator_FM.SetBool("hide", true);
                animator_BM.SetBool("walk", false);
                animator_BM.SetBool("hide", false);
                animator_FM.SetBool("walk", false);
                animator_FM.SetBool("idel", false);
                animator_BM.SetBool("idel", false);
                animator_BM.Play(CommandFunc.GetPlayerMc(build.McCode));
            }
            // Firing the event sets waitHuanhu so that StopJiaohu plays the cheer and may show
            // gold.
            if (op.BuildEvent != null)
            {
                GameSingleInstance.GetInstance().eventManager.TriggerEvent(op.BuildEvent, op);
                waitHuanhu = true;
            }
            // The friend's AI restarts after three seconds; the owner stays in interaction until
            // StopJiaohu runs after three seconds.
            if (!Owner)
            {
                Invoke("StartAI", 3);
            }
            else
            {
                inJiaoHu = true;
                Invoke("StopJiaohu", 3);
            }
        }
        else
        {
            animator_FM.Play("shouzu");
        }
        // Cleared so a later walk without a building does not arrive here again.
        targetBuild = null;
    }

    /// <summary>
    /// Tween completion: idles, stores the final position as lastV3, then either arrives at
    /// targetBuild, schedules the next AI step after two seconds for the friend, or turns the owner
    /// to the last facing.
    /// </summary>
    private void MoveBack(Holoville.HOTween.TweenEvent e)
    {
        //除非玩家走上角色  不然都是algorithm行走。
        if (tweener != null)
        {
            tweener.Kill();
        }
        IDELAnima();
        moving = false;
        playerAnima.animaTime = 0;
        lastV3 = transform.localPosition;
        if (targetBuild != null)
        {
            ArriveBuild();
        }
        else
        {
            if (!Owner)
            {
                Invoke("StartAI", 2);
            }
            else
            {
                //判断移动方向得出最终朝向。
                if (currentDir == DirectionEnum.Up || currentDir == DirectionEnum.Left)//back
                {
                    IDELAnima(false);
                }
                else
                {
                    IDELAnima(true);
                }
            }
        }
    }

    //找出当前移动到的点。
    private IPoint CalculatedV3(Vector3 po, List<Point> pointOld)
    {
        var newPoint = pointOld.Where(c => c.State == PointState.PlayerFlag && c.buildID == 0).ToList();
        newPoint.AddRange(pointOld.Where(c => c.buildID > 0 && c.State == PointState.HaveHousesFalg));
        float minX = Mathf.Abs(po.x - newPoint[0].X);
        float minY = Mathf.Abs(po.y - newPoint[0].Y);
        IPoint minIpoint = newPoint[0].iPoint;
        Point targetPoint = newPoint[0];
        //容错几个点。
        foreach (var v in newPoint)
        {
            if (Mathf.Abs(po.x - v.X) < minX)
            {
                minX = Mathf.Abs(po.x - v.X);
                targetPoint.X = v.X;
            }
        }
        foreach (var v in newPoint)
        {
            if (Mathf.Abs(po.y - v.Y) < minY)
            {
                minY = Mathf.Abs(po.y - v.Y);
                targetPoint.Y = v.Y;
            }
        }
        foreach (var v in newPoint)
        {
            if (v.X-targetPoint.X<0.01f && v.Y-targetPoint.Y<0.01f )
            {
                minIpoint = v.iPoint;
                break;
            }
        }

        
        return minIpoint;//获取对应的点
    }

    /// <summary>
    /// Dresses the front (DR) or back (UL) model of the owner or friend: skin from the last two
    /// characters of PlayerFs, which must be at least two long, then each dress with DressFlag 1.
    /// </summary>
    public void CreatePlayer(bool fore)
    {
        //获取信息
        Player player = Owner ? UserData.Instance().OwnerInfo.Player : UserData.Instance().FriendInfo.Player;
        List<Dress> dress = Owner ? UserData.Instance().OwnerInfo.DresseList : UserData.Instance().FriendInfo.DresseList;
        GameObject playerObj = GameObject.Find(fore ? (Owner ?  "Player/DR":"Friend/DR") : (Owner ? "Player/UL" : "Friend/UL"));
        var dresslist = dress.Where(c => c.DressFlag == 1).ToList();
        CharaterHelper.ChangePlayerSkin(playerObj, player.PlayerFs.Substring(player.PlayerFs.Length - 2),fore, false);
        foreach (var d in dresslist)//太耗费性能
        {
            CharaterHelper.ChangeDress(playerObj, d.DressCode, d.DressFlag == 1, fore,false);
        }
    }

    /// <summary>
    /// Adds a new bubble under "qipao" with the sprite named paopaoName (none if no match); click
    /// decides whether tapping it sends help.
    /// </summary>
    public void ShowPiPao(string paopaoName,bool click)
    {
        Transform pp = transform.FindChild("qipao");
        GameObject pobj = (GameObject)Instantiate(GameSingleInstance.GetInstance().fuxiangqipao);
        pobj.transform.parent = pp.transform;
        pobj.transform.localPosition = Vector3.zero;
        var sprites = Resources.LoadAll<Sprite>("charater/qipao");
        pobj.transform.FindChild("chifan").GetComponent<SpriteRenderer>().sprite = sprites.FirstOrDefault(c => c.name == paopaoName);
        var cc = pobj.transform.GetComponentInChildren<CircleCollider2D>();
        if (click)
        {
            UIEventListener.Get(cc.gameObject).onClick = SendHelp;
        }
        else 
        {
            UIEventListener.Get(cc.gameObject).onClick = null;
        }
    }

    /// <summary>
    /// Sends action 3 to the friend's player id; SendHelpBack runs when it returns.
    /// </summary>
    private void SendHelp(GameObject obj)
    {
        FriendService.CtosAction(3,UserData.Instance().FriendInfo.Player.PlayerId, string.Empty, 0, 0, 0, 0, SendHelpBack);
    }

    /// <summary>
    /// Closes the bubble, plays "daiji3" on the owner's character and on this one only if it is
    /// neither walking nor interacting, shows the heart and adds one to help and total help on both
    /// players.
    /// </summary>
    private void SendHelpBack(object obj)
    {
        ClosePiPao();
        GameSingleInstance.GetInstance().player.animator_FM.Play("daiji3");
        if (!interaction && !moving)
        {
            animator_FM.Play("daiji3");
        }
        //爱心。
        transform.FindChild("aixin").gameObject.SetActive(true);
        transform.FindChild("aixin/songaixin").GetComponent<Animation>().Play();
        UserData.Instance().FriendInfo.Player.Help++;
        UserData.Instance().OwnerInfo.Player.Help++;
        UserData.Instance().OwnerInfo.Player.TotalHelp++;
        UserData.Instance().FriendInfo.Player.TotalHelp++;
    }

    /// <summary>
    /// Destroys only the first child of "qipao"; each ShowPiPao adds another.
    /// </summary>
    public void ClosePiPao()
    {
        Transform pp = transform.FindChild("qipao");
        if (pp.childCount > 0)
        {
            Destroy(pp.GetChild(0).gameObject);
        }
    }
    //自动上来走动
    public void RandomMove(List<Point> floorPointList)
    {
        InitAStar(floorPointList);
        Invoke("StartAI",2);
    }

    //上面生成A星图表格＋进出。
    //ai角色活动
    private void StartAI()
    {
        #region 随机动20
        // Each step first leaves any building and returns to the settled position.
        interaction = false;
        transform.parent = null;
        transform.localScale = Vector3.one;
        transform.localPosition = lastV3;
        stopAtBuild = 0;
        if (lastStatus != 0)
            IDELAnima();
        int r = UnityEngine.Random.Range(0, 100);
        if (r < 60)
        {
            lastStatus = 0;
            // Random.Range with ints excludes the maximum, so the clip is one of daiji1 to daiji7.
            int idleClip = UnityEngine.Random.Range(1, 8);
            if (idleClip != lastDaiji)
                animator_FM.Play("daiji" + idleClip);
            Invoke("StartAI", 4);
        }
        else if (r < 80)
        {
            lastStatus = 1;
            // Clearing lastBuild after a wander lets the next visit pick the same building again.
            lastBuild = null;
            Point target = GameSingleInstance.GetInstance().GetIdleFloorPoint();//在以玩家为中心的九宫格内随机取一个可移动的点
            StartRandomMove(target.iPoint);
        }
        else 
        {
            lastStatus = 2;
            var builds = UserData.Instance().GetUsingBuilds(false);
            if (builds != null)
            {
                // MC_6 and MC_7 buildings are left out of AI visits; only buildings with an MC
                // code count.
                var act = builds.Where(c => !string.IsNullOrEmpty(c.McCode) && c.McCode != "MC_6" && c.McCode != "MC_7")
                    .ToList();
                if (act.Count > 0)
                {
                    r = UnityEngine.Random.Range(0, act.Count);
                    Build build = act[r];
                    if (lastBuild != null)
                    {
                        if (lastBuild.BuildId == build.BuildId)
                        {
                            Invoke("StartAI", 2);
                            return;
                        }
                    }
                    Transform live = GameSingleInstance.GetInstance().GetAttachmentBuild(build.BuildId);       //解释一下  找兄弟建筑
                    // Buildings without a transform are skipped and the AI tries again after two
                    // seconds.
                    if (live == null)
                    {
                        Invoke("StartAI", 2);
                        return;
                    }
                    var roleV = CalculatedV3(transform.position, _floorPointList);
                    // (-1,-1) means no cell beside the building; StartRandomMove then starts a new
                    // AI step at once.
                    IPoint piont = new IPoint(-1, -1);
                    if (build.AttachmentBuildId > 0)
                    {
                        Build b = UserData.Instance().GetBuild(build.AttachmentBuildId, false);
                        if (b != null)
                            piont = GameSingleInstance.GetInstance().GetAnearPoint(b, roleV);
                    }
                    else
                    {
                        piont = GameSingleInstance.GetInstance().GetAnearPoint(build, roleV);
                    }
                    targetBuild = build;
                    lastBuild = build;
                    StartRandomMove(piont, targetBuild);
                }
                else
                {
                    Invoke("StartAI", 2);
                }
            }
            else
            {
                Invoke("StartAI", 2);
            }
        }

        #endregion
    }
    //随机自动走动
    private void StartRandomMove(IPoint point, Build build = null)
    {
        if (point.X == -1 && point.Y == -1)
        {
            StartAI();
            return;
        }
        var roleV = CalculatedV3(transform.localPosition, _floorPointList);
        bool f = FindPath(roleV, point, build);
        if (!f)
        {
            StartAI();
        }
    }

    /// <summary>
    /// 手动控制角色走动
    /// </summary>
    /// <param name="build"></param>
    public void GotoBuild(Build build)
    {
        if (inJiaoHu)
        {
            CancelInvoke("StopJiaohu");
            inJiaoHu = false;
            OutBuild();
        }
        var roleV = CalculatedV3(lastV3, GameSingleInstance.GetInstance().generateRoom.floorPointList);           //循环算出最接近的格子坐标
        IPoint piont = new IPoint(-1, -1);
        if (build.AttachmentBuildId > 0)
        {
            Build b = UserData.Instance().GetBuild(build.AttachmentBuildId, UIStatus.LoadOwner);
            if (b != null)
                piont = GameSingleInstance.GetInstance().GetAnearPoint(b, roleV);
        }
        else
        {
            piont = GameSingleInstance.GetInstance().GetAnearPoint(build, roleV);
        }
        if (piont.X == -1 && piont.Y == -1)
        {
            return;
        }
        var f = FindPath(roleV, piont, build);
        if (!f)
        {
            print("走不到指定建筑");
        }
    }

    /// <summary>
    /// Plans from start to end; the same cell arrives at build at once, a found route is turned
    /// into world waypoints and walked, and no route plays "shouzu" and returns false.
    /// </summary>
    public bool FindPath(IPoint startPoint, IPoint endPoint, Build build = null)
    {
        if (startPoint.X == endPoint.X && startPoint.Y == endPoint.Y)//在建筑附近不动了
        {
            if(build != null )
            {
                targetBuild = build;
                ArriveBuild();//直接执行建筑交互
            }
            return true;
        }
        bool routeFound = false;
        var result = aStarRoutePlanner.Plan(startPoint, endPoint, map);
        if (result != null)
        {
            routeFound = true;
            // Set before Move so MoveBack arrives at the building; null for a plain walk.
            targetBuild = build;
            List<Vector3> roads = new List<Vector3>();
            // Index 0 of the route is the start cell, so waypoints begin at index 1.
            for (int i = 1; i < result.Count; i++)
            {
                Vector3 v3 = new Vector3();
                // Cell (X, Y) is stored at X*16+Y, e.g. (2, 5) is index 37.
                Point p = _floorPointList[result[i].X * 16 + result[i].Y];//16为map长度
                v3.x = p.X;
                v3.y = p.Y;
                // Depth is BuildPositionZ times the cell's floor, so the character sorts with
                // buildings on the same floor.
                v3.z = SceneSingleInstance.GetInstance().BuildPositionZ * p.floor;//角色对应的z坐标
                roads.Add(v3);
            }
            Move(roads);//开始走动
        }
        else
        {
            animator_FM.Play("shouzu");
        }
        return routeFound;
    }

    public class Road
    {
        public DirectionEnum Direction;
        public List<Vector3> Roads;
        public float Time;
    }
}
