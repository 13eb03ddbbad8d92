/*
 * Drives one character that walks paths with HOTween and switches between a front rig (DR) and a
 * back rig (UL), each with its own Animator. Move starts a linear path tween. Every 20th tween
 * update, MoveUpdate compares the position with lastV3 to pick a facing, mirrors the matching rig
 * by scale sign and toggles the walk, hide and idel bools. On completion, MoveBack stores
 * play_position, sets idle and either runs the caller's callback or, for a non-owner, schedules
 * StartAI. For wandering, RandomMove builds the A* planner, and StartAI with StartRandomMove picks
 * a target per scene, builds a path and calls Move, so StartAI, Move and MoveBack repeat until
 * Stop cancels the loop.
 */
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;
using System;

public class PlayerMove_New : MonoBehaviour
{
    /// <summary>
    /// Front rig under GameObject/DR, shown for Down and Right; animator_BM drives the back rig
    /// under GameObject/UL for Up and Left.
    /// </summary>
    public Animator animator_FM;
    public Animator animator_BM;
    public bool move; //是否可以移动
    /// <summary>
    /// True from Move until MoveBack; it suppresses the home idle animations in Update and is
    /// checked by SendHelpBack.
    /// </summary>
    public bool moving; //是否在移动中
    /// <summary>
    /// When true, a finished walk with no callback schedules no StartAI, so the character stays
    /// where it stopped.
    /// </summary>
    public bool Owner; //是否是玩家自己
    private bool loadDR = true;
    /// <summary>
    /// Set after the back rig is dressed once, so LoadDress dresses UL only on its first call.
    /// </summary>
    private bool loadUL = false;

    /// <summary>
    /// Size of each rig; a negative x scale mirrors the rig, giving Right from the Down art and
    /// Left from the Up art.
    /// </summary>
    public float Scale = 0.5f;
    private List<Point> _floorPointList;
    private AStarRoutePlanner aStarRoutePlanner;
    private List<IPoint> map;
    private Build targetBuild;
    /// <summary>
    /// Set by Move and cleared only in StartAI, so it stays true after a walk ends until the next
    /// AI cycle starts.
    /// </summary>
    private bool interaction = false;
    private bool waitHuanhu = false;
    /// <summary>
    /// Seconds spent idle at home; reset after each random idle animation and in MoveBack.
    /// </summary>
    public float animaTime = 0;
    public string Fs;
    public List<Dress> DressList;
    private MoveCallBack _moveCallBack;

    public delegate void MoveCallBack();

    // 记录上一次的方向
    private DirectionEnum currentDir = DirectionEnum.Right;
    private Vector3 lastV3 = Vector3.zero;
    public SceneEnum Scene = SceneEnum.Home;
    public WorldPathFinding FishingPath; //钓鱼场景
    public WorldPathFinding WorldPath; //岛屿
    private Tweener tweener;
    public Vector3 TargetPos { get; set; }
    /// <summary>
    /// Resting position that StartAI and StopJiaohu snap back to; MoveBack updates it at the end of
    /// each walk.
    /// </summary>
    public Vector3 play_position { get; set; }
    /// <summary>
    /// Counts tween updates so that MoveUpdate recomputes facing only on every 20th; Move presets
    /// it to 19 so the first update already does.
    /// </summary>
    private int timeNum = 9;
    //道路
    public class Road
    {
        public DirectionEnum Direction;
        public List<Vector3> Roads;
        public float Time;
    }

