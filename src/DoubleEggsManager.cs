/*
 * Runs three holiday events through DoubleEggsService.CtosAction. Its first argument picks the
 * request, the second carries a day or amount, and the lambda handles the reply. A gift egg button
 * is shown once the reply to request 1 is true and hidden after its claim. The sign-in panel and
 * the top-up reward panel are built from prefabs and reply data, and clickable cells pass their
 * key back through the GameObject name. The sign-in reply is kept in info so the make-up price can
 * change between clicks.
 */
using UnityEngine;
using System;
using System.Linq;
using Object = UnityEngine.Object;

public class DoubleEggsManager : MonoBehaviour
{
    private SdSignInfo info;
    /// <summary>
    /// Starts true, so the egg panel opens before Start's reply arrives; a false reply makes
    /// OpenJinDanPanel show a notice instead.
    /// </summary>
    private bool hasEgg = true;

    void Start()
    {
        DoubleEggsService.CtosAction(1, 0,
            (obj) =>
            {
                hasEgg = (bool)obj;
                // Only a true reply reveals the button; a false one leaves the sprite and collider
                // as the prefab set them.
                if(hasEgg)
                {
                    GetComponent<UISprite>().enabled = true;
                    GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        );
    }

    //打开鸡蛋详情面板
    public void OpenJinDanPanel()
    {
        if(!hasEgg)
        {
            AlertHelper.ShowFloatAlert("您已经领取了新春大礼包");
            return;
        }
        // A new egg panel is added on each open, and it is destroyed only in the claim reply.
        GameObject jindan = NGUITools.AddChild(transform.root.gameObject,
            Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/SpringEgg"));
        jindan.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                //调用领取鸡蛋接口
                DoubleEggsService.CtosAction(2, 0,
                    (obj) =>
                    {
                        Destroy(jindan);
                        // Disabling the sprite and collider hides the button and stops further
                        // clicks.
                        GetComponent<UISprite>().enabled = false;
                        GetComponent<BoxCollider2D>().enabled = false;
                    });
            }));
    }

    #region 春节签到
    //打开春节签到面板
    public void OpenChristmasPanel()
    {
        //获取春节签到信息
        DoubleEggsService.CtosAction(3, 0,
            (obj) =>
            {
                // Kept in the field so ChristmasSign can read AddCount for the make-up price.
                info = obj as SdSignInfo;

                GameObject christmas = NGUITools.AddChild(transform.root.gameObject,
                Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/SpringSign"));
                Transform grid = christmas.GetComponentInChildren<UIGrid>().transform;
                //1、是否已签到
                //2、是否可补签
                for (int i = 0; i < grid.childCount; i++)
                {
                    // Cells beyond the reply's day list keep their prefab state, and days without
                    // a cell are ignored.
                    if(i < info.SdSignDays.Count)
                    {
                        // Status 3 shows the Middle marker and takes clicks. Status 2 shows the
                        // signed icon on a yellow back with no click. Status 1 gets the yellow
                        // back and takes clicks. Any other status leaves the cell unchanged apart
                        // from its reward.
                        if(info.SdSignDays[i].Statu == 3)
                        {
                            grid.GetChild(i).Find("Middle").gameObject.SetActive(true);
                            UIEventListener.Get(grid.GetChild(i).gameObject).onClick = ChristmasSign;
                        }
                        else if(info.SdSignDays[i].Statu == 2)
                        {
                            grid.GetChild(i).Find("Middle").gameObject.SetActive(true);
                            UISprite icon = grid.GetChild(i).Find("Middle").GetComponent<UISprite>();
                            icon.spriteName = "DoubleEggs_SignIconFore";
                            icon.MakePixelPerfect();
                            grid.GetChild(i).GetComponent<UISprite>().spriteName = "SpringFestival_YellowBack";
                        }
                        else if(info.SdSignDays[i].Statu == 1)
                        {
                            grid.GetChild(i).GetComponent<UISprite>().spriteName = "SpringFestival_YellowBack";
                            UIEventListener.Get(grid.GetChild(i).gameObject).onClick = ChristmasSign;
                        }

                        UI2DSprite sprite = grid.GetChild(i).Find("Sprite").GetComponent<UI2DSprite>();
                        // Only item type 2 gets an icon from GetDressIconSprite; other types keep
                        // the prefab sprite before SetTexturePerfect is given 160 by 120.
                        if(info.SdSignDays[i].RewardInfo.ItemType == 2)
                        {
                            sprite.sprite2D = SceneSingleInstance.GetInstance()
                                .GetDressIconSprite(info.SdSignDays[i].RewardInfo.ItemCode);
                        }
                        SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 160, 120);

                        grid.GetChild(i).Find("Num").GetComponent<UILabel>().text = "×" + info.SdSignDays[i].RewardInfo.ItemCount.ToString();

                        // Renamed to the day number because ChristmasSign parses obj.name as the
                        // day to send.
                        grid.GetChild(i).name = info.SdSignDays[i].Day.ToString();
                    }
                }
            });
    }
    #endregion

