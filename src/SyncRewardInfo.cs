/*
 * Applies a list of reward entries to the local player. Building and dress items only raise
 * UIStatus change flags, while other entries coded Gold or Money are added to the player's totals.
 * When any currency changed, it finds the MainView on the UI Root object and asks it to redraw the
 * amounts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SyncRewardInfo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }

    /// <summary>
    /// 更新钻石金币数据
    /// </summary>
    public static void UpdateMoneyGold(List<RewardInfo> reward)
    {
        // This is set only by currency entries, so rewards made only of building or dress items
        // skip the UI lookup.
        bool needChange = false;

        foreach (RewardInfo r in reward)
        {
            //建筑物品
            if (r.ItemType == 1)
            {
                UIStatus.BuildChange = true;
            }
            else if (r.ItemType == 2)
            {
                UIStatus.DressChange = true;
            }
            else
            {
                if (r.ItemCode.Equals("Gold"))
                {
                    needChange = true;
                    UserData.Instance().OwnerInfo.Player.PlayerGold += r.ItemCount;
                }
                if (r.ItemCode.Equals("Money"))
                {
                    needChange = true;
                    UserData.Instance().OwnerInfo.Player.PlayerMoney += r.ItemCount;
                }
            }
        }

        if (needChange)
        {
            GameObject gui = GameObject.Find("UI Root");
            //更新UI
            if (gui != null)
            {
                MainView mainView = gui.GetComponent<MainView>();

                if (mainView != null)
                {
                    mainView.ChangeMoneyGold();
                }
            }
        }


    }
}
