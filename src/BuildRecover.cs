/*
 * Lets the player pick owned furniture to recycle and sends the picked IDs to the server. Start
 * wires the category tabs and fills the grid with all owned furniture, and each tab click rebuilds
 * the grid filtered by a fixed set of BuildType codes. Clicking a cell toggles its ID in buildIDs,
 * adds or subtracts the item's SellPrice in coinLabel, and updates the count badge. buildIDs
 * survives tab switches, so RecoverLineInit restores the Selected marks. It is cleared after a
 * successful recovery call, which also removes those items from the local BuildList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

///<summary>
///家具回收 脚本
///</summary>
public class BuildRecover : MonoBehaviour
{
    public GameObject recoverLine;
    public Transform scrollViewGrid;
    public Transform titleLabels;
    public Transform redCircle;
    public UILabel coinLabel;
    /// <summary>
    /// Selected furniture IDs, kept in step by BuildClick with the Selected marks, the coinLabel
    /// total and the badge count.
    /// </summary>
    private List<int> buildIDs = new List<int>();
    
    void Start()
    {
        foreach (UILabel label in titleLabels.GetComponentsInChildren<UILabel>())
        {
            UIEventListener.Get(label.gameObject).onClick = TitleClick;
        }
        // The first tab starts out white, matching the unfiltered list loaded on the next line.
        titleLabels.GetChild(0).GetComponent<UILabel>().color = SceneSingleInstance.GetInstance().GetColor(255, 255, 255, 255);
        RecoverLineInit(new int[] { });
    }
    private void TitleClick(GameObject obj)
    {
        foreach (UILabel label in titleLabels.GetComponentsInChildren<UILabel>())
        {
            // Every tab is reset to the inactive brown before the clicked one is turned white.
            label.color = SceneSingleInstance.GetInstance().GetColor(108,72,50,255);
        }
        obj.GetComponent<UILabel>().color = SceneSingleInstance.GetInstance().GetColor(255, 255, 255, 255);
        if (obj.name == "Label_1")
        {
            // An empty array means no filter, so this tab shows all furniture.
            RecoverLineInit(new int[] { });
        }
        else if (obj.name == "Label_2")
        {
            RecoverLineInit(new int[] { 1001, 1002, 1003, 1004, 1005, 1006 });
        }
        else if (obj.name == "Label_3")
        {
            RecoverLineInit(new int[] { 2001, 2002, 2003});
        }
        else if (obj.name == "Label_4")
        {
            RecoverLineInit(new int[] { 3001, 3002, 3003 });
        }
        else if (obj.name == "Label_5")
        {
            RecoverLineInit(new int[] { 4001, 4002 });
        }
        else if (obj.name == "Label_6")
        {
            RecoverLineInit(new int[] { 5001, 5002,5003,5004 });
        }
    }
    ///<summary>
    ///初始化显示
    ///</summary>
    private void RecoverLineInit(int[] buildType)
    {
        for (int i = 0; i < scrollViewGrid.childCount; i++)
        {
            // Destroy is deferred until the end of the frame, so childCount does not shrink while
            // this loop runs.
            Destroy(scrollViewGrid.GetChild(i).gameObject);
        }
        int lineCount = 1;
        List<Build> builds = UserData.Instance().OwnerInfo.BuildList;
        if (buildType.Length != 0)
        {
            builds = UserData.Instance().OwnerInfo.BuildList.Where(c => buildType.Contains(c.BuildType)).ToList();
        }
        int buildCount = builds.Count;
        if (buildCount > 1)
        {
            // Rows hold five cells, so this is the count divided by five, rounded up: 12 items
            // gives 11/5+1 = 3 rows, and 0 or 1 item still gets one row.
            lineCount = (buildCount - 1) / 5 + 1;
        }
        List<UITexture> shoppingGoodTextures = new List<UITexture>();
        for (int i = 0; i < lineCount; i++)
        {
            GameObject pageGoodLine = NGUITools.AddChild(scrollViewGrid.gameObject, recoverLine);
            // Textures are collected row by row, in order, so index below walks the cells left to
            // right and top to bottom.
            shoppingGoodTextures.AddRange(pageGoodLine.GetComponentsInChildren<UITexture>());
        }
        int index = 0;
        string[] invalids = new string[]{ "JJ1009", "JJ2010", "JJ2010","QS2001","QD2021","QD1017","BS2001"};
        for (int i = 0; i < builds.Count; i++)
        {
            // A skipped code does not advance index, so its slot stays an empty cell at the end of
            // the grid.
            if (invalids.Contains(builds[i].BuildCode))
                continue;
            AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetBuildIcon(builds[i].BuildCode), shoppingGoodTextures[index], 180, 180);
            // Furniture flagged EditorBuild shows its status image, which BuildClick checks to
            // refuse selection.
            if(builds[i].BuildFlag==(int)BuildFlag.EditorBuild)
            {
                shoppingGoodTextures[index].transform.parent.Find("statuImg").gameObject.SetActive(true);
            }
            // Restores a selection made before a tab switch.
            if(buildIDs.Contains(builds[i].BuildId))
            {
                shoppingGoodTextures[index].transform.parent.Find("Selected").gameObject.SetActive(true);
            }
            // The cell stores the BuildId in its name and the texture stores the BuildCode;
            // BuildClick parses the first and looks up the price by the second.
            shoppingGoodTextures[index].parent.name = builds[i].BuildId.ToString();
            shoppingGoodTextures[index].name = builds[i].BuildCode;
            UIEventListener.Get(shoppingGoodTextures[index].parent.gameObject).onClick = BuildClick;
            index++;

        }
        // Enabling UIGrid lays out the new rows, and the scroll view then returns to its start.
        scrollViewGrid.GetComponent<UIGrid>().enabled = true;
        scrollViewGrid.parent.GetComponent<UIScrollView>().ResetPosition();
        
    }
    private void BuildClick(GameObject obj)
    {
        if (obj.transform.Find("statuImg").gameObject.activeSelf)
            return;
        if (obj.transform.Find("Selected").gameObject.activeSelf)
        {
            buildIDs.Remove(int.Parse(obj.name));
            // Child 1 is expected to be the texture renamed to BuildCode. For example, with a
            // label of 300 and a price of 50, deselecting leaves 250.
            coinLabel.text = (int.Parse(coinLabel.text) - RuleData.GetInstance().GetBuild(obj.transform.GetChild(1).name).SellPrice).ToString();
            obj.transform.Find("Selected").gameObject.SetActive(false);
        }
        else
        {
            buildIDs.Add(int.Parse(obj.name));
            coinLabel.text = (int.Parse(coinLabel.text) + RuleData.GetInstance().GetBuild(obj.transform.GetChild(1).name).SellPrice).ToString();
            obj.transform.Find("Selected").gameObject.SetActive(true);
        }
        if (buildIDs.Count > 0)
        {
            redCircle.gameObject.SetActive(true);
            redCircle.transform.GetChild(0).GetComponent<UILabel>().text = buildIDs.Count.ToString();
        }
        else
        {
            redCircle.gameObject.SetActive(false);
        }
    }
    public void RecoverButtonClick()
    {
        if (buildIDs.Count == 0)
        {
            AlertHelper.ShowAlert("您还没有选择家具",null,null);
        }
        else
        {
            // Nothing changes until the player confirms and the server callback runs. The callback
            // removes the recovered items locally, clears the selection and closes the panel.
            AlertHelper.ShowAlert("您确定要回收家具吗？",()=> {
                BuildService.CtosAction((int)BuildMethodType.Recovery, JsonHelper.ToJson(buildIDs), (o =>
                {
                    UserData.Instance().OwnerInfo.BuildList.RemoveAll(c=>buildIDs.Contains(c.BuildId));
                    buildIDs.Clear();
                    Destroy(this.gameObject);
                    SceneSingleInstance.GetInstance().touchRoom = true;

                })
                );
            },null);
        }
    }
    public void CloseRecover()
    {
        Destroy(this.gameObject);
        SceneSingleInstance.GetInstance().touchRoom = true;
    }
}
