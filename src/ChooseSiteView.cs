/*
 * Runs the site-picking panel that ChooseBaitView opens. ShowSite builds one cell per rule site,
 * locks cells whose unlock condition is unmet, and preselects a site. ChooseSite moves the frame
 * and updates the large preview card. Submit writes the chosen code into the shared FishInfo.
 * CloseView then reactivates and refreshes the bait panel and destroys this panel. Closing without
 * submitting leaves SiteCode unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChooseSiteView : MonoBehaviour
{


    private FishInfo ownerInfo;
    private GameObject lastChooseSite;
    private List<GameObject> siteGameobjects;
    /// <summary>
    /// The bait panel's transform, which is reactivated on close.
    /// </summary>
    private Transform chooseBiatView;

    void Start()
    {
        Transform Close = transform.FindChild("close");
        UIEventListener.Get(Close.gameObject).onClick = CloseView;

        Transform submitButton = transform.FindChild("Submit");
        UIEventListener.Get(submitButton.gameObject).onClick = Submit;
    }

    /// <summary>
    /// The bait panel is restored first, then this panel is found by the name ChooseBaitView gave
    /// it, "FishingLevel", and destroyed.
    /// </summary>
    private void CloseView(GameObject obj = null)
    {
        if (chooseBiatView != null)
        {
            chooseBiatView.gameObject.SetActive(true);
            chooseBiatView.GetComponent<ChooseBaitView>().ChangeSiteImg();
        }
        GameObject old = GameObject.Find("FishingLevel");
        if (old != null)
        {
            Destroy(old);
        }
    }

    public void ShowSite(FishInfo info, Transform baitView)
    {
        ownerInfo = info;
        chooseBiatView = baitView;
        // With no FishInfo nothing is built, lastChooseSite stays null, and Submit does nothing.
        if (ownerInfo == null)
        {
            return;
        }
        List<RuleFishSite> sites = RuleData.GetInstance().GetFishSites();
        Transform grid = transform.FindChild("Container/Scroll View/Grid/Container");
        GameObject prefab = Resources.Load("Prefab/UI/Fishing/SiteCell_1") as GameObject;
        siteGameobjects = new List<GameObject>();
        for (int i = 0; i < sites.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
            // Four columns 300 apart at x = -450, -150, 150 and 450. The first four sites go at y
            // 150 and all later ones at y -120. Example: i = 5 gives (-150, -120).
            go.transform.localPosition = new Vector3(- 450 + 300*(i%4), i > 3 ? - 120 : 150);
            RuleFishSite site = sites[i];

            bool canUse = true;

            go.transform.FindChild("img").GetComponent<UISprite>().spriteName = sites[i].SiteCode;
            go.transform.FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
            // ActiveType 1 compares fish skill with ActiveValue. Type 2 requires the site code in
            // the owner's unlocked SiteCodes. Type 3 compares the player's SuccessPoint with
            // ActiveValue. Any other type is unlocked.
            if (site.ActiveType == 1)
            {
                if (ownerInfo.FishSkill < site.ActiveValue)
                {
                    canUse = false;
                    go.transform.FindChild("Lock").gameObject.SetActive(true);
                    go.transform.FindChild("LevelLab").GetComponent<UILabel>().text = site.ActiveValue + "";
                }
            }
            else if (site.ActiveType == 2)
            {
                if (!ownerInfo.SiteCodes.Contains(site.SiteCode))
                {
                    canUse = false;
                    go.transform.FindChild("Lock").gameObject.SetActive(true);
                    go.transform.FindChild("LevelLab").GetComponent<UILabel>().text = "点击解锁";
                }
            }
            else if(site.ActiveType == 3)
            {
                if (UserData.Instance().OwnerInfo.Player.SuccessPoint < site.ActiveValue)
                {
                    canUse = false;
                    go.transform.FindChild("Lock").gameObject.SetActive(true);
                    go.transform.FindChild("LevelLab").GetComponent<UILabel>().text = "成就点数达到" + site.ActiveValue + "点";
                }
            }

            // Only unlocked cells get a Param and a click handler, so ChooseSite and Submit always
            // find a site code on the chosen cell.
            if (canUse)
            {
                Param param = go.AddComponent<Param>();
                param.data = site.SiteCode;
                UIEventListener.Get(go.gameObject).onClick = ChooseSite;
            }
            siteGameobjects.Add(go);
            // The first site is preselected when none is saved, else the saved one; a locked site
            // has no Param and is not preselected.
            if (canUse && string.IsNullOrEmpty(ownerInfo.SiteCode) && i == 0)
            {
                ChooseSite(go);
            }
            else if (canUse && ownerInfo.SiteCode == sites[i].SiteCode)
            {
                ChooseSite(go);
            }
        }
    }

    private void Submit(GameObject obj)
    {
        // lastChooseSite is null until ChooseSite has run: with no site chosen Submit does nothing.
        if (lastChooseSite == null)
        {
            return;
        }
        Param param = lastChooseSite.GetComponent<Param>();
        ownerInfo.SiteCode = param.data as string;
        CloseView();
    }

    /// <summary>
    /// Hides the previous cell's frame and shows the new one. The preview card's sprite is named
    /// after the site code.
    /// </summary>
    private void ChooseSite(GameObject obj)
    {
        if (lastChooseSite != null)
        {
            lastChooseSite.transform.FindChild("Frame").gameObject.SetActive(false);
        }
        obj.transform.FindChild("Frame").gameObject.SetActive(true);
        lastChooseSite = obj;
        Param param = obj.GetComponent<Param>();
        transform.FindChild("Container/LeftCard/img").GetComponent<UISprite>().spriteName = param.data as string;
        transform.FindChild("Container/LeftCard/img").GetComponent<UISprite>().MakePixelPerfect();
    }
}
