/*
 * Shows the reward popup for a gashapon machine and handles replaying it. The GashaponManager is
 * injected through SetGashaponManager. MachinesResponse starts a coroutine that waits until the
 * manager and its rewardInfo exist, then builds the manager's singleDialog: reward image, stars,
 * price icon and amount, a guaranteed-three-star hint for diamond draws, and the item name. Cancel
 * calls back into the manager and destroys the dialog and this machine's parent. More rechecks the
 * price against the player's balance and, if it is affordable, plays the animation and sends
 * another draw whose reply goes to the manager's EggResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GashaponMachines : MonoBehaviour
{
    private GashaponManager gashaponManager;
    private Animation _animation;

    void Start()
    {
        // Cached for MoreClick, which plays it when a new draw starts.
        _animation = GetComponent<Animation>();
    }

    public void SetGashaponManager(GashaponManager obj)
    {
        gashaponManager = obj;
    }

    public void MachinesResponse()
    {
        StartCoroutine(GetRewardSuccess());
    }

    IEnumerator GetRewardSuccess()
    {
        // Polls once per frame; if rewardInfo is never set, the coroutine waits until the object
        // is destroyed.
        while (gashaponManager == null || gashaponManager.rewardInfo == null)
            yield return 0;

        // The dialog is added next to the machine under the same parent. Its child 2 holds the
        // image and stars (0), Cancel (1), More (2), the hint (3) and the name (4).
        GameObject alert = NGUITools.AddChild(transform.parent.gameObject, gashaponManager.singleDialog);

        AsyncImageDownload.Instance.SetDownloadImage(
            ImageRes.GetEgg(gashaponManager.rewardInfo.ItemCode, gashaponManager.rewardInfo.ItemType),
            alert.transform.GetChild(2).GetChild(0).GetComponentInChildren<UITexture>(), false);
        SetStar(alert.transform.GetChild(2).GetChild(0).Find("Grid").GetComponent<UIGrid>(),
            RuleData.GetInstance().GetEggRewardGood(gashaponManager.rewardInfo.ItemCode));
        //子Button
        UIEventListener.Get(alert.transform.GetChild(2).GetChild(1).gameObject).onClick = CancelClick;
        UIEventListener.Get(alert.transform.GetChild(2).GetChild(2).gameObject).onClick = MoreClick;

        var more = alert.transform.GetChild(2).GetChild(2).GetChild(1);

        // NeedType is matched as either a numeric code or a name. An unrecognised type leaves the
        // prefab's icon unchanged.
        if (gashaponManager.ruleEgg.NeedType == "1" || gashaponManager.ruleEgg.NeedType == "Gold")
        {
            more.GetComponent<UISprite>().spriteName = "ClothesShop_CoinIconSmall";
        }
        else if (gashaponManager.ruleEgg.NeedType == "2" || gashaponManager.ruleEgg.NeedType == "Money")
        {
            more.GetComponent<UISprite>().spriteName = "ClothesShop_DiamondIconSmall";
        }
        else if (gashaponManager.ruleEgg.NeedType == "3" || gashaponManager.ruleEgg.NeedType == "Beike")
        {
            more.GetComponent<UISprite>().spriteName = "Shop_Beike_ICON";
        }
        int num = gashaponManager.ruleEgg.NeedCount;
        // The special price applies only when IsSpecial is 1 and the current time is strictly
        // between SpecialStart and SpecialEnd. DateTime.Parse throws on an unparsable date.
        // MoreClick repeats this rule, so keep the two in sync.
        if (gashaponManager.ruleEgg.IsSpecial == 1
            && System.DateTime.Parse(gashaponManager.ruleEgg.SpecialStart) < System.DateTime.Now
            && System.DateTime.Parse(gashaponManager.ruleEgg.SpecialEnd) > System.DateTime.Now)
        {
            num = gashaponManager.ruleEgg.SpecialCount;
        }
        more.GetChild(0).GetComponent<UILabel>().text = num.ToString();
        if (gashaponManager.ruleEgg.NeedType == "2" || gashaponManager.ruleEgg.NeedType == "Money")
        {
            // rewardNum counts diamond draws toward the guarantee. For example, 7 puts 10 - 7 = 3
            // into the text, while 9 shows the fixed this-draw message instead.
            if (gashaponManager.rewardNum == 9)
                alert.transform.GetChild(2).GetChild(3).GetComponent<UILabel>().text = "本次必获得3星道具";
            else
                alert.transform.GetChild(2).GetChild(3).GetComponent<UILabel>().text = "再抽" + (10 - gashaponManager.rewardNum) + "必获得3星道具";
            alert.transform.GetChild(2).GetChild(3).gameObject.SetActive(true);
        }

        string itemName = string.Empty;
        // Names come from building rules for ItemType 1 and dress rules for ItemType 2, otherwise
        // only from the code "Gold". Anything else, or a missing rule, leaves the name empty.
        if (gashaponManager.rewardInfo.ItemType == 1)
        {
            var rule = RuleData.GetInstance().GetBuild(gashaponManager.rewardInfo.ItemCode);
            itemName = rule == null ? string.Empty : rule.BuildName;
        }
        else if (gashaponManager.rewardInfo.ItemType == 2)
        {
            var rule = RuleData.GetInstance().GetDressBase(gashaponManager.rewardInfo.ItemCode);
            itemName = rule == null ? string.Empty : rule.DressName;
        }
        else if (gashaponManager.rewardInfo.ItemCode == "Gold")
        {
            itemName = "金币";
        }
        alert.transform.GetChild(2).GetChild(4).GetComponent<UILabel>().text = itemName;

    }

    /// <summary>
    /// Star 0 shows child "1" only. Star 1 shows "2" and "3", narrows cells to 35 and re-enables
    /// the grid so it repositions them. Star 2 shows all three. Other values activate nothing.
    /// </summary>
    public void SetStar(UIGrid grid, int starNum)
    {
        if (starNum == 0)
        {
            grid.transform.Find("1").gameObject.SetActive(true);
        }
        else if (starNum == 1)
        {
            grid.transform.Find("2").gameObject.SetActive(true);
            grid.transform.Find("3").gameObject.SetActive(true);
            grid.cellWidth = 35;
            grid.enabled = true;
        }
        else if (starNum == 2)
        {
            grid.transform.Find("1").gameObject.SetActive(true);
            grid.transform.Find("2").gameObject.SetActive(true);
            grid.transform.Find("3").gameObject.SetActive(true);
        }
    }

    private void CancelClick(GameObject obj)
    {
        // The manager is switched back on and its item list reinitialised before the popup and
        // machine are removed.
        gashaponManager.OnAndOFFGashapon(true);

        gashaponManager.InitGashaponItems(1, false);
        // obj is the Cancel button, so parent.parent is the dialog root.
        Destroy(obj.transform.parent.parent.gameObject);
        // Destroying the machine's parent also removes this component.
        Destroy(transform.parent.gameObject);
    }

    private void MoreClick(GameObject obj)
    {
        // Affordability is checked against the price shown on the button, special when on offer.
        int num = gashaponManager.ruleEgg.NeedCount;
        if (gashaponManager.ruleEgg.IsSpecial == 1
            && System.DateTime.Parse(gashaponManager.ruleEgg.SpecialStart) < System.DateTime.Now
            && System.DateTime.Parse(gashaponManager.ruleEgg.SpecialEnd) > System.DateTime.Now)
        {
            num = gashaponManager.ruleEgg.SpecialCount;
        }
        // An unrecognised NeedType makes More do nothing at all.
        if (gashaponManager.ruleEgg.NeedType == "1" || gashaponManager.ruleEgg.NeedType == "Gold")
        {
            if (num > UserData.Instance().OwnerInfo.Player.PlayerGold)
            {
                AlertHelper.ShowAlert("您的金币不足，是否购买金币", gashaponManager.BuyGold, null);
            }
            else
            {
                // The dialog is removed before the request. The next popup comes from the
                // manager's EggResponse handling the reply.
                Destroy(obj.transform.parent.parent.gameObject);
                _animation.Play();
                EggService.CtosAction((int)EggType.Play, gashaponManager.ruleEgg.ECode, gashaponManager.EggResponse);
            }
        }
        else if (gashaponManager.ruleEgg.NeedType == "2" || gashaponManager.ruleEgg.NeedType == "Money")
        {
            if (num > UserData.Instance().OwnerInfo.Player.PlayerMoney)
            {
                AlertHelper.ShowAlert("您的钻石不足，是否购买钻石", gashaponManager.BuyMoney, null);
            }
            else
            {
                Destroy(obj.transform.parent.parent.gameObject);
                _animation.Play();
                EggService.CtosAction((int)EggType.Play, gashaponManager.ruleEgg.ECode, gashaponManager.EggResponse);
            }
        }
        else if (gashaponManager.ruleEgg.NeedType == "3" || gashaponManager.ruleEgg.NeedType == "Beike")
        {
            if (num > UserData.Instance().OwnerInfo.Player.Beike)
            {
                // Unlike gold and diamonds, a shell shortage offers no purchase callback.
                AlertHelper.ShowAlert("您的贝壳币不足。", null, null);
            }
            else
            {
                Destroy(obj.transform.parent.parent.gameObject);
                _animation.Play();
                EggService.CtosAction((int)EggType.Play, gashaponManager.ruleEgg.ECode, gashaponManager.EggResponse);
            }
        }
    }

}
