/*
 * Runs the bait-choosing panel for a fishing spot. Init fills the bait grid from rule data, locks
 * baits above the player's fish skill, and preselects the saved bait or the first one. ChooseBait
 * then loads that bait's fish list and draws the fish grid for size 1, and the size tabs redraw
 * it. ChangeSite hides this panel and opens ChooseSiteView on the same FishInfo. StartFishing
 * sends the chosen site and bait, and on success SiteDownBack records the position and closes the
 * panel. Init must run before any button is clicked, because every handler reads ownerInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChooseBaitView : MonoBehaviour
{
    

    /// <summary>
    /// Shared with ChooseSiteView and changed by both: this view writes BaitCode, SiteCode and
    /// SiteNum into it.
    /// </summary>
    private FishInfo ownerInfo;
    /// <summary>
    /// Position passed to Init. It is sent with the fishing request and copied into
    /// ownerInfo.SiteNum when the request succeeds.
    /// </summary>
    private int siteNum;
    /// <summary>
    /// Currently highlighted bait cell. ChooseBait uses it to ignore a repeat click and to
    /// un-highlight the previous cell.
    /// </summary>
    private GameObject lastChoose;
    private List<RuleFishPro> fishPros;
    /// <summary>
    /// True when Init's position equals the one already in ownerInfo.SiteNum. CloseView passes its
    /// negation to ChangeOperBtn.
    /// </summary>
    private bool samePos;
    private List<Transform> sizeLabs;

    /// <summary>
    /// Label colour of the selected size tab (RGB 108, 72, 50 out of 255). Unselected tabs get
    /// normalColor, which is white.
    /// </summary>
    private Color chooseColor = new Color(108f / 255, 72f / 255, 50f / 255);
    private Color normalColor = new Color(1f, 1f, 1f, 1f);

    void Start()
    {
        Transform Back = transform.FindChild("Back");
        UIEventListener.Get(Back.gameObject).onClick = CloseView;

        Transform changeSiteButton = transform.FindChild("Down/change_Button");
        UIEventListener.Get(changeSiteButton.gameObject).onClick = ChangeSite;

        Transform FishingButton = transform.FindChild("Down/Fishing_Button");
        UIEventListener.Get(FishingButton.gameObject).onClick = StartFishing;
    }

    void Update()
    {

    }
    /// <summary>
    /// Also called with no argument from SiteDownBack. A nonzero SiteNum means a position is
    /// already held, so the world view is restored. Otherwise the codes are cleared so the next
    /// Init falls back to the first bait and the first site.
    /// </summary>
    private void CloseView(GameObject obj = null)
    {
        GameObject old = GameObject.Find("FishPanel");
        if (old != null)
        {
            Destroy(old);
        }
        GameObject go = GameObject.Find("FishingWorld");
        
        FishingView view = go.GetComponent<FishingView>();
        if (ownerInfo.SiteNum != 0)
        {
            view.ChooseSiteBack();
            view.ChangeOperBtn(!samePos);
        }
        else
        {
            ownerInfo.SiteCode = string.Empty;
            ownerInfo.BaitCode = string.Empty;
            view.ResetChooseSite();
        }
    }

    /// <summary>
    /// This panel is only deactivated, not destroyed, so its state survives. ChooseSiteView gets
    /// this transform so it can reactivate the panel and refresh the site image when it closes.
    /// </summary>
    private void ChangeSite(GameObject obj = null)
    {
        GameObject fishLevelPrefab = Resources.Load("Prefab/UI/Fishing/FishingLevel") as GameObject;
        GameObject UIRoot = GameObject.Find("UI Root");
        GameObject fishBase = NGUITools.AddChild(UIRoot, fishLevelPrefab);
        fishBase.name = "FishingLevel";
        ChooseSiteView view = fishBase.GetComponent<ChooseSiteView>();
        view.ShowSite(ownerInfo, transform);
        gameObject.SetActive(false);
    }

    private void StartFishing(GameObject obj = null)
    {
        // The site and bait come from ownerInfo, which Init and ChooseBait have already filled.
        // SiteDownBack runs as the callback.
        FishingService.CtosAction(2, string.Empty, ownerInfo.SiteCode, ownerInfo.BaitCode, siteNum, 0, SiteDownBack);
    }

    public void Init(FishInfo info, int num)
    {
        ownerInfo = info;
        siteNum = num;
        // Example: Init(info, 3) with info.SiteNum already 3 gives true, so CloseView later passes
        // false to ChangeOperBtn.
        samePos = siteNum == ownerInfo.SiteNum;
        List<RuleBaitBase> baits = RuleData.GetInstance().GetBaits();
        
        for (int i = 0; i< baits.Count ; i++)
        {
            // Bait i maps to the child named i + 1, so bait 0 is "Top/Grid/1". The grid needs a
            // child for every bait.
            Transform go = transform.FindChild("Top/Grid/" + (i + 1));
            
            UITexture bg = go.FindChild("img").GetComponent<UITexture>();

            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetBaitIcon(baits[i].BaitCode), bg, true);

            // A locked cell shows the required level and gets no Param and no click handler.
            if (baits[i].FishSkillLevel > ownerInfo.FishSkill)
            {
                go.FindChild("Locked").gameObject.SetActive(true);
                go.FindChild("Locked/Label").GetComponent<UILabel>().text = baits[i].FishSkillLevel + "级开放";
            }
            else
            {
                // The Param is added only on the first Init, so repeated calls do not stack
                // components.
                if (go.GetComponent<Param>() == null)
                {
                    Param param = go.gameObject.AddComponent<Param>();
                    param.data = baits[i].BaitCode;
                }
                UIEventListener.Get(go.gameObject).onClick = ChooseBait;
            }
            // Preselects the first bait when no bait is saved, otherwise the bait whose code
            // matches the saved one.
            if(string.IsNullOrEmpty(ownerInfo.BaitCode) && i == 0)
            {
                ChooseBait(go.gameObject);
            }
            else if (ownerInfo.BaitCode == baits[i].BaitCode)
            {
                ChooseBait(go.gameObject);
            }
        }

        // Tabs named 1 to 3 each carry their size number in a Param, which ChooseSize reads.
        sizeLabs = new List<Transform>();
        for (int i = 1; i < 4; i++ )
        {
            Transform t = transform.FindChild("Down/right/" + i);
            sizeLabs.Add(t);
            Param param = t.gameObject.AddComponent<Param>();
            param.data = i;
            UIEventListener.Get(t.gameObject).onClick = ChooseSize;
        }

        // With no saved site, the first rule site becomes the default before its image is shown.
        if (string.IsNullOrEmpty(ownerInfo.SiteCode))
        {
            ownerInfo.SiteCode = RuleData.GetInstance().GetFishSites()[0].SiteCode;
        }
        ChangeSiteImg();
    }

    /// <summary>
    /// Public so ChooseSiteView can refresh the image after a new site is submitted. The sprite
    /// name is the site code itself.
    /// </summary>
    public void ChangeSiteImg()
    {
        UISprite img = transform.FindChild("Down/left/img").GetComponent<UISprite>();
        img.spriteName = ownerInfo.SiteCode;
        
        img.MakePixelPerfect();
    }   

    /// <summary>
    /// The previous cell goes back to the yellow frame with its marker hidden, and the new one
    /// turns green. If the bait has no fish entries, the method returns before ShowFish and before
    /// storing BaitCode, so the highlight moves but ownerInfo keeps its old bait.
    /// </summary>
    private void ChooseBait(GameObject obj)
    {
        if (obj == lastChoose)
        {
            return;
        }
        if (lastChoose != null)
        {
            Transform t = lastChoose.transform.FindChild("Green");
            t.GetComponent<UISprite>().spriteName = "Fishing_O2Yellow";
            t.FindChild("Sprite").gameObject.SetActive(false);
        }
        lastChoose = obj;
        Param param = obj.GetComponent<Param>();
        
        obj.transform.FindChild("Green").GetComponent<UISprite>().spriteName = "Fishing_O2Green";
        obj.transform.FindChild("Green/Sprite").gameObject.SetActive(true);

        fishPros = RuleData.GetInstance().GetFishPro(param.data as string);
        if (fishPros == null || fishPros.Count == 0)
        {
            return;
        }

        // Redraws at size 1 without changing which size tab is highlighted.
        ShowFish(1);
        ownerInfo.BaitCode = (param.data as string);
    }

    /// <summary>
    /// Resets all three tabs, highlights the pressed one, then redraws the fish for the size stored
    /// in its Param.
    /// </summary>
    private void ChooseSize(GameObject obj)
    {
        foreach (var item in sizeLabs)
        {
            item.GetComponent<UISprite>().spriteName = "Fishing_Tab_2";
            item.GetComponentInChildren<UILabel>().color = normalColor;
        }
        Param param = obj.GetComponent<Param>();
        int size = System.Convert.ToInt32(param.data);
        obj.GetComponent<UISprite>().spriteName = "Fishing_Tab_1_1";
        obj.GetComponentInChildren<UILabel>().color = chooseColor;
        ShowFish(size);
    }

    private void ShowFish(int size)
    {
        // One RuleFishBase is looked up for each fish entry of the current bait at the requested
        // size.
        List<RuleFishBase> fishBases = new List<RuleFishBase>();
        foreach (var item in fishPros)
        {
            RuleFishBase fish = RuleData.GetInstance().GetFishBase(item.FishType, size);
            fishBases.Add(fish);
        }

        Transform grid = transform.FindChild("Down/right/Scroll View/Grid");

        // Destroy takes effect at the end of the frame, so childCount stays stable while this loop
        // walks the children.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }

        // Rows of five, with at least three rows. Example: 7 fish gives ceil(1.4) = 2 rows, raised
        // to 3; 16 fish gives 4 rows. Rows sit 185 units apart going down.
        float line = Mathf.Ceil(fishBases.Count / 5.0f);
        if (line < 3)
        {
            line = 3;
        }
        GameObject fishLine = Resources.Load("Prefab/UI/Fishing/BaitLine") as GameObject;
        for (int i = 0; i < line ; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, fishLine);
            go.transform.localPosition = new Vector3(0, -i * 185);
            for (int j = 0; j < 5; j++ )
            {
                // Cell (row i, column j) shows fish i * 5 + j in the slot named j + 1. Slots past
                // the end of the list stay as the prefab left them.
                int index = i * 5 + j;
                if (index < fishBases.Count)
                {
                    RuleFishBase fishBase = fishBases[index];
                    Transform fishPos = go.transform.FindChild((j + 1).ToString());
                    if (fishPos != null)
                    {
                        bool hasFish = false;
                        // Only fish the player already owns show an icon, a marker and a star
                        // count. The others get the Fishing_Back_2 sprite.
                        if (ownerInfo.PlayerFishs != null && ownerInfo.PlayerFishs.FirstOrDefault(c => c.FishCode == fishBase.FishCode) != null)
                        {
                            hasFish = true;
                        }
                        if (hasFish)
                        {
                            UITexture tex = fishPos.GetComponentInChildren<UITexture>();
                            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetFishIcon(fishBase.FishType, false), tex, true);
                            fishPos.FindChild("Sprite").gameObject.SetActive(true);
                            UILabel lab = fishPos.FindChild("Label").GetComponent<UILabel>();
                            lab.gameObject.SetActive(true);
                            lab.text = fishBase.FishStar + "";
                        }
                        else
                        {
                            fishPos.GetComponent<UISprite>().spriteName = "Fishing_Back_2";
                        }
                    }
                }
            }
        }

        Transform scrollView = transform.FindChild("Down/right/Scroll View");
        // Puts the scroll view back to its start to match the rebuilt content.
        scrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    //使用钓饵钓鱼successBack
    private void SiteDownBack(object obj)
    {        
        // Storing the position first makes SiteNum nonzero, assuming siteNum is nonzero, so
        // CloseView takes the ChooseSiteBack path.
        ownerInfo.SiteNum = siteNum;
        CloseView();
    }
}
