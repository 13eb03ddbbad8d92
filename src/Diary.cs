/*
 * Drives a swipeable diary book of NGUI pages. At start it loads the dress list if needed, then
 * chains up to three diary requests and builds a page for each reply in the right-hand slots.
 * diaryItems holds the page components in left-to-right order and diaryInfo holds the fetched
 * diaries. A page with indexNum n shows diaryInfo[n-1], the cover is 0 and the end page is -1. A
 * release after a horizontal drag on black shifts every page one slot and adds a page on the far
 * side, fetching the next diary when it is not cached; canMoveLeft, canCreate and canDelete gate
 * these moves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 个人日记界面logic
/// </summary>
public class Diary : MonoBehaviour {

    #region Public Variable
    public GameObject Cover;  //日记的封面
    public GameObject Context;  //日记的内容
    public GameObject LastPage;
    public Transform black;
    public Transform barrier;
    public List<DiaryItem> diaryItems = new List<DiaryItem>();
    public List<DiaryInfo> diaryInfo = new List<DiaryInfo>();
    public List<Dress> dressInfo;  //管理员发布的系统日记的展示模型
    public Player friendPlayer;  //好友的日记
    #endregion

    #region Private Variable
    /// <summary>
    /// Only x is used: Drag stores the press position here and compares the release against it.
    /// </summary>
    private Vector3 pos;  //按下时的鼠标位置
    public int currentIndex; //当前显示的日记的序号
    public int rightDiaryID;  //右边日记的ID
    public bool canMoveLeft;  //是否可以向左移动日记
    /// <summary>
    /// Page slots in local space: the right side sits at 540, 1220 and 1900, the left side at -450,
    /// -1140 and -1850; DiaryItemPosInit maps slot indexes onto these.
    /// </summary>
    private Vector3 rightPos = new Vector3(540, 0, 0);
    private Vector3 rightOutPos = new Vector3(1220, 0, 0);
    private Vector3 rightDesPos = new Vector3(1900, 0, 0);
    private Vector3 leftPos = new Vector3(-450, 0, 0);
    private Vector3 leftOutPos = new Vector3(-1140, 0, 0);
    private Vector3 leftDesPos = new Vector3(-1850, 0, 0);
    /// <summary>
    /// Starts at 1 and rises by one for each diary added during the initial load, so the load stops
    /// adding pages once three have arrived (value 4).
    /// </summary>
    private int CallIndex = 1;  //服务器请求的次数
    #endregion

    #region Public Logic 日记的公共部分区域
    /// <summary>
    /// 1-个人日记 2-电脑设备写的日记 3-系统发布的日记s 4-查看好友的日记 5-请求个人日记下的评论 6-查看关注的玩家的所有日记 
    /// 7-根据查看过的日记ID查看个人日记记录 8-请求个人日记信息 9-系统日记的穿戴物品的具体请求 10-非朋友
    /// </summary>
    public int method = 4;  //服务器请求的方式
    public bool canMoveRight = true;  //是否可以向右边发送日记服务器请求
    /// <summary>
    /// Cleared when the end page is added, which stops Drag, DeleteDiaryItem and GetDiartCallBack
    /// from creating further right-hand pages; CreateLeftDiaryItem can set it again.
    /// </summary>
    public bool canCreate = true;
    public bool canDelete = true;
    void Start()
    {
        // For followed players' diaries, the built-in cover's contents are removed before anything
        // loads.
        if (method == (int)DiaryMethodType.GetFriendDiary)
        {
            DeleteAttentCover();
        }
        UIEventListener.Get(black.gameObject).onPress = Drag;
        // The dress list is requested with action 9 only when none was assigned, and in both
        // branches the diary request goes out after dressInfo is set. The Friend method sends
        // friendPlayer.PlayerId, so friendPlayer must be assigned before Start.
        if (dressInfo == null || dressInfo.Count == 0)
        {
            FriendService.CtosAction(9, UserData.Instance().OwnerInfo.Player.PlayerId, string.Empty, 0, 0,0,0, (o) => 
            {
                dressInfo = o as List<Dress>;
                // For GetNextDiaryDetial, the first page in diaryItems is initialised empty before
                // the diary request is sent.
                if(method == (int)DiaryMethodType.GetNextDiaryDetial)
                {
                    diaryItems[0].DiaryItemInit(null);
                }
                if (method == DiaryType.Friend)
                {
                    DiaryService.CtosAction((int)DiaryMethodType.GetNextFriendDiaryDetial, 0, string.Empty, friendPlayer.PlayerId, 0, 0, GetDiartCallBack);
                }
                else
                {
                    DiaryService.CtosAction(method, 0, string.Empty, 0, 0, 0, GetDiartCallBack);
                }
            });
        }
        else
        {
            if (method == (int)DiaryMethodType.GetNextDiaryDetial)
            {
                diaryItems[0].DiaryItemInit(null);
            }
            if (method == DiaryType.Friend)
            {
                DiaryService.CtosAction((int)DiaryMethodType.GetNextFriendDiaryDetial, 0, string.Empty, friendPlayer.PlayerId, 0, 0, GetDiartCallBack);
            }
            else
            {
                DiaryService.CtosAction(method, 0, string.Empty, 0, 0, 0, GetDiartCallBack);
            }
        }
    }

    /// <summary>
    /// Handles each reply of the initial load and at once requests the next one, passing the last
    /// received DiaryId as rightDiaryID. Example: with the cover at indexNum 0, three replies
    /// create pages 1, 2 and 3 at 540, 1220 and 1900, and CallIndex rises to 4.
    /// </summary>
    private void GetDiartCallBack(object obj)
    {
        if (obj != null)
        {
            if(CallIndex < 4)
            {
                DiaryInfo diary = obj as DiaryInfo;
                diaryInfo.Add(diary);
                GameObject go = NGUITools.AddChild(gameObject, Context);
                DiaryItemInit(go);
                go.transform.GetChild(0).GetComponent<DiaryItem>().DiaryItemInit(diary);
                CallIndex++;
                rightDiaryID = diary.DiaryId;
                // After the third page, swiping is unlocked and the barrier is hidden. For
                // followed players' diaries the book then slides one page left by itself, as a
                // left drag would, and appends the next page.
                if(CallIndex >= 4)
                {
                    canMoveLeft = true;
                    barrier.gameObject.SetActive(false);
                    if (method == (int)DiaryMethodType.GetFriendDiary && currentIndex != -1)
                    {
                        if (canMoveLeft || !canCreate)
                        {
                            canMoveLeft = false;
                            foreach (DiaryItem item in diaryItems)
                            {
                                if (item != null)
                                {
                                    item.PlayDiaryAnimationToLeft(1);
                                }
                            }
                            if (canCreate)
                            {
                                CreateDiaryItem(1);
                            }
                        }
                    }
                }
                // A request still goes out after the third page; once CallIndex is 4, this
                // callback no longer adds its reply.
                if (method == DiaryType.Friend)
                {
                    DiaryService.CtosAction((int)DiaryMethodType.GetNextFriendDiaryDetial, 0, string.Empty, friendPlayer.PlayerId, 0, 0, GetDiartCallBack);
                }
                else
                {
                    DiaryService.CtosAction(method, rightDiaryID, string.Empty, 0, 0, 0, GetDiartCallBack);
                }
            }
        }
        else if (obj == null && CallIndex < 4) //还没有取出来就已经取得最后的数据了
        {
            // An empty reply before three pages: the end page is appended with indexNum -1, and
            // canCreate is cleared so nothing is created after it.
            canMoveLeft = true;
            canCreate = false;
            GameObject last = NGUITools.AddChild(gameObject, LastPage);
            // The end page keeps its prefab text only when no diary arrived at all (CallIndex
            // still 1); otherwise its label is blanked.
            if(CallIndex != 1)
            {
                (last.GetComponentInChildren<UILabel>()).text = "";
            }
            DiaryItemInit(last);
            DiaryItem item = last.transform.GetChild(0).GetComponent<DiaryItem>();
            item.DiaryItemInit(null);
            item.indexNum = -1;
            barrier.gameObject.SetActive(false);
            
            // For followed players the end page says why it is empty, based on the player's
            // FriendCount, when not a single diary came back.
            if(method == (int)DiaryMethodType.GetFriendDiary && CallIndex == 1)
            {
                if(UserData.Instance().OwnerInfo.Player.FriendCount <= 0)
                {
                    last.GetComponentInChildren<UILabel>().text = "你还没有关注任何玩家\n赶快去交朋友吧";
                }
                else
                {
                    last.GetComponentInChildren<UILabel>().text = "你关注的玩家尚未发表任何日记";
                }
            }
        }
    }

    /// <summary>
    /// 去掉未登录朋友的封面的显示
    /// </summary>
    private void DeleteAttentCover(Transform root = null)
    {
        // Without a root, this targets the first child of this object's child named Cover; with a
        // root, it targets the root's first child. Its children are destroyed and its UI2DSprite
        // is disabled, which leaves an empty cover.
        Transform go = null;
        if (root == null)
        {
            root = transform;
            go = root.Find("Cover").GetChild(0);
        }
        else
        {
            go = root.GetChild(0);
        }
        for (int i = 0; i < go.childCount; i++)
        {
            Destroy(go.GetChild(i).gameObject);
        }
        go.GetComponent<UI2DSprite>().enabled = false;
    }

    /// <summary>
    /// Reply handler for CreateRightDiaryItem. A diary becomes a new page in the far-right slot,
    /// since the other pages have already shifted; null appends the end page instead and clears
    /// canCreate. Both cases reopen deleting and left swiping, which Drag and DeleteDiaryItem
    /// locked while the request was pending.
    /// </summary>
    private void GetDiaryCallBack(object obj)
    {
        if (obj != null)
        {
            DiaryInfo info = obj as DiaryInfo;
            diaryInfo.Add(info);
            GameObject go = NGUITools.AddChild(gameObject, Context);
            DiaryItemInit(go, false);
            go.transform.GetChild(0).GetComponent<DiaryItem>().DiaryItemInit(info);
            rightDiaryID = info.DiaryId;
        }
        else
        {
            GameObject end = NGUITools.AddChild(gameObject, LastPage);
            (end.GetComponentInChildren<UILabel>()).text = "";
            DiaryItemInit(end, false);
            DiaryItem item = (end.transform.GetChild(0).GetComponent<DiaryItem>());
            item.DiaryItemInit(null);
            item.indexNum = -1;
            canCreate = false;
        }

        canDelete = true;
        canMoveLeft = true;
    }

    /// <summary>
    /// 右边日记的一些初始化数据
    /// </summary>
    /// <param name="obj"></param>
    private void DiaryItemInit(GameObject obj, bool isInit = true)
    {
        // The new page's indexNum continues from the last page in diaryItems, so the list must not
        // be empty. With isInit the page is placed by that index (index 2 goes to rightOutPos);
        // otherwise it always goes to slot 3, the far right.
        DiaryItem item = obj.transform.GetChild(0).GetComponent<DiaryItem>();
        item.indexNum = diaryItems[diaryItems.Count - 1].indexNum + 1;
        if (isInit)
        {
            item.diary = DiaryTypeInit(item.indexNum);
            obj.transform.GetChild(0).localPosition = DiaryItemPosInit(item.indexNum);
        }
        else if (!isInit)
        {
            item.diary = DiaryTypeInit(3);
            obj.transform.GetChild(0).localPosition = DiaryItemPosInit(3);
        }
        diaryItems.Add(item);
    }

    /// <summary>
    /// Index 4 is the far-left slot and maps to leftDesPos. Any index above 4 falls back to the centre.
    /// </summary>
    private Vector3 DiaryItemPosInit(int index)
    {
        if(index == 0)
        {
            return Vector3.zero;
        }
        else if(index == 1)
        {
            return rightPos;
        }
        else if(index == 2)
        {
            return rightOutPos;
        }
        else if(index == 3)
        {
            return rightDesPos;
        }
        else if(index == 4)
        {
            return leftDesPos;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 取得日记的状态类型
    /// </summary>
    /// <returns></returns>
    private DiaryPos DiaryTypeInit(int index)
    {
        // Mirrors DiaryItemPosInit slot for slot, except that an unknown index gives rightDes here
        // while the position falls back to the centre.
        if (index == 0)
        {
            return DiaryPos.middle;
        }
        else if (index == 1)
        {
            return DiaryPos.right;
        }
        else if (index == 2)
        {
            return DiaryPos.rightOut;
        }
        else if (index == 3)
        {
            return DiaryPos.rightDes;
        }
        else if (index == 4)
        {
            return DiaryPos.leftDes;
        }
        return DiaryPos.rightDes;
    }
 
    /// <summary>
    /// 创建左边的日记
    /// </summary>
    private void CreateLeftDiaryItem(bool isCover)
    {
        if (!isCover)
        {
            GameObject go = NGUITools.AddChild(gameObject, Context);
            DiaryItem item = go.transform.GetChild(0).GetComponent<DiaryItem>();
            // A left diary page takes the index one below the current first page and reads its
            // diary from zero-based diaryInfo: a first page of 5 gives page 4 showing
            // diaryInfo[3]. When that index would not be above 0, indexNum is left unset and the
            // page is not filled.
            if (diaryItems[0].indexNum - 1 > 0)
            {
                item.indexNum = diaryItems[0].indexNum - 1;
                item.DiaryItemInit(diaryInfo[item.indexNum - 1]);
            }
            // New left pages always enter at the far-left slot and go to the front of diaryItems.
            item.diary = DiaryTypeInit(4);
            item.transform.localPosition = DiaryItemPosInit(4);
            diaryItems.Insert(0, item);
        }
        else //为封面
        {
            GameObject go = NGUITools.AddChild(gameObject, Cover);
            DiaryItem item = go.transform.GetChild(0).GetComponent<DiaryItem>();
            item.indexNum = 0;
            item.DiaryItemInit(null);
            item.diary = DiaryTypeInit(4);
            item.transform.localPosition = DiaryItemPosInit(4);
            // The rebuilt cover is shown at 85% scale.
            item.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            diaryItems.Insert(0, item);

            //不显示关注玩家的封面
            if (method == (int)DiaryMethodType.GetFriendDiary)
            {
               DeleteAttentCover(go.transform);
            }
        }

        // Reopens the creation and left swiping that the end page closed, but only while
        // currentIndex is 5 or below.
        if (!canCreate && currentIndex <= 5)
        {
            canCreate = true;
            canMoveLeft = true;
        }
    }
    /// <summary>
    /// 创建右边的日记
    /// </summary>
    private void CreateRightDiaryItem()
    {
        // While the end page is still the last page, no page comes after it. When the next page's
        // diary is not cached, it is fetched and the page is built in GetDiaryCallBack. Until then
        // canMoveLeft stays as the caller left it.
        if (diaryItems[diaryItems.Count - 1].indexNum == -1)
        {
            canMoveLeft = true;
            canDelete = true;
        }
        else if (diaryItems[diaryItems.Count - 1].indexNum + 1 > diaryInfo.Count)
        {
            DiaryService.CtosAction(method, rightDiaryID, string.Empty, method == DiaryType.Friend ? friendPlayer.PlayerId : 0, 0, 0, GetDiaryCallBack);
        }
        else
        {
            // Cached case: the page shows diaryInfo[indexNum-1] and enters at the far-right slot.
            GameObject go = NGUITools.AddChild(gameObject, Context);
            DiaryItem item = go.transform.GetChild(0).GetComponent<DiaryItem>();
            item.indexNum = diaryItems[diaryItems.Count - 1].indexNum + 1;
            item.DiaryItemInit(diaryInfo[item.indexNum - 1]);
            item.diary = DiaryTypeInit(3);
            item.transform.localPosition = DiaryItemPosInit(3);
            diaryItems.Add(item);
            canMoveLeft = true;
            canDelete = true;
        }
    }

    /// <summary>
    /// 创建日记(包括日记和封面)
    /// </summary>
    private void CreateDiaryItem(int direct, bool isCover = false)
    {
        // direct 1 adds a page on the right and 2 on the left; isCover matters only for 2.
        if (direct == 1) //向右滑
        {
            CreateRightDiaryItem();
        }
        else if (direct == 2) //向左滑
        {
            CreateLeftDiaryItem(isCover);
        }
    }

    #endregion

    #region Public Logic 日记的拖动
    /// <summary>
    /// Wired to black's onPress in Start. A press stores the pointer x, and a release counts as a
    /// swipe only beyond 50 pixels. Example: a press at 600 and a release at 520 give -80, a left
    /// swipe.
    /// </summary>
    private void Drag(GameObject go, bool state)
    {
        if (state) //按下
        {
            this.pos.x = Input.mousePosition.x;
        }
        else if(!state) //拿起
        {
            if (Input.mousePosition.x - this.pos.x < -50) //向左拖
            {
                if (currentIndex != -1)
                {
                    // A left swipe runs when canMoveLeft is set or once the end page exists. While
                    // canCreate holds, canMoveLeft stays false until the new right page is built,
                    // so another swipe during a fetch does nothing.
                    if (canMoveLeft || !canCreate)
                    {
                        //改变各个日记的状态
                        canMoveLeft = false;
                        foreach(DiaryItem obj in diaryItems)
                        {
                            if(obj != null)
                            {
                                obj.PlayDiaryAnimationToLeft(1);
                            }
                        }
                        if (canCreate)  //创建新的日记
                        {
                            CreateDiaryItem(1);
                        }
                    }
                }
            }
            else if (Input.mousePosition.x - this.pos.x > 50)//向右拖
            {
                // Swiping right is allowed from any page after the cover and from the end page
                // (-1). Pages are refilled on the left only from currentIndex 3 up: at 3 the cover
                // is rebuilt, and above 3 a diary page is added.
                if (currentIndex > 0 || currentIndex == -1)
                {
                    foreach(DiaryItem obj in diaryItems)
                    {
                        if(obj != null)
                        {
                            obj.PlayDiaryAnimationToLeft(2);
                        }
                    }

                    if(currentIndex > 3)
                    {
                        CreateDiaryItem(2);
                    }
                    else if(currentIndex == 3)
                    {
                        CreateDiaryItem(2, true);
                    }
                }
            }
        }
    }
    #endregion

    #region Public Logic 删除服务器上的日记
    /// <summary>
    /// 删除服务器上的相应日记
    /// </summary>
    /// <param name="item"></param>
    public void DeleteDiaryItem(DiaryItem item)
    {
        // Locks deletion until the replacement page is built. Every page after the removed one
        // slides left and its indexNum drops by one, except the end page, which keeps -1.
        canDelete = false;
        for(int i=diaryItems.IndexOf(item)+1; i < diaryItems.Count; i++)
        {
            diaryItems[i].PlayDiaryAnimationToLeft(1);
            if(diaryItems[i].indexNum != -1)
            {
                diaryItems[i].indexNum--;
            }
        }
        diaryItems.Remove(item);
        // The removed page keeps its own index, so this drops its diary: deleting page 2 removes
        // diaryInfo[1], and the former page 3 becomes 2 and still matches diaryInfo[1]. The page's
        // GameObject is not destroyed here.
        diaryInfo.RemoveAt(item.indexNum - 1);
        
        if (canCreate)
        {
            // Fills the right-hand gap left by the shift.
            CreateDiaryItem(1);
        }
    }

    /// <summary>
    /// 删除本地的日记
    /// </summary>
    /// <param name="obj"></param>
    public void DeleteDiaryObject(GameObject obj)
    {
        Destroy(obj);
    }

    /// <summary>
    /// 发布完日记后自动关闭下面的按钮
    /// </summary>
    public void CloseBottomButtons()
    {
        // Hides the fifth child of this object's parent, so the bottom buttons must stay at
        // sibling index 4.
        transform.parent.GetChild(4).gameObject.SetActive(false);
    }
    #endregion

    #region Public Logic 日记功能界面的显示与隐藏
    /// <summary>
    ///点击装扮好的人物后显示“发布日记”按钮
    /// </summary>
    public void OpenPublish()
    {
        // Shows the third child of the nearest DiaryManager above this object.
        GetComponentInParent<DiaryManager>().transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// 退出日记系统
    /// </summary>
    public void DeleteDiary()
    {
        // GetComponentInParent searches this object first, so this destroys the Diary's own
        // GameObject together with its pages.
        Destroy(GetComponentInParent<Diary>().gameObject);
    }

    /// <summary>
    /// 退回到主界面
    /// </summary>
    public void DeleteDiaryManager()
    {
        // Destroys the whole diary manager, then re-enables world dragging on the MainView of the
        // object named UI Root, skipping this when either one is absent.
        Destroy(GetComponentInParent<DiaryManager>().gameObject);
        GameObject mainView = GameObject.Find("UI Root");
        if(mainView != null)
        {
            MainView view = mainView.GetComponent<MainView>();
            if(view != null)
            {
                view.OpenWorldDrag(true);
            }
        }
    }
    #endregion
    /// <summary>
    /// 重新获取cover
    /// </summary>
    public void GetFriendDiary()
    {
        // No callback is passed, so the reply is not handled by this component.
        DiaryService.CtosAction(method, 0, string.Empty, 0, 0, 0, null, string.Empty);
    }
}
