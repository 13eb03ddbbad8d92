/*
 * Shows the player's task list and a bar of five star gift boxes, and claims task and star rewards
 * through TaskService. LoadInfo must be called with the player's task states and the claimed star
 * thresholds before any click, because it stores them in fields that LoadStarBar, ShowStarReward
 * and the reward callbacks read. A task claim runs RewardTask, then the server call, then
 * RewardTaskBack, which advances the stored task and redraws its cell and the star bar. A star
 * claim runs ShowStarReward, then RewardStar, then RewardStarBack, which records the threshold and
 * opens the box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;

public class TaskView : MonoBehaviour
{

    /// <summary>
    /// Star thresholds for the gift boxes Gift_1 to Gift_5, matched by index; the last entry, 15,
    /// is the full scale of the star slider.
    /// </summary>
    private List<int> stars = new List<int>{3,6,9,12,15};
    /// <summary>
    /// The reward button last clicked, set by RewardTask and read by RewardTaskBack, because the
    /// server callback receives only the reward data.
    /// </summary>
    private GameObject chooseCell = null;
    private Success chooseTask = null;
    /// <summary>
    /// Threshold of the box whose dialog was last opened, used by RewardStar for the request and by
    /// RewardStarBack to find the box.
    /// </summary>
    private int chooseStar;

    private List<Success> _taskList;
    /// <summary>
    /// Claimed thresholds as a comma-separated string such as "3,6", checked with substring
    /// Contains.
    /// </summary>
    private string _rewardStars;
    /// <summary>
    /// Star total from the last LoadStarBar call; ShowStarReward compares box thresholds against
    /// it.
    /// </summary>
    private int star;

    void Start()
    {
        InitView();
    }
    private void InitView()
    {
        Transform closeBtn = this.transform.FindChild("Top").FindChild("Close");
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseView;
    }
    private void CloseView(GameObject obj)
    {
        // The view is looked up by the name "TaskView" and destroyed; world dragging on MainView
        // is then turned back on.
        GameObject taskViewObj = GameObject.Find("TaskView");
        if (taskViewObj != null)
            Destroy(taskViewObj);

        GameObject ugui = GameObject.Find("UI Root");
        if(ugui != null)
        {
            MainView mainView = ugui.GetComponent<MainView>();
            if(mainView != null)
                mainView.OpenWorldDrag(true);
        }
    }
    
    public void LoadInfo(List<Success> taskList,string rewardStars)
    {
        _taskList = taskList;
        // Must be assigned before LoadStarBar runs, since that method reads it for every box.
        _rewardStars = rewardStars;

        // Each task's SLevel counts as its stars, so the total is the sum over all player tasks.
        int totalStar = taskList.Sum(c => c.SLevel);
        LoadStarBar(totalStar);
        UISlider barSlider = transform.FindChild("Top/TopBack/GiftSlider").GetComponentInChildren<UISlider>();
        // The fill is the total over the last threshold, e.g. 6 stars gives 6 / 15 = 0.4.
        barSlider.value = (float)totalStar/(float)stars[stars.Count - 1];
       



        Transform grid = this.transform.FindChild("Down/Scroll View/Grid");
        GameObject taskCellPrefab = Resources.Load("Prefab/UI/Task/TaskCell") as GameObject;
        List<RuleTask> taskBases = RuleData.GetInstance().GetTasks();
        // One cell is made per rule task, not per player task, placed 490 units apart along x.
        for (int i = 0; i < taskBases.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject,taskCellPrefab);
            cell.transform.localPosition = new Vector3(490 * i, 0);

            UITexture texture = cell.GetComponentInChildren<UITexture>();
            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetTaskIcon(taskBases[i].TaskCode),texture, true);


            cell.transform.FindChild("Label").GetComponent<UILabel>().text = taskBases[i].TaskDesc;

            // Null when the player has no record for this task; LoadTaskCell then shows it at
            // level 1 with no progress.
            Success success = taskList.FirstOrDefault(c => c.SCode == taskBases[i].TaskCode);
            LoadTaskCell(cell, success, taskBases[i]);
        }

        // Moves the scroll view back to its start after the cells are added.
        this.transform.FindChild("Down/Scroll View").GetComponentInParent<UIScrollView>().ResetPosition();
    }
    private void LoadStarBar(int totalStar)
    {
        star = totalStar;
        UILabel label = transform.FindChild("Top/TopBack/DailyGains/Star").GetComponentInChildren<UILabel>();
        label.text = totalStar + string.Empty;
        // Loops over exactly five boxes, one per entry in stars.
        for(int i = 0; i < 5; i++)
        {
            Transform gift = this.transform.FindChild("Top/TopBack/GiftSlider/Gift_" + (i + 1));
            gift.GetComponentsInChildren<UILabel>()[0].text = stars[i]+string.Empty;


            UnityEngine.Animation an = gift.GetComponent<UnityEngine.Animation>();
            an.Stop();

            Transform close = gift.FindChild("baoxiang1_1");
            Transform open = gift.FindChild("baoxiang1_2");
            // Claimed boxes show the open sprite; unreached unclaimed boxes show the closed
            // sprite; reached but unclaimed boxes show the closed sprite and play Box_daiji.
            if (totalStar < stars[i] || _rewardStars.Contains(stars[i] + string.Empty))
            {
                if (_rewardStars.Contains(stars[i] + string.Empty))
                {
                    open.gameObject.SetActive(true);
                    close.gameObject.SetActive(false);
                }
                else
                {
                    open.gameObject.SetActive(false);
                    close.gameObject.SetActive(true);
                }
            }
            else
            {
                open.gameObject.SetActive(false);
                close.gameObject.SetActive(true);
                an.Play("Box_daiji");
            }

            // The threshold rides on the box as a Param so ShowStarReward can read it from the
            // clicked object.
            Param param = gift.gameObject.AddComponent<Param>();
            param.data = stars[i];
            UIEventListener.Get(gift.gameObject).onClick = ShowStarReward;
        }
    }
    private void LoadTaskCell(GameObject cell, Success playerTask, RuleTask taskBase)
    {
        // The seal is shown only when the task is complete, at level 3, and has no reward waiting.
        if (playerTask != null && playerTask.IsComplate == 1 && playerTask.SLevel == 3&&playerTask.EnableReward==0)
            cell.transform.FindChild("Seal").gameObject.SetActive(true);
        else
            cell.transform.FindChild("Seal").gameObject.SetActive(false);

        int completeValue = 0;
        // The level shown is the next one to earn, capped at 3, e.g. SLevel 2 gives 3 and SLevel 3
        // gives 4, which becomes 3.
        int curLevel = playerTask == null ? 1 : playerTask.SLevel + 1;
        if (curLevel > 3) curLevel = 3;
    
        int goldValue = 0;
        // Gold shown is the sum of all "Gold" rewards for that level; it stays 0 when no rewards
        // are defined.
        List<RuleTaskReward> rewards = RuleData.GetInstance().GetTaskRewards(taskBase.TaskCode, curLevel);
        if (rewards != null)
            goldValue = rewards.Where(c => c.RewardCode == "Gold").Sum(c => c.RewardNum);

        cell.transform.FindChild("Coin").GetComponentInChildren<UILabel>().text = goldValue + string.Empty;

        if (playerTask != null)
        {
            completeValue = playerTask.CompleteNum;
            // Stars 1 to SLevel get the filled sprite.
            for (int i = 1; i <= playerTask.SLevel; i++)
            {
                UISprite star = cell.transform.FindChild("Stars_Container/star_" + i).GetComponent<UISprite>();
                star.spriteName = "Mission_StarBig";
            }
        }
        if (playerTask != null && playerTask.EnableReward == 1)
        {
            Transform rewardBtn = cell.transform.FindChild("rewardBtn");
            rewardBtn.gameObject.SetActive(true);
            // The button carries the player's Success so RewardTask can read which task to claim.
            Param param = rewardBtn.gameObject.AddComponent<Param>();
            param.data = playerTask;
            UIEventListener.Get(rewardBtn.gameObject).onClick = RewardTask;
        }
        else
        {
            Transform rewardBtn = cell.transform.FindChild("rewardBtn");
            rewardBtn.gameObject.SetActive(false);
        }

        // While a reward is claimable the progress slider and its label are hidden, and the reward
        // button shows instead.
        if (playerTask != null && playerTask.EnableReward == 1)
        {
            UISlider slider = cell.transform.FindChild("Slider").GetComponent<UISlider>();
            slider.gameObject.SetActive(false);
            cell.transform.FindChild("SliderLab").gameObject.SetActive(false);
        }
        else
        {
            UISlider slider = cell.transform.FindChild("Slider").GetComponent<UISlider>();
            slider.gameObject.SetActive(true);
            cell.transform.FindChild("SliderLab").gameObject.SetActive(true);

            RuleTaskLevel rule = RuleData.GetInstance().GetTaskLevel(taskBase.TaskCode, curLevel);
            // Progress is CompleteNum over the level's requirement, e.g. 4 of 10 gives 0.4 and the
            // label "4/10".
            slider.value = (float)completeValue / (float)rule.ComplateNum;

            cell.transform.FindChild("SliderLab").GetComponent<UILabel>().text = completeValue + "/" + rule.ComplateNum;
        }


    }
    void RewardTask(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        Success success = param.data as Success;
        chooseCell = obj;
        chooseTask = success;
        // Sends action 2 with the task code; RewardTaskBack runs with the server's reward list.
        TaskService.CtosAction(2, success.SCode, RewardTaskBack);
    }
    void RewardTaskBack(object data)
    {
        GameObject rewardDialogObj = Resources.Load("Prefab/UI/Task/Mission_Dialog") as GameObject;

        GameObject ugui = GameObject.Find("UI Root");
        GameObject dialog = NGUITools.AddChild(ugui, rewardDialogObj);
        dialog.name = "TaskView_Dialog";
        Transform okBtn = dialog.transform.FindChild("Container").FindChild("Item").FindChild("rewardBtn");
        UIEventListener.Get(okBtn.gameObject).onClick = CloseDialog;


        Transform item = dialog.transform.FindChild("Container").FindChild("Item");
        List<RewardInfo> rewardInfos = data as List<RewardInfo>;
        // The dialog grows 300 units per reward, e.g. two rewards give 715 + 600 = 1315.
        item.transform.GetComponent<UISprite>().width = 715 + rewardInfos.Count * 300;

        GameObject goodCellPrefab = Resources.Load("Prefab/UI/Task/GoodsCell") as GameObject;

        //动态生成奖励列表
        foreach (RewardInfo info in rewardInfos)
        {
            Transform grid = dialog.transform.FindChild("Container").FindChild("Item").FindChild("Back");
            GameObject cell = NGUITools.AddChild(grid.gameObject, goodCellPrefab);
            UITexture texture = cell.GetComponentInChildren<UITexture>();
            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetGoodsIcon(info.ItemCode,info.ItemType), texture, true);
            cell.GetComponentInChildren<UILabel>().text = CommandFunc.GetItemName(info.ItemCode, info.ItemType) + " X" + info.ItemCount;
        }


        // Set only by RewardTask, so the stored task is updated only after a task claim.
        if (chooseCell != null)
        {
            chooseTask.EnableReward = 0;
            // The reward button sits directly under its cell, so its parent is the cell that
            // LoadTaskCell refills.
            Transform grid = chooseCell.transform.parent;
            if (chooseTask.SLevel < 3)
            {
                chooseTask.SLevel++;
                chooseTask.EnableReward = 0;
                // The third level completes the task, as the list shows it after a fresh load.
                chooseTask.IsComplate = chooseTask.SLevel == 3 ? 1 : 0;

                // If the next level's requirement is already met, that level is claimable at once,
                // e.g. SLevel now 1, level 2 needs 5 and CompleteNum is 7, so EnableReward becomes
                // 1; past level 3 the rule may be null and the check is skipped.
                RuleTaskLevel rule = RuleData.GetInstance().GetTaskLevel(chooseTask.SCode, chooseTask.SLevel + 1);
                if (rule != null&&rule.ComplateNum <= chooseTask.CompleteNum)
                {
                    chooseTask.IsComplate = 1;
                    chooseTask.EnableReward = 1;
                }
            }

            RuleTask taskBase = RuleData.GetInstance().GetTask(chooseTask.SCode);
            LoadTaskCell(grid.gameObject, chooseTask, taskBase);

            Success success = _taskList.FirstOrDefault(c => c.SCode == chooseTask.SCode);
            if (success != null)
                success = chooseTask;

            // Totals are recomputed over _taskList before the star bar and slider are redrawn.
            int totalStar = _taskList.Sum(c => c.SLevel);
            LoadStarBar(totalStar);
            LoadStarBar(totalStar);
            UISlider barSlider = transform.FindChild("Top/TopBack/GiftSlider").GetComponentInChildren<UISlider>();
            barSlider.value = (float)totalStar / (float)stars[stars.Count - 1];
        }

        
    }
    private void ShowStarReward(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        // The Param holds the threshold as an object, so it is converted back to an int.
        int starValue = Convert.ToInt32(param.data);
        chooseStar = starValue;

        GameObject rewardDialogObj = Resources.Load("Prefab/UI/Task/TaskBoxes_Dialog") as GameObject;



        GameObject ugui = GameObject.Find("UI Root");
        GameObject dialog = NGUITools.AddChild(ugui, rewardDialogObj);
        dialog.name = "TaskBox";

        List<RuleStarGift> rewards = RuleData.GetInstance().GetStarGifts(starValue);

        Transform btn1 = dialog.transform.FindChild("Back/Button_1");
        Transform btn2 = dialog.transform.FindChild("Back/Button_2");

        // Three cases: claimed shows Button_1 with the Achievement_Gain sprite and no click
        // handler, reached shows Button_1 with Achievement_GetGift wired to RewardStar, and
        // unreached shows only Button_2.
        if (starValue <= star || _rewardStars.Contains(starValue + string.Empty))
        {
            if (_rewardStars.Contains(starValue + string.Empty))
            {
                btn2.gameObject.SetActive(false);

                btn1.gameObject.SetActive(true);
                UISprite label = btn1.FindChild("Sprite").GetComponent<UISprite>();
                label.spriteName = "Achievement_Gain";
                label.MakePixelPerfect();
            }
            else
            {
                btn2.gameObject.SetActive(false);
     

                btn1.gameObject.SetActive(true);
                UISprite label = btn1.FindChild("Sprite").GetComponent<UISprite>();
                label.spriteName = "Achievement_GetGift";
                label.MakePixelPerfect();
                UIEventListener.Get(btn1.gameObject).onClick = RewardStar;
            }
        }
        else
        {

            btn2.gameObject.SetActive(true);
            btn1.gameObject.SetActive(false);
        }

        GameObject goodCellPrefab = Resources.Load("Prefab/UI/Task/BoxCell") as GameObject;
        Transform grid = dialog.transform.FindChild("Back/Sprite/Scroll View/Grid");
        // One BoxCell per star gift rule, each with its icon at 162 by 168 and a name with count.
        for (int i = 0; i < rewards.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(grid.gameObject,goodCellPrefab);
            cell.transform.localPosition = new Vector3(0,0);
        
            UITexture texture = cell.transform.FindChild("img").GetComponent<UITexture>();
            AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetGoodsIcon(rewards[i].RewardCode,rewards[i].ItemType), texture,162,168);
            cell.transform.FindChild("name").GetComponent<UILabel>().text = CommandFunc.GetItemName(rewards[i].RewardCode,rewards[i].ItemType) + " X " + rewards[i].RewardNum;
        }
    }
    private void RewardStar(GameObject obj)
    {
        // Sends action 3 with the chosen threshold as a string.
        TaskService.CtosAction(3, chooseStar + string.Empty, RewardStarBack);
    }
    private void RewardStarBack(object data)
    {
        // The threshold is appended after a comma when the list is not empty, e.g. "3" becomes
        // "3,6".
        if (_rewardStars.Length > 0)
            _rewardStars += ",";
        _rewardStars += chooseStar;

        // The box index comes from the threshold's place in stars, so Gift_(index + 1) is the box
        // that was clicked.
        int index = stars.IndexOf(chooseStar);

        Transform gift = this.transform.FindChild("Top/TopBack/GiftSlider/Gift_" + (index + 1));
        UnityEngine.Animation an = gift.GetComponent<UnityEngine.Animation>();
        an.Play("Box_dakai");


        Transform close = gift.FindChild("baoxiang1_1");
        Transform open = gift.FindChild("baoxiang1_2");
  
        open.gameObject.SetActive(true);
        close.gameObject.SetActive(false);


        // The star dialog is found by the name "TaskBox" that ShowStarReward gave it.
        GameObject dialog = GameObject.Find("TaskBox");
        if (dialog != null)
            Destroy(dialog);
    }
    void CloseDialog(GameObject obj)
    {
        // The task reward dialog is found by the name "TaskView_Dialog" set in RewardTaskBack.
        GameObject dialog = GameObject.Find("TaskView_Dialog");
        if(dialog != null)
            Destroy(dialog);
    }
}