    // Use this for initialization
    private void Start()
    {
        move = true;
        play_position = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!moving && Scene == SceneEnum.Home)
        {
            animaTime += Time.deltaTime;
            if (animaTime > 10)
            {
                // With ints, Random.Range excludes the upper bound, so one of daiji1 to daiji7
                // plays after more than 10 s idle at home.
                int num = UnityEngine.Random.Range(1, 8);
                animator_FM.Play("daiji" + num);
                animaTime = 0;
            }
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetPosition(Vector3 pos)
    {
        this.transform.position = pos;
        // Keeping lastV3 in step stops the next MoveUpdate from reading the jump as a step of
        // walking.
        lastV3 = pos;
    }

    public void LoadDress()
    {
        // The front rig is redressed on every call; the back rig only the first time.
        CreatePlayer(true);
        if (!loadUL)
        {
            CreatePlayer(false);
            loadUL = true;
        }
    }
    
    /// <summary>
    /// Ms.Tweener配合使用的移动功能 更新动画
    /// </summary>
    /// <param name="data"></param>
    private void MoveUpdate(TweenEvent data)
    {
        timeNum++;
        if (timeNum == 20)
        {
            timeNum = 0;
            var dir = DirectionEnum.Null;
            // Previous position rounded to two decimals; the equal-x test below compares against
            // this rounded value.
            float x = float.Parse(lastV3.x.ToString("N2"));
            float y = float.Parse(lastV3.y.ToString("N2"));
            // Example: from last (1.00, 2.00), a position of (1.30, 2.20) has x larger and y at
            // least 2.001, giving Up. A position of (1.30, 1.90) gives Right. A smaller x with y
            // at most 2.001 gives Down, otherwise Left. An equal x picks Up or Down by y.
            if (lastV3.x != transform.localPosition.x || lastV3.y != transform.localPosition.y)
            {
                if (transform.localPosition.x == x)
                {
                    if (transform.localPosition.y > y)
                    {
                        dir = DirectionEnum.Up;
                    }
                    else
                    {
                        dir = DirectionEnum.Down;
                    }
                }
                else if (transform.localPosition.x > x)
                {
                    if (transform.localPosition.y >= y + 0.001)
                    {
                        dir = DirectionEnum.Up;
                    }
                    else
                    {
                        dir = DirectionEnum.Right;
                    }
                }
                else if (transform.localPosition.x < x)
                {
                    if (transform.localPosition.y <= y + 0.001)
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
                // Mirroring is applied only on a change of facing, because the scale stays on the
                // rig between samples.
                if (currentDir != dir)
                {
                    var drGameObject = transform.FindChild("GameObject/DR").gameObject;
                    var ulGameObject = transform.FindChild("GameObject/UL").gameObject;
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
                            drGameObject.transform.localScale = new Vector3(-Scale, Scale, 1);
                            break;
                        case DirectionEnum.Down:
                            drGameObject.transform.localScale = new Vector3(Scale, Scale, 1);
                            break;
                        case DirectionEnum.Up:
                            ulGameObject.transform.localScale = new Vector3(Scale, Scale, 1);
                            break;
                        case DirectionEnum.Left:
                            ulGameObject.transform.localScale = new Vector3(-Scale, Scale, 1);
                            break;
                    }
                }
                // These bools are set on every sampled step, not only on a change of facing, so a
                // walk that keeps the previous facing still leaves the rest pose set by IDELAnima
                // in Move.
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
                currentDir = dir;
                // This position becomes the baseline for the next sample, 20 updates later.
                lastV3 = transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Walks along roads, replacing any running tween; moveCallBack, if given, runs when the walk
    /// ends in place of the automatic next AI step.
    /// </summary>
    public void Move(List<Vector3> roads, MoveCallBack moveCallBack = null, float t = 0.2f)
    {
        if (Scene == SceneEnum.World)
        {
            t = 0.4F;
        }
        if (tweener != null)
        {
            // Stops a walk still in progress, so two tweens never drive the position at once.
            tweener.Kill();
            HOTween.Kill(tweener);
        }
        IDELAnima();
        _moveCallBack = moveCallBack;
        // Detached, localPosition equals world position, which MoveUpdate and MoveBack read while
        // the tween drives position.
        transform.parent = null;
        moving = true;
        interaction = true;
        timeNum = 19;
        var tPms = new TweenParms().Prop("position", new PlugVector3Path(roads.ToArray()))
            .Ease(EaseType.Linear).OnUpdate(MoveUpdate).OnComplete(MoveBack);
        try
        {
            // Duration is 0.3 s per path point, so a 5-point path takes 1.5 s.
            tweener = HOTween.To(transform, roads.Count*0.3F, tPms);
        }
        catch (Exception)
        {    
            // If HOTween throws while creating the tween, the walk ends at once, so moving clears
            // and the callback or the AI restart still happens.
            MoveBack(null);
        }
    }
    /// <summary>
    /// Default rest pose: back rig hidden, front rig shown idle.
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
    /// True rests on the front rig, false on the back rig; walk is cleared on both rigs either way.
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

    /**
    * 根据方向来进行调整
    * @method setDirection
    * @param  Direction    dir        0 右上 1右下 2左下 3左上
    */
    public void SetDirection(DirectionEnum dir)
    {
        // Mirrors only the rig for the chosen facing, then rests on that rig; for example, Left
        // sets UL to -Scale and shows the back rig idle.
        var drGameObject = transform.FindChild("GameObject/DR").gameObject;
        var ulGameObject = transform.FindChild("GameObject/UL").gameObject;
        switch (dir)
        {
            case DirectionEnum.Right:
                drGameObject.transform.localScale = new Vector3(-Scale, Scale, 1);
                break;
            case DirectionEnum.Down:
                drGameObject.transform.localScale = new Vector3(Scale, Scale, 1);
                break;
            case DirectionEnum.Up:
                ulGameObject.transform.localScale = new Vector3(Scale, Scale, 1);
                break;
            case DirectionEnum.Left:
                ulGameObject.transform.localScale = new Vector3(-Scale, Scale, 1);
                break;

        }
        if (dir == DirectionEnum.Up || dir == DirectionEnum.Left)
        {
            IDELAnima(false);
        }
        else
        {
            IDELAnima(true);
        }
    }

    /// <summary>
    /// Snaps back to the resting spot and idles; when waitHuanhu is set, it plays huanhu once and
    /// returns to idle 0.9 s later through Invoke.
    /// </summary>
    void StopJiaohu()
    {
        transform.localPosition = play_position;
        IDELAnima();
        if (waitHuanhu) //正在回复
        {
            animator_FM.SetBool("idel", false);
            animator_FM.Play("huanhu");
            Invoke("IDELAnima", 0.9f);
            waitHuanhu = false;
        }
    }
    /**
    * 移动后停止状态
    * @method moveback
    */
    private void MoveBack(TweenEvent e)
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        
        // Stored as the spot StartAI restarts from; the parent is null after Move, so local equals
        // world.
        play_position = transform.localPosition;
        moving = false;
        animaTime = 0;
       
            // Ending on Up or Left keeps the back rig visible at rest; any other facing rests on
            // the front rig.
            if (currentDir == DirectionEnum.Up || currentDir == DirectionEnum.Left)
            {
                IDELAnima(false);
            }
            else
            {
                IDELAnima();
            }
        lastV3 = transform.localPosition;
        if (_moveCallBack != null)
        {
            // A callback takes the place of the automatic next step; only non-owners without a
            // callback schedule StartAI 2 s later.
            _moveCallBack();
        }
        else
        {
            if (!Owner)
            {
                Invoke("StartAI", 2);
            }
        }
    }

    /// <summary>
    /// Maps a position to a grid cell by choosing the nearest X and the nearest Y separately, then
    /// returning the cell of the point at that X and Y within 0.01. Example: for po (1.2, 3.4) and
    /// points (1,3), (1,4) and (2,3), it picks X 1 and Y 3, so (1,3). The list must not be empty;
    /// with no match, point[0]'s cell is returned.
    /// </summary>
    private IPoint CalculatedV3(Vector3 po, List<Point> point)
    {
        float x = Mathf.Abs(po.x - point[0].X);
        float y = Mathf.Abs(po.y - point[0].Y);
        var ipoint = point[0].iPoint;
        var endPoint = point[0];
        foreach (var p in point)
        {
            if (Mathf.Abs(po.x - p.X) < x)
            {
                x = Mathf.Abs(po.x - p.X);
                endPoint.X = p.X;
            }
        }
        foreach (var p in point)
        {
            if (Mathf.Abs(po.y - p.Y) < y)
            {
                y = Mathf.Abs(po.y - p.Y);
                endPoint.Y = p.Y;
            }
        }
        foreach (var p in point)
        {
            if (Mathf.Abs(p.X - endPoint.X) < 0.01 && Mathf.Abs(p.Y - endPoint.Y) < 0.01)
            {
                ipoint = p.iPoint;
                break;
            }
        }
        return ipoint;
    }

    /// <summary>
    /// initSkin
    /// </summary>
    /// <param name="fore"></param>
    public void CreatePlayer( bool fore)
    {
        // True dresses the front rig DR, false the back rig UL.
        var player = transform.FindChild(fore ? "GameObject/DR" : "GameObject/UL").gameObject;
        // Only items with DressFlag 1 are applied, so ChangeDress always receives true for its
        // third argument.
        var dress = DressList.Where(c => c.DressFlag == 1).ToList();
        // The skin code is the last two characters of Fs, so Fs needs at least two characters.
        CharaterHelper.ChangePlayerSkin(player, Fs.Substring(Fs.Length - 2), fore);
        foreach (var d in dress)
        {
            CharaterHelper.ChangeDress(player, d.DressCode, d.DressFlag == 1, fore);
        }
    }
    /// <summary>
    /// 显示泡泡
    /// </summary>
    /// <param name="paopaoName"></param>
    public void ShowPiPao(string paopaoName,bool click)
    {
        var transPos = transform.FindChild("GameObject/qipao");
        // Each call adds another bubble under qipao, and ClosePiPao removes only the first child.
        var paopaoMc = Instantiate<GameObject>(GameSingleInstance.GetInstance().fuxiangqipao);
        paopaoMc.transform.parent = transPos.transform;
        paopaoMc.transform.localPosition = Vector3.zero;
        Sprite[] sp = Resources.LoadAll<Sprite>("charater/qipao");
        // If no sprite in charater/qipao has this name, the sprite is set to null.
        paopaoMc.transform.FindChild("chifan").GetComponent<SpriteRenderer>().sprite = sp.FirstOrDefault(c => c.name == paopaoName);
        var cir = paopaoMc.transform.GetComponentInChildren<CircleCollider2D>();
        if (click)
        {
            // With click set, tapping the bubble sends the help request; otherwise any earlier
            // handler is cleared.
            UIEventListener.Get(cir.gameObject).onClick = SendHelp;
        }
        else
        {
            UIEventListener.Get(cir.gameObject).onClick = null;
        }
    }
    /// <summary>
    /// 显示动画
    /// </summary>
    /// <param name="mcName"></param>
    public void ShowMc(string mcName)
    {
        // Plays mcName on the front rig only; the back rig's bools are left unchanged.
        if (animator_FM != null)
        {
            animator_FM.SetBool("walk", false);
            animator_FM.SetBool("idel", false);
            animator_FM.Play(mcName);
        }
    }
    /// <summary>
    /// 发送帮助
    /// </summary>
    void SendHelp(GameObject obj)
    {
        // The reply is handled by SendHelpBack.
        FriendService.CtosAction(3, UserData.Instance().FriendInfo.Player.PlayerId, string.Empty, 0, 0, 0, 0,SendHelpBack);
    }
    void SendHelpBack(System.Object obj)
    {

        // Ends only this character's own walk, as a finished walk ends (MoveBack), so its AI goes
        // on; other characters walk on.
        if (moving)
        {
            HOTween.Kill(tweener);
            MoveBack(null);
        }
        ClosePiPao();
        AlertHelper.ShowFloatAlert("获得了一点爱心");
        // The main player character also plays daiji3, alongside this one.
        GameSingleInstance.GetInstance().player.animator_FM.Play("daiji3");
        // Because interaction stays true after an interrupted walk until StartAI runs, a character
        // stopped mid-walk skips this animation.
        if (!interaction && !moving)
        {
            animator_FM.Play("daiji3");
        }
    }

    /// <summary>
    /// 关闭泡泡
    /// </summary>
    public void ClosePiPao()
    {
        var transPos = transform.FindChild("GameObject/qipao");
        if (transPos.childCount > 0)
        {
            Destroy(transPos.GetChild(0).gameObject);
        }
    }

    //随机时间钓鱼动画
    public void RandomDiaoYu()
    {
        // Three steps kept in diaoyuStatu: shuaigan for 0.5 s, dengdai for 3 to 7 s (the int Range
        // excludes 8), diaoyu for 1.3 s, then back to shuaigan.
        if (diaoyuStatu == 0)
        {
            ShowMc("shuaigan");
            diaoyuStatu = 1;
            Invoke("RandomDiaoYu", 0.5f);
        }
        else if (diaoyuStatu == 1)
        {
            ShowMc("dengdai");
            diaoyuStatu = 2;
            int time = UnityEngine.Random.Range(3, 8);
            Invoke("RandomDiaoYu", time);
        }
        else if (diaoyuStatu == 2)
        {
            ShowMc("diaoyu");
            diaoyuStatu = 0;
            Invoke("RandomDiaoYu", 1.3f);
        }
    }

    public void CancelDiaoYu()
    {
        // diaoyuStatu is not reset, so the next RandomDiaoYu call continues from the step that was
        // pending.
        CancelInvoke("RandomDiaoYu");
    }

    /// <summary>
    /// Sets up wandering on the home floor grid and starts the AI 2 s later; StartRandomMove reads
    /// floorPointList at X*16+Y, so the list must hold 16 points per X value.
    /// </summary>
    public void RandomMove(List<Point> floorPointList, int row = 16, int column = 16)
    {
        _floorPointList = floorPointList;

        aStarRoutePlanner = new AStarRoutePlanner(row, column);
        var obstacles = new List<IPoint>();
        map = new List<IPoint>();
        foreach (var p in _floorPointList)
        {
            if (p.State == PointState.HaveHousesFalg)
            {
                obstacles.Add(new IPoint(p.iPoint.X, p.iPoint.Y));
            }
            // Every cell, obstacle or not, goes into map.
            map.Add(p.iPoint);
        }
        // Cells with State 1 are the obstacles; the full map is passed to Plan.
        aStarRoutePlanner.Initialize(obstacles);
        Invoke("StartAI", 2);
    }

   
    public void Stop()
    {
        gameObject.transform.gameObject.SetActive(false);
        CancelInvoke("StartAI");
        if (tweener != null)
        {
            tweener.Kill();
           HOTween.Kill(tweener);
        }
        // The HUD is fetched from this same object, so hiding it hides this object again.
        var hud = gameObject.transform.gameObject.GetComponent<PlayerHUD>();
        if (hud != null)
        {
            hud.gameObject.SetActive(false);
        }
        IDELAnima();
    }

    public void Recovery()
    {
        gameObject.transform.gameObject.SetActive(true);
        var time = UnityEngine.Random.Range(2, 10);
        // The int Range excludes 10, so the AI resumes 2 to 9 s after reactivation.
        Invoke("StartAI", time);
        var hud = gameObject.transform.gameObject.GetComponent<PlayerHUD>();
        if (hud != null)
        {
            hud.gameObject.SetActive(true);
        }
    }

    private void StartAI()
    {
        interaction = false;
        transform.parent = null;
        // Returns to where the last walk ended, so the next path is planned from there.
        transform.localPosition = play_position;
        IPoint idlePoint;
        // If Scene matches none of the branches below, this default point goes to StartRandomMove
        // unchanged.
        idlePoint = new IPoint();
        if (Scene == SceneEnum.Home)
        {
            idlePoint = (GameSingleInstance.GetInstance().GetIdleFloorPoint()).iPoint;
        }
        else if (Scene == SceneEnum.Fishing)
        {
            idlePoint = FishingPath.GetIdlePoint();
        }
        else if (Scene == SceneEnum.World)
        {
            idlePoint = WorldPath.GetIdlePoint();
        }
        StartRandomMove(idlePoint);
    }
    private void StartRandomMove(IPoint endPoint)
    {
        // Cell (0,0) is treated as "no idle point found", so no move starts; the AI tries again
        // 2 s later.
        if (endPoint.X == 0 && endPoint.Y == 0)
        {
            Invoke("StartAI", 2);
            return;
        }

        List<Vector3> roads = new List<Vector3>();
        if (Scene == SceneEnum.Home)
        {
            // The start is the grid cell nearest the current position.
            var startPoint = CalculatedV3(transform.position, _floorPointList);
            List<IPoint> shortestPath = aStarRoutePlanner.Plan(startPoint, endPoint, map);
            // A null path leaves roads empty, which leads to the retry below.
            if (shortestPath != null)
            {
                Vector3 v;
                for (int i = 0; i < shortestPath.Count; i++)
                {
                    // Example: cell (2, 5) reads floor point 2*16+5 = 37.
                    var pointFloor = _floorPointList[shortestPath[i].X * 16 + shortestPath[i].Y];
                    v.x = pointFloor.X;
                    v.y = pointFloor.Y;
                    // Depth follows the floor level: BuildPositionZ times the point's floor.
                    v.z = SceneSingleInstance.GetInstance().BuildPositionZ * pointFloor.floor;
                    roads.Add(v);
                }
            }
        }
        else if (Scene == SceneEnum.Fishing)
        {
            roads = FishingPath.GetPath(FishingPath.GetPoint(transform.position), endPoint);
        }
        else if (Scene == SceneEnum.World)
        {
            roads = WorldPath.GetPath(WorldPath.GetPoint(transform.position), endPoint);
        }

        if (roads.Count != 0)
        {
            Move(roads);
        }
        else
        {
            // An empty path tries another idle point 2 s later, as after a walk.
            Invoke("StartAI", 2);
        }
    }

    /// <summary>
    /// The next RandomDiaoYu step: 0, 1 or 2, advanced in that order and wrapping back to 0.
    /// </summary>
    private int diaoyuStatu = 0;
}