    #region 新年领钻
    //打开新年领钻界面
    public void OpenNewYearPanel()
    {
        DoubleEggsService.CtosAction(5, 0,
            (obj) =>
            {
                // A local YdInfo, separate from the sign-in field info.
                YdInfo info = obj as YdInfo;

                GameObject newYear = NGUITools.AddChild(transform.root.gameObject,
                Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/SpringBuy"));
                GameObject child = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/YearSprite");
                Transform grid = newYear.GetComponentInChildren<UIGrid>().transform;
                newYear.transform.Find("Main/Girl/Circle/num").GetComponent<UILabel>().text = info.TotalMoney.ToString();

                for (int i = 0; i < grid.childCount; i++)
                {
                    if (i < info.YdPayInfos.Count)
                    {
                        // The tier child is named by its amount, and the clickable Sprite child
                        // sits below it, so NewYearSign parses its parent's name.
                        grid.GetChild(i).name = info.YdPayInfos[i].Money.ToString();
                        grid.GetChild(i).Find("num").GetComponent<UILabel>().text = "累计充值" + info.YdPayInfos[i].Money.ToString() + "钻";
                        // Status 0 and 2 only change the button image; only status 1 gets the
                        // NewYearSign click handler.
                        if(info.YdPayInfos[i].Statu == 0)
                        {
                            grid.GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "DoubleEggs_NoSignButton";
                        }
                        else
                        if (info.YdPayInfos[i].Statu == 1)
                        {
                            grid.GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "DoubleEggs_Receive";
                            UIEventListener.Get(grid.GetChild(i).Find("Sprite").gameObject).onClick = NewYearSign;
                        }
                        else
                        if (info.YdPayInfos[i].Statu == 2)
                        {
                            grid.GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "DoubleEggs_SignedButton";
                        }

                        for (int j = 0; j < info.YdPayInfos[i].RewardInfos.Count; j++)
                        {
                            GameObject item = NGUITools.AddChild(grid.GetChild(i).gameObject, child);

                            // Reward icons sit 120 apart starting at x = -180: j = 0, 1, 2, 3 land
                            // at -180, -60, 60, 180.
                            item.transform.localPosition = new Vector3(j * 120 - 180, 13, 0);

                            UI2DSprite sprite = item.GetComponent<UI2DSprite>();
                            if (info.YdPayInfos[i].RewardInfos[j].ItemType == 2)
                            {
                                sprite.sprite2D = SceneSingleInstance.GetInstance()
                                    .GetDressIconSprite(info.YdPayInfos[i].RewardInfos[j].ItemCode);
                            }
                            SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 100, 100);
                        }
                    }
                }
            });
    }

    private void NewYearSign(GameObject obj)
    {
        DoubleEggsService.CtosAction(6, 
            int.Parse(obj.transform.parent.name),
            (yearObj)=>
            {
                obj.GetComponent<UISprite>().spriteName = "DoubleEggs_SignedButton";
                // Removing the listener stops a second claim from this button.
                Destroy(obj.GetComponent<UIEventListener>());
                AlertHelper.ShowFloatAlert("领取成功");
            });
    }
    #endregion

    #region 圣诞签到
    /// <summary>
    /// 签到或花费钻石补签
    /// </summary>
    private void ChristmasSign(GameObject obj)
    {
        //是否有钻石补签
        if(obj.GetComponent<UISprite>().spriteName == "SpringFestival_YellowBack")
        {
            // A yellow back means a status 1 day and a plain sign-in; any other clicked cell is a
            // paid make-up.
            print("签到");
        DoubleEggsService.CtosAction(4, 
                    int.Parse(obj.name), (eggsObj)=>
                    {
                        GameObject animation = NGUITools.AddChild(
                            obj,
                            Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/Sign"));
                        animation.GetComponent<Animation>().Play();
                        animation.transform.localPosition = new Vector3(0, -17, 0);
                        // The listener is removed so a signed day cannot be sent again.
                        Destroy(obj.GetComponent<UIEventListener>());
                    });
        }
        else
        {
            // The price grows with each make-up: AddCount 0 asks 10, 1 asks 20, 2 asks 30.
            AlertHelper.ShowAlert("您确定要花费" + ((info.AddCount + 1) * 10).ToString() +"钻石补签吗？", () =>
                {
                    DoubleEggsService.CtosAction(4, 
                        int.Parse(obj.name), (eggsObj)=>
                        {
                            GameObject animation = NGUITools.AddChild(
                                obj,
                                Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "DoubleEggs/Sign"));
                            animation.GetComponent<Animation>().Play();
                            animation.transform.localPosition = new Vector3(0, -17, 0);
                            Destroy(obj.GetComponent<UIEventListener>());

                            obj.transform.Find("Middle").gameObject.SetActive(false);
                            // Raising AddCount here updates the price quoted for the next make-up
                            // without fetching info again.
                            info.AddCount ++;
                            obj.GetComponent<UISprite>().spriteName = "SpringFestival_YellowBack";
                        });
                }, null);
        }
    }
    #endregion
}
