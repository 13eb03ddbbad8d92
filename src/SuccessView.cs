/*
 * The achievement screen lists the player's achievements by category and lets them claim level
 * rewards. LoadInfo stores the player's achievement records, shows the point total, sets the tab
 * red dots and builds the first category. LoadSuccess and LookSuccessDetail combine those records
 * with rule data from RuleData to draw pages of cells and a detail panel. Rewards go through
 * SuccessService requests whose callbacks build a dialog, apply a claim, and clear red dots once
 * nothing is left to claim. LoadInfo needs to run before the cell or detail code, because both
 * read _successList.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using utils;

/// <summary>
/// 成就界面
/// </summary>
public class SuccessView : MonoBehaviour
{
    /// <summary>
    /// The player's achievement records as passed to LoadInfo; LoadSuccess replaces it with a
    /// reordered copy, and RefreshRewardTipBtn changes EnableReward on its entries.
    /// </summary>
    private List<Success> _successList;

    /// <summary>
    /// Tab buttons for the three categories; each swaps its UIButton normalSprite between the
    /// selected and unselected sprites and has a RedCircle child for pending rewards.
    /// </summary>
    public GameObject normalBtn;
    public GameObject collectionBtn;
    public GameObject fishBtn;

    /// <summary>
    /// Sibling panels under Back: the paged cell list and the single-achievement detail view; only
    /// one is active at a time.
    /// </summary>
    private Transform listPanel;
    private Transform detailPanel;

    /// <summary>
    /// True while the detail panel is open, so CloseView goes back to the list instead of closing
    /// the whole screen.
    /// </summary>
    private bool inDetail;

    /// <summary>
    /// The achievement and cell last opened in detail, used by the reward request, the reward
    /// dialog and red-dot clearing.
    /// </summary>
    private RuleSuccess chooseSuccess;
    private GameObject chooseObj;

    /// <summary>
    /// Number of claimable rows in the open reward dialog; LoadRewardView sets it and each
    /// successful claim lowers it.
    /// </summary>
    private int enableRewardCount = 0;

    // Use this for initialization
    void Start()
    {
        initView();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    void initView(){
        // Finds both panels and the back button by path under Back. Only the collection and
        // fishing tabs are set to unselected here; the normal tab keeps the sprite from the
        // prefab.
        listPanel = this.transform.FindChild("Back").FindChild("list");
        detailPanel = this.transform.FindChild("Back").FindChild("detail");
        Transform backbtn = this.transform.FindChild("Back").FindChild("Back_Button");
        collectionBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
        fishBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";

        // NGUI click handlers take the clicked GameObject; the tab handlers give it a default of
        // null so they can also be called directly.
        UIEventListener.Get(backbtn.gameObject).onClick = CloseView;
        UIEventListener.Get(normalBtn).onClick = LoadNormal;
        UIEventListener.Get(collectionBtn).onClick = LoadCollection;
        UIEventListener.Get(fishBtn).onClick = LoadFishing;
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="obj"></param>
    void CloseView(GameObject obj)
    {
        // Back works in two steps: from the detail panel it returns to the list; from the list it
        // destroys the object named SuccessView and turns world dragging on MainView back on.
        if (inDetail)
        {
            detailPanel.gameObject.SetActive(false);
            listPanel.gameObject.SetActive(true);
            inDetail = false;
        }
        else
        {
            GameObject view = GameObject.Find("SuccessView");
            if (view != null)
            {
                Destroy(view);
            }

            GameObject root = GameObject.Find("UI Root");
            if (root != null)
            {
                MainView mViewScript = root.GetComponent<MainView>();
                if (mViewScript != null)
                {
                    mViewScript.OpenWorldDrag(true);
                }
            }
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="successList"></param>
    public void LoadInfo(List<Success> successList)
    {
        _successList = successList;
        UILabel tip = this.transform.FindChild("Back/Tip").GetComponentInChildren<UILabel>();
        // Shows the player's achievement point total, concatenated with an empty string to make
        // text.
        tip.text = UserData.Instance().OwnerInfo.Player.SuccessPoint + "";

        // Red dots are set before the first category is drawn; category 1 is the normal tab.
        SetTabRedCircle();
        LoadSuccess(1);
    }

    /// <summary>
    /// 设置分类页红点提示
    /// </summary>
    void SetTabRedCircle()
    {
        // Gets the records with EnableReward equal to 1 (a reward can be claimed), looks up each
        // one's rule entry by SCode, and raises the dot for its type. A record with no rule entry
        // is skipped.
        List<Success> enableRewardSuccess = _successList.Where(c => c.EnableReward == 1).ToList();
        bool normalRed = false;
        bool collectionRed = false;
        bool fishRed = false;
        List<RuleSuccess> successesBase = RuleData.GetInstance().GetSuccesses(1);
        foreach (Success success in enableRewardSuccess)
        {
            RuleSuccess successBase = RuleData.GetInstance().GetSuccess(success.SCode);
            if (successBase != null)
            {
                if (successBase.Type == (int)SuccessType.普通)
                {
                    normalRed = true;
                }
                else if (successBase.Type == (int)SuccessType.采集)
                {
                    collectionRed = true;
                }
                else if (successBase.Type == (int)SuccessType.钓鱼)
                {
                    fishRed = true;
                }
            }
        }

        // Each tab's dot is shown or hidden on every call, so clearing EnableReward on a record
        // and calling again hides dots that no longer apply.
        normalBtn.transform.FindChild("RedCircle").gameObject.SetActive(normalRed);
        collectionBtn.transform.FindChild("RedCircle").gameObject.SetActive(collectionRed);
        fishBtn.transform.FindChild("RedCircle").gameObject.SetActive(fishRed);

        //提示主界面的成就Btn
        GameObject root = GameObject.Find("UI Root");
        if (root != null)
        {
            MainView mViewScript = root.GetComponent<MainView>();
            if (mViewScript != null)
            {
                // The achievement button on the main view shows a dot if any of the three
                // categories has one.
                mViewScript.EnableRewardSuccess(normalRed || collectionRed || fishRed);
            }
        }
    }

    /// <summary>
    /// 点击普通成就
    /// </summary>
    /// <param name="obj"></param>
    void LoadNormal(GameObject obj = null)
    {
        // Each tab handler rebuilds the list for its category code and marks only its own button
        // as selected.
        LoadSuccess(1);

        normalBtn.GetComponent<UIButton>().normalSprite = "Achievement_Selected";
        collectionBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
        fishBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
    }

    /// <summary>
    /// 点击采集成就
    /// </summary>
    /// <param name="obj"></param>
    void LoadCollection(GameObject obj = null)
    {
        LoadSuccess(2);
        normalBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
        collectionBtn.GetComponent<UIButton>().normalSprite = "Achievement_Selected";
        fishBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
    }

    /// <summary>
    /// 点击钓鱼成就
    /// </summary>
    /// <param name="obj"></param>
    void LoadFishing(GameObject obj = null)
    {
        LoadSuccess(3);
        normalBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
        collectionBtn.GetComponent<UIButton>().normalSprite = "Achievement_UnSelected";
        fishBtn.GetComponent<UIButton>().normalSprite = "Achievement_Selected";
    }

    /// <summary>
    /// 加载成就
    /// </summary>
    /// <param name="type">1:普通 2：采集 3：钓鱼</param>
    void LoadSuccess(int type)
    {
        // Building a category always returns to the list view. The null check covers a call made
        // before initView has found the panels.
        inDetail = false;
        if (listPanel != null && detailPanel != null)
        {
            listPanel.gameObject.SetActive(true);
            detailPanel.gameObject.SetActive(false);
        }

        Transform container = this.transform.FindChild("Back/list/Scroll View/Grid");
        // Unity's Destroy takes effect at the end of the frame, so childCount does not drop inside
        // this loop and every old page is removed.
        for (int i = 0; i < container.transform.childCount; i++)
        {
            Destroy(container.transform.GetChild(i).gameObject);
        }

        List<RuleSuccess> successesBase = RuleData.GetInstance().GetSuccesses(type);

        // Pages hold eight cells. For example, 20 achievements give (19)/8+1 = 3 pages, and 8 give
        // 1. With none, integer division gives (-1)/8 = 0, so one empty page is still made.
        int pageCount = (successesBase.Count - 1) / 8 + 1;

        List<RuleSuccess> showSuccessList = new List<RuleSuccess>();
        if (_successList != null)
        {
            // Sorting on a bool puts records with EnableReward not equal to 1 first and claimable
            // ones last, keeping the existing order within each group. The sorted list replaces
            // _successList.
            _successList = _successList.OrderBy(c => c.EnableReward == 1).ToList();
            foreach (Success success in _successList)
            {
                RuleSuccess successBase = successesBase.FirstOrDefault(c => c.Code == success.SCode);
                if (successBase != null)
                {
                    showSuccessList.Add(successBase);
                }
            }
        }
        foreach (RuleSuccess successBase in successesBase)
        {
            RuleSuccess s = showSuccessList.FirstOrDefault(c => c.Code == successBase.Code);
            if (s == null)
            {
                showSuccessList.Add(successBase);
            }      
        }

        GameObject page = Resources.Load("Prefab/UI/Success/SuccessPage") as GameObject;
        GameObject cell = Resources.Load("Prefab/UI/Success/SuccessCell") as GameObject;
        // Pages are placed 1500 units apart along x and named by index; each cell slot is filled
        // only while the running index j + i*8 is below the rule count.
        for (int i = 0; i < pageCount; i++)
        {
            GameObject pageObj = NGUITools.AddChild(container.gameObject, page);
            pageObj.transform.localPosition = new Vector3(1500 * i, 0);
            pageObj.name = i + "";

            for (int j = 0; j < 8; j++)
            {
                if (j + i * 8 < successesBase.Count)
                {
                    RuleSuccess successBase = showSuccessList[j + i * 8];

                    GameObject successObj = NGUITools.AddChild(pageObj.gameObject, cell);
                    // Four columns at x = -563, -218, 127 and 472 (345 apart); slots 0-3 go in the
                    // top row at y 185, slots 4-7 in the bottom row at y -242.
                    successObj.transform.localPosition = new Vector3(-563 + j % 4 * 345, j < 4 ? 185 : -242);
                    successObj.name = j + "";

                    successObj.transform.FindChild("name").GetComponent<UILabel>().text = successBase.Title;
                    UITexture icon = successObj.transform.FindChild("img").GetComponent<UITexture>();
                    AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetSuccessIcon(successBase.Code), icon, true);

                    Success success = _successList.FirstOrDefault(c => c.SCode == successBase.Code);
                    int completePoint = 0;
                    int tipCount = 0;
                    // With no record the cell shows level 1 with zero progress. Otherwise it shows
                    // the level after SLevel, capped at 3: SLevel 0 shows level 1, SLevel 2 shows
                    // level 3, and SLevel 3 still shows 3.
                    int successLevel = 1;
                    if (success != null)
                    {
                        // The cell's red dot only changes when a record exists; otherwise it stays
                        // as the prefab has it.
                        successObj.transform.FindChild("RedCircle").gameObject.SetActive(success.EnableReward == 1);
                        completePoint = success.CompleteNum;
                        successLevel = success.SLevel + 1;
                        if (successLevel > 3)
                        {
                            successLevel = 3;
                        }
                    }
                    // The target count and point value come from the rule row for this code and
                    // level. If there is no such row, tipCount stays 0.
                    RuleSuccessLevel successLevelBase = RuleData.GetInstance().GetSuccessLevel(successBase.Code, successLevel);
                    if (successLevelBase != null)
                    {
                        tipCount = successLevelBase.ComplateNum;
                        successObj.transform.FindChild("DownIcon").GetComponentInChildren<UILabel>().text = successLevelBase.Point + "";
                    }

                    successObj.GetComponent<UISprite>().spriteName = "Achievement_Item_" + successLevel;

                    UISlider progress = successObj.transform.FindChild("Slider").GetComponent<UISlider>();
                    // Progress is a float ratio. For example, 5 of 20 gives 0.25. If tipCount is
                    // 0, the float division gives NaN for 0/0 and infinity otherwise, and the
                    // label reads like 5/0.
                    progress.value = (float)completePoint / (float)tipCount;
                    successObj.transform.FindChild("Slider").GetComponentInChildren<UILabel>().text = completePoint + "/" + tipCount;

                    // The rule entry is attached to the cell so LookSuccessDetail can read it from
                    // the clicked object.
                    Param param = successObj.gameObject.AddComponent<Param>();
                    param.data = successBase;

                    UIEventListener.Get(successObj.gameObject).onClick = LookSuccessDetail;
                }
            }
        }

        // There are five page-indicator toggles, named tooggle1 to tooggle5. The first pageCount
        // of them are shown; a sixth or later page has no toggle.
        for (int j = 1; j <= 5; j++)
        {
            Transform toggle = this.transform.FindChild("Back/list/Toggles/tooggle" + j);
            if (toggle != null)
            {
                toggle.gameObject.SetActive(j <= pageCount);
            }
        }

        // Resets the scroll view so a newly built category starts at its first page.
        this.transform.FindChild("Back").FindChild("list").FindChild("Scroll View").GetComponentInParent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 查看成就详情
    /// </summary>
    /// <param name="obj"></param>
    void LookSuccessDetail(GameObject obj)
    {
        // Stores the opened achievement and its cell so the reward flow and RefreshRewardTipBtn
        // can use them later.
        chooseObj = obj;
        inDetail = true;
        Param param = obj.GetComponent<Param>();
        RuleSuccess successBase = param.data as RuleSuccess;
        chooseSuccess = successBase;
        listPanel.gameObject.SetActive(false);
        detailPanel.gameObject.SetActive(true);
        UITexture texture = detailPanel.FindChild("Item").GetComponentInChildren<UITexture>();
        AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetSuccessIcon(successBase.Code), texture, true);
        detailPanel.FindChild("Labels/name").GetComponent<UILabel>().text = successBase.Title;
        Success success = _successList.FirstOrDefault(c => c.SCode == successBase.Code);
        int completePoint = 0;
        int tipCount = 0;
        // Level and progress are worked out as in the list cells: the next level after SLevel,
        // capped at 3, with target and points from the level rule.
        int successLevel = 1;
        // The gift button's red dot is shown only when a record exists and has a claimable reward.
        detailPanel.FindChild("Labels/GiftButton/redCircle").gameObject.SetActive(success != null && success.EnableReward == 1);
        if (success != null)
        {
            completePoint = success.CompleteNum;
            successLevel = success.SLevel + 1;
            if (successLevel > 3)
            {
                successLevel = 3;
            }
        }
        // Shows the level as a fraction of the three levels, for example 2/3.
        detailPanel.FindChild("Labels/Describe/level_Num").GetComponent<UILabel>().text = successLevel + "/3";
        detailPanel.FindChild("Item").GetComponent<UISprite>().spriteName = "Achievement_Item_" + successLevel;
        RuleSuccessLevel successLevelBase = RuleData.GetInstance().GetSuccessLevel(successBase.Code, successLevel);
        if (successLevelBase != null)
        {
            tipCount = successLevelBase.ComplateNum;
            detailPanel.FindChild("Labels/name/Container/Num").GetComponent<UILabel>().text = successLevelBase.Point + "";
        }

        UILabel completeCount = detailPanel.FindChild("Labels/Describe/goal_Num").GetComponent<UILabel>();
        completeCount.text = completePoint + "/" + tipCount;

        detailPanel.FindChild("Labels/Describe/describe").GetComponent<UILabel>().text = successBase.Desc;

        UISlider progress = detailPanel.transform.FindChild("Item/Slider").GetComponent<UISlider>();
        progress.value = (float)completePoint / (float)tipCount;
        detailPanel.transform.FindChild("Item/Slider").GetComponentInChildren<UILabel>().text = completePoint + "/" + tipCount;

        Transform normal = detailPanel.FindChild("normal");
        Transform collection = detailPanel.FindChild("collection");
        // Normal achievements show a one-line goal text built from the condition key plus the
        // current progress. Every other type shows a grid of collectible items.
        if (chooseSuccess.Type == (int)SuccessType.普通)
        {
            normal.gameObject.SetActive(true);
            collection.gameObject.SetActive(false);

            string text = GetConText(chooseSuccess.Con) + "  （当前进度：" + completePoint + "/" + tipCount + ")";
            normal.FindChild("context_Back").GetComponentInChildren<UILabel>().text = text;
        }
        else
        {
            normal.gameObject.SetActive(false);
            collection.gameObject.SetActive(true);
            Transform container = collection.FindChild("context_Back/Scroll View/Grid");
            // Clears the previous item grid; Destroy is deferred, so index iteration reaches every
            // child.
            for (int i = 0; i < container.transform.childCount; i++)
            {
                Destroy(container.transform.GetChild(i).gameObject);
            }
            List<RuleSuccessItem> successItems = RuleData.GetInstance().GetSuccessItems(chooseSuccess.Code);
            GameObject item = Resources.Load("Prefab/UI/Success/CollectionItem") as GameObject;
            // Six items per row, with at least two rows. For example, 7 items give (6)/6+1 = 2
            // rows, 13 items give 3, and 0 items give 1, which is raised to 2. Rows are 260 units
            // apart going down.
            int rowCount = (successItems.Count - 1) / 6 + 1;

            if (rowCount < 2) rowCount = 2;

            for (int row = 0; row < rowCount; row++)
            {
                GameObject rowObj = NGUITools.AddChild(container.gameObject, item);
                rowObj.transform.localPosition = new Vector3(0, -(row * 260));
                for (int i = 0; i < 6; i++)
                {
                    // Slots past the last item are left as the row prefab has them; slot children
                    // are named 1 to 6.
                    if ((successItems.Count - 1) >= (i + row * 6))
                    {
                        UITexture texture1 = rowObj.transform.FindChild(i + 1 + "").GetComponentInChildren<UITexture>();
                        AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetGoodsIcon(successItems[i + row * 6].ItemCode, successItems[i + row * 6].ItemType), texture1, 248, 209);
                        bool isGet = false;
                        if (success != null)
                        {
                            // An item counts as collected only if the player record lists it with
                            // IsGet equal to 1.
                            SuccessItem successItem = success.Items.FirstOrDefault(c => c.ItemCode == successItems[i + row * 6].ItemCode);
                            if (successItem != null && successItem.IsGet == 1)
                            {
                                isGet = true;
                            }
                        }

                        // Items not yet collected have both the slot sprite and the icon tinted
                        // grey (137,137,137, full alpha).
                        if (!isGet)
                        {
                            UISprite damask = rowObj.transform.FindChild(i + 1 + "").GetComponent<UISprite>();
                            damask.color = SceneSingleInstance.GetInstance().GetColor(137, 137, 137, 255);
                            texture1.color = SceneSingleInstance.GetInstance().GetColor(137, 137, 137, 255);
                        }
                    }
                }      
            }
            collection.FindChild("context_Back/Scroll View").GetComponent<UIScrollView>().ResetPosition();
        }

        Transform button = detailPanel.FindChild("Labels/GiftButton");
        // The gift button is wired again on each open, so a click always asks for the rewards of
        // the achievement in chooseSuccess.
        UIEventListener.Get(button.gameObject).onClick = LookReward;
    }

    /// <summary>
    /// Runs after a claim. When the dialog's claimable count reaches 0, it hides the detail and
    /// cell dots, clears EnableReward on the local record, and recomputes the tab and main-view
    /// dots from the updated list.
    /// </summary>
    void RefreshRewardTipBtn()
    {
        if (enableRewardCount == 0)
        {
            detailPanel.FindChild("Labels/GiftButton/redCircle").gameObject.SetActive(false);
            if (chooseObj != null)
            {
                chooseObj.transform.FindChild("RedCircle").gameObject.SetActive(false);
            }
            
            Success success = _successList.FirstOrDefault(c => c.SCode == chooseSuccess.Code);
            if (success != null)
            { 
                success.EnableReward = 0;
            }

            // Must run after EnableReward is cleared, because SetTabRedCircle reads that flag from
            // _successList.
            SetTabRedCircle();
        }
    }

    void LookReward(GameObject obj)
    { 
        //查看成就奖励
        SuccessService.CtosAction((int)SuccessActionType.成就领奖界面, chooseSuccess.Code, 0, LoadRewardView);
    }

    /// <summary>
    /// Builds the reward dialog from the reply, one row per reward level, and counts the claimable
    /// rows again from zero.
    /// </summary>
    void LoadRewardView(object obj)
    {
        enableRewardCount = 0;
        List<SuccessReward> successRewards = obj as List<SuccessReward>;
        GameObject dialogObj = Resources.Load("Prefab/UI/Success/Achievement_Dialog") as GameObject;
        GameObject root = GameObject.Find("UI Root");
        GameObject viewObj = NGUITools.AddChild(root, dialogObj);
        GameObject closeBtn = viewObj.transform.FindChild("Container/Item/Back").gameObject;
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseDialog;
        // The dialog is named so that CloseDialog and RewardBack can find it with GameObject.Find.
        viewObj.name = "SuccessDialogView";

        GameObject item = Resources.Load("Prefab/UI/Success/RewardCell") as GameObject;

        Transform container = viewObj.transform.FindChild("Container/Item/Items_Container");

        viewObj.transform.FindChild("Container/Item/name").GetComponent<UILabel>().text = chooseSuccess.Title;
        for (int i = 0; i < successRewards.Count; i++)
        {
            GameObject rewardRow = NGUITools.AddChild(container.gameObject, item);
            // Rows start at y 235 and step down 240 units: 235, -5, -245 for three levels.
            rewardRow.transform.localPosition = new Vector3(0, 235 - i * 240);
            // Any SLevel other than 2 or 3 is labelled as level one.
            string level = "第一级";
            if (successRewards[i].SLevel == 2)
            {
                level = "第二级";
            }
            else if (successRewards[i].SLevel == 3)
            {
                level = "第三级";
            }
            rewardRow.transform.FindChild("Card").GetComponentInChildren<UILabel>().text = level;
            UITexture icon = rewardRow.transform.FindChild("Card/img").GetComponentInChildren<UITexture>();
            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetSuccessIcon(chooseSuccess.Code), icon, true);
            rewardRow.transform.FindChild("Card/img").localScale = new Vector3(0.8f, 0.8f);

            rewardRow.transform.FindChild("Icon").GetComponentInChildren<UILabel>().text = successRewards[i].SuccessPoint + "";
            rewardRow.transform.FindChild("Card").GetComponent<UISprite>().spriteName = "Achievement_Item_" + successRewards[i].SLevel;

            // Reward items fill slots goods1, goods2 and so on. Items beyond the slots in the
            // prefab are skipped by the null check.
            for (int j = 0; j < successRewards[i].RewardInfos.Count; j++)
            {
                Transform good = rewardRow.transform.FindChild("goods" + (j + 1));
                if (good != null)
                {
                    good.gameObject.SetActive(true);
                    UITexture texture = good.FindChild("img").GetComponent<UITexture>();
                    AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetGoodsIcon(successRewards[i].RewardInfos[j].ItemCode, successRewards[i].RewardInfos[j].ItemType), texture, 100, 100);
                    good.FindChild("num").GetComponent<UILabel>().text = successRewards[i].RewardInfos[j].ItemCount + "";
                }
            }

            Transform havaGet = rewardRow.transform.FindChild("yilingqu");
            Transform canGet = rewardRow.transform.FindChild("lingqu");
            Transform notComplete = rewardRow.transform.FindChild("weidacheng");

            // Flag 1 shows the claimed marker and Flag 2 shows the claim button. Both hide the
            // not-completed marker. Any other flag leaves the row's markers as the prefab has
            // them.
            if (successRewards[i].Flag == 1)
            {
                havaGet.gameObject.SetActive(true);
                notComplete.gameObject.SetActive(false);
            }
            else if (successRewards[i].Flag == 2)
            {
                enableRewardCount++;
                canGet.gameObject.SetActive(true);
                notComplete.gameObject.SetActive(false);

                // The level is stored as a string on the claim button and parsed back to an int in
                // RewardSuccess.
                Param param = canGet.gameObject.AddComponent<Param>();
                param.data = successRewards[i].SLevel + "";
                UIEventListener.Get(canGet.gameObject).onClick = RewardSuccess;
            }
        }
    }

    void RewardSuccess(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        int level = int.Parse(param.data.ToString());
        // Sends the claim for the chosen achievement and level; the reply arrives in RewardBack.
        SuccessService.CtosAction((int)SuccessActionType.成就领奖, chooseSuccess.Code, level, RewardBack);
    }

    void RewardBack(object obj)
    { 
        // The reply is taken as the player's new point total, replacing the stored total rather
        // than adding to it.
        int point = Convert.ToInt32(obj);
        UserData.Instance().OwnerInfo.Player.SuccessPoint = point;
        UILabel tip = this.transform.FindChild("Back/Tip").GetComponentInChildren<UILabel>();
        tip.text = UserData.Instance().OwnerInfo.Player.SuccessPoint + "";

        // One claim is subtracted. For example, with two claimable rows the first claim leaves 1
        // and no dots are cleared; reopening the dialog recounts, and the next claim brings it to
        // 0.
        enableRewardCount--;
        //关闭成就奖励弹出界面
        GameObject dialogObj = GameObject.Find("SuccessDialogView");
        if (dialogObj != null)
        {
            Destroy(dialogObj);
        }
        RefreshRewardTipBtn();
    }

    void CloseDialog(GameObject obj)
    { 
        GameObject dialogObj = GameObject.Find("SuccessDialogView");
        if (dialogObj != null)
        {
            Destroy(dialogObj);
        }
    }

    /// <summary>
    /// Turns a normal achievement's condition key into the goal text shown in the detail panel. A
    /// key with no case returns an empty string.
    /// </summary>
    string GetConText(string con)
    { 
        string text = string.Empty;
        switch (con)
        {
            case "Watering":
                text = "给房间的植物浇水";
                break;
            case "WateringOwner":
                text = "给自己房间的植物浇水";
                break;
            case "WateringFriend":
                text = "给其他人偶的房间植物浇水";
                break;
            case "Cleaning":
                text = "打扫房间";
                break;
            case "CleaningOwner":
                text = "打扫自己的房间";
                break;
            case "CleaningFriend":
                text = "帮助其他人偶打扫房间";
                break;
            case "FansCount":
                text = "拥有粉丝数量";
                break;
            case "SendHelpCount":
                text = "给其他人偶赠送爱心";
                break;
            case "GetHelpCount":
                text = "获得爱心";
                break;
            case "GetGoldCount":
                text = "获得金币数量";
                break;
            case "EatCount":
                text = "吃东西";
                break;
            case "BatheCount":
                text = "洗澡";
                break;
            case "SleepCount":
                text = "睡觉";
                break;
            case "SitDownRestCount":
                text = "坐下休息";
                break;
            case "MusicCount":
                text = "听音乐";
                break;
            case "SeeHelloCount":
                text = "打招呼";
                break;
            case "FishCount":
                text = "钓鱼";
                break;
            case "RubbishCount":
                text = "钓垃圾";
                break;
            case "Collection":
                text = "收集";
                break;
        }
        return text;
    }
}
