/*
 * Runs a travel screen. At start it pins a label over each world-space map sprite, locks maps the
 * player does not qualify for, and lights the saved star count on each label. Pressing an unlocked
 * map asks TravelService for that map's details, and CreateMap builds a panel from the reply plus
 * rule-table data. The order grid and the shop, dress and gift dialogs all read and write the
 * shared mapDetailInfo and rebuild from each server reply. Coroutines run the order-refresh,
 * mission and dialog countdowns on the frame clock, writing time left back into the shared data so
 * a rebuild resumes from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TravelManager : MonoBehaviour
{
    /// <summary>
    /// Map sprites in the scene, paired by index with uiTips; uiTips needs at least as many entries
    /// as maps.
    /// </summary>
    public List<Transform> maps;
    public List<Transform> uiTips;

    public Sprite lockSprite;

    public GameObject mapGameObject;
    public GameObject orderItem;
    public GameObject orderGood;
    public GameObject orderRewardPanel;
    public GameObject waitTimePanel;
    public AnimationClip missionGiftAnima;
    /// <summary>
    /// Replaced in Start by every sprite under the farm-plants resource folder; order tiles pick an
    /// icon from it by matching the sprite name to an item code.
    /// </summary>
    public List<Sprite> farmSprite;

    public UIWidget widget;

    /// <summary>
    /// Item codes of the outfit cells currently toggled on in the dress panel, kept free of
    /// duplicates and sent as JSON by that panel's button.
    /// </summary>
    private List<string> sellCodes = new List<string>();

    /// <summary>
    /// Details of the map whose panel is open, shared by every handler and coroutine here; each one
    /// edits it in place or replaces it from a reply, then rebuilds.
    /// </summary>
    private MapDetailInfo mapDetailInfo;

    /// <summary>
    /// The open map panel. CreateMap destroys the previous instance before it makes a new one, so
    /// only one exists at a time.
    /// </summary>
    private GameObject _map;

    /// <summary>
    /// Whole seconds left on the running map mission, written each frame by MapMissonTime and read
    /// by the speed-up dialog to price it.
    /// </summary>
    private int missionTime;

    void Start()
    {
        // Loaded first, so order tiles built later can find their icons.
        farmSprite = Resources.LoadAll<Sprite>("MeiSheng_Material/Farm_Plants").ToList();

        // The Back button sits beside the widget under the same parent, not inside it.
        widget.transform.parent.Find("Back").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            SceneSingleInstance.GetInstance().ChangeScene("World");
        }));

        for (int i = 0; i < maps.Count; i++)//创界场景里的按钮
        {
            // Each label is placed by projecting the map's first child to screen space and
            // converting that to the widget's UI coordinates.
            uiTips[i].localPosition = SceneSingleInstance.GetInstance().GetUIScreenPostion(widget, Camera.main.WorldToScreenPoint(maps[i].GetChild(0).position));
            RuleMap ruleMap = RuleData.GetInstance().GetRuleMapSet(maps[i].name);
            uiTips[i].GetComponentInChildren<UILabel>().text = ruleMap.MName;
            Player player = UserData.Instance().OwnerInfo.Player;
            // A map stays open only when the player's magic is at least the rule's and the level
            // is strictly above it: rule level 5 and player level 5 still locks it.
            if (player.MagicValue < ruleMap.MagicValue || player.PlayerLevel <= ruleMap.PlayerLevel)//若等级不够，地图锁住
            {
                // Locked maps get a lock sprite centred on them, are tinted to half-grey (127 of
                // 255) and get no press handler.
                GameObject _lockSprite = new GameObject("LockSprite");
                _lockSprite.transform.parent = maps[i];
                _lockSprite.AddComponent<SpriteRenderer>().sprite = lockSprite;
                _lockSprite.transform.localPosition = Vector3.zero;
                maps[i].GetComponent<SpriteRenderer>().color = SceneSingleInstance.GetInstance().GetColor(127, 127, 127, 255);
            }
            else
            {
                UIEventListener.Get(maps[i].gameObject).onPress = MapClick;
            }


        }
        // playerMapInfo is set to null in OnDestroy, so a later load has to allow for a missing
        // list as well as an empty one.
        if (SceneSingleInstance.GetInstance().playerMapInfo != null && SceneSingleInstance.GetInstance().playerMapInfo.Count != 0)
        {
            for (int i = 0; i < SceneSingleInstance.GetInstance().playerMapInfo.Count; i++)
            {
                LightUIStar(SceneSingleInstance.GetInstance().playerMapInfo[i].MapCode, SceneSingleInstance.GetInstance().playerMapInfo[i].Level);
            }
        }
    }

    /// <summary>
    /// On press the map grows by 1.2 times. On release its scale is set to exactly one, not to its
    /// earlier size, and the map details are requested using the object's name as the map code.
    /// </summary>
    private void MapClick(GameObject obj, bool state)
    {
        if (state)
        {
            obj.transform.localScale = obj.transform.localScale * 1.2f;
        }
        else
        {
            obj.transform.localScale = Vector3.one;
            TravelService.CtosAction(2, obj.name, string.Empty, 0, 0, 0, string.Empty, (response) =>
            {
                mapDetailInfo = response as MapDetailInfo;
                CreateMap();
            });
        }
    }

    #region 装表相关
    /// <summary>
    /// Rebuilds the order grid under pRoot, one tile per order, with the order itself stored on the
    /// tile's Param. A null or empty list leaves the current tiles and any open reward panel
    /// untouched.
    /// </summary>
    private void OrderInit(Transform pRoot, List<MapOrderInfo> mapOrderInfos)
    {
        if (mapOrderInfos != null && mapOrderInfos.Count != 0)
        {
            // The order reward panel is found by the name OrderItemClick gives it and is closed,
            // because its buttons refer to tiles that are about to go.
            var reward = GameObject.Find("OrderReward");
            if (reward != null)
                NGUITools.Destroy(reward);
            // Destroy only takes effect at the end of the frame, so childCount stays the same
            // while this loop walks the children by index.
            for (int i = 0; i < pRoot.childCount; i++)
            {
                Destroy(pRoot.GetChild(i).gameObject);
            }
            foreach (var mapOrderInfo in mapOrderInfos)
            {
                GameObject orderObj = NGUITools.AddChild(pRoot.gameObject, orderItem);
                orderObj.AddComponent<Param>().data = mapOrderInfo;

                // Status 0 or 3 shows a waiting tile with a refresh countdown, and clicking it
                // offers to skip the wait. Status 1 or 2 shows the first required item, and
                // clicking it opens the reward panel.
                if (mapOrderInfo.Statu == 0 || mapOrderInfo.Statu == 3)
                {
                    orderObj.transform.Find("image/pic").gameObject.SetActive(true);
                    orderObj.transform.Find("coin").gameObject.SetActive(false);
                    orderObj.transform.Find("heart").gameObject.SetActive(false);
                    UIEventListener.Get(orderObj).onClick = OrderNextClick;
                    // The countdown writes the time left back into this order, so a later rebuild
                    // or the skip dialog starts from the current value.
                    StartCoroutine(TimeLock(orderObj.transform.Find("image/pic/Label/Label").GetComponent<UILabel>(), mapOrderInfo.RefreshRemain, mapOrderInfo));
                }
                else if (mapOrderInfo.Statu == 1 || mapOrderInfo.Statu == 2)
                {
                    if (mapOrderInfo.MapOrderItemInfos != null && mapOrderInfo.MapOrderItemInfos.Count != 0)
                    {
                        var sprite = orderObj.transform.Find("image").GetComponent<UI2DSprite>();
                        sprite.sprite2D = farmSprite.FirstOrDefault(c => c.name == mapOrderInfo.MapOrderItemInfos[0].ItemCode);
                        SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 100, 110);

                        // The coin label is the count times the rule's gold per unit, and the
                        // heart label is 0.36 of that, truncated: 4 items at 25 gold show 100 and
                        // 36.
                        int money = mapOrderInfo.MapOrderItemInfos[0].ItemCount * RuleData.GetInstance().GetFarmOutput(mapOrderInfo.MapOrderItemInfos[0].ItemCode).Gold;
                        orderObj.transform.Find("coin/Label").GetComponent<UILabel>().text = money.ToString();
                        orderObj.transform.Find("heart/Label").GetComponent<UILabel>().text = ((int)(money * 0.36f)).ToString();

                        UIEventListener.Get(orderObj).onClick = OrderItemClick;
                    }


                }
            }

            // Turning the grid on makes it lay out the tiles that were just added.
            pRoot.GetComponent<UIGrid>().enabled = true;
        }

    }

    /// <summary>
    /// Opens the skip-wait dialog for a waiting order. It shows the remaining refresh time, and its
    /// button asks the server for a new order list and redraws the grid.
    /// </summary>
    private void OrderNextClick(GameObject obj)
    {
        GameObject itemObj = NGUITools.AddChild(widget.root.gameObject, waitTimePanel);

        var mapOrderInfo = obj.GetComponent<Param>().data as MapOrderInfo;
        StartCoroutine(TimeLockDialog(itemObj.transform.Find("WaitTime/Sprite/2").GetComponent<UILabel>(), mapOrderInfo.RefreshRemain));
        // The price is ceil(max((minutes)^0.9 / 5, 1) * 5), with minutes = RefreshRemain / 60. At
        // 3000 s that is 50^0.9 ≈ 33.8, then 6.76, then 33.8, shown as 34. Anything that gives a
        // result below 1 is raised to 1, so the price never goes under 5.
        itemObj.transform.Find("WaitTime/Button/Sprite/Label").GetComponent<UILabel>().text = Mathf.CeilToInt(Mathf.Clamp(Mathf.Pow(mapOrderInfo.RefreshRemain / 60, 0.9f) / 5, 1, float.MaxValue) * 5).ToString();
        itemObj.transform.Find("WaitTime/Button").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            TravelService.CtosAction(8, mapDetailInfo.MapCode, string.Empty, mapOrderInfo.Id, 0, 0, string.Empty, (response) =>
            {
                mapDetailInfo.MapOrderInfos = response as List<MapOrderInfo>;
                // The reply replaces the whole order list, and the grid is rebuilt from it before
                // the dialog is destroyed.
                OrderInit(_map.transform.Find("left/Scroll View/Grid"), mapDetailInfo.MapOrderInfos);
                Destroy(itemObj);
            });
        }));
    }

    /// <summary>
    /// Shows the reward panel for a ready order. It marks the tile as selected, lists each required
    /// item as held/needed, sums the rewards, and wires Delete, Submit and close to this order.
    /// </summary>
    private void OrderItemClick(GameObject obj)
    {
        obj.GetComponent<UISprite>().spriteName = "Business_DelegateSelected";

        var reward = NGUITools.AddChild(GameObject.Find("UI Root"), orderRewardPanel);
        // OrderInit looks for this exact name so it can close the panel when the grid is rebuilt.
        reward.name = "OrderReward";
        var mapOrderInfo = obj.GetComponent<Param>().data as MapOrderInfo;
        if (mapOrderInfo.MapOrderItemInfos != null && mapOrderInfo.MapOrderItemInfos.Count != 0)
        {
            var requirGrid = reward.transform.Find("main/Require/Scroll View/Grid");
            int sumMoney = 0;
            int sumHeart = 0;
            for (int i = 0; i < mapOrderInfo.MapOrderItemInfos.Count; i++)
            {
                var gObj = NGUITools.AddChild(requirGrid.gameObject, orderGood);
                var sprite = gObj.GetComponent<UI2DSprite>();
                sprite.sprite2D = farmSprite.FirstOrDefault(c => c.name == mapOrderInfo.MapOrderItemInfos[i].ItemCode);
                // Each required item reads as held/needed, for example 2/5.
                gObj.transform.GetChild(0).GetComponent<UILabel>().text = mapOrderInfo.MapOrderItemInfos[i].HaveItemCount.ToString() + "/" + mapOrderInfo.MapOrderItemInfos[i].ItemCount;
                SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 140, 140);

                int goldTotal = mapOrderInfo.MapOrderItemInfos[i].ItemCount * RuleData.GetInstance().GetFarmOutput(mapOrderInfo.MapOrderItemInfos[i].ItemCode).Gold;
                sumMoney += goldTotal;
                // Hearts are truncated item by item before they are added up, so the total can be
                // below 0.36 of the summed coins.
                sumHeart += (int)(goldTotal * 0.36f);

            }
            // With three or fewer items the list is shifted right by 300, 200 or 100 for 1, 2 or 3
            // items. The clip offset moves the other way by the same amount, so the visible window
            // stays put while the items shift.
            if (mapOrderInfo.MapOrderItemInfos.Count <= 3)
            {
                var count = mapOrderInfo.MapOrderItemInfos.Count;
                if (count == 1)
                {
                    count = 3;
                }
                else if (count == 3)
                {
                    count = 1;
                }

                requirGrid.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(-count * 100, 0);
                requirGrid.parent.localPosition = new Vector2(count * 100, 0);
            }

            reward.transform.Find("main/Reward/Coin").GetChild(0).GetComponent<UILabel>().text = sumMoney.ToString();
            reward.transform.Find("main/Reward/RoleEXP").GetChild(0).GetComponent<UILabel>().text = sumHeart.ToString();
            // The map experience label shows how many different items the order needs.
            reward.transform.Find("main/Reward/mapEXP").GetChild(0).GetComponent<UILabel>().text = mapOrderInfo.MapOrderItemInfos.Count.ToString();
        }

        reward.transform.Find("main/Delete").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            // The same MapOrderInfo object sits in mapDetailInfo.MapOrderInfos, so setting its
            // status to 3 and its wait to 900 seconds before the rebuild turns the tile into a
            // waiting tile.
            TravelService.CtosAction(7, string.Empty, string.Empty, mapOrderInfo.Id, 0, 0, string.Empty, (response) =>
            {
                mapOrderInfo.Statu = 3;
                mapOrderInfo.RefreshRemain = 900;
                OrderInit(obj.GetComponentInParent<UIGrid>().transform, mapDetailInfo.MapOrderInfos);
            });
        }));

        reward.transform.Find("main/Submit").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            // Status 1 opens a second panel priced for the items still missing. Any other status
            // asks the server for the reward and redraws the whole map with the new level and
            // order list.
            if (mapOrderInfo.Statu == 1)
            {
                var orderRequire = NGUITools.AddChild(widget.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/OrderRequire"));
                var requireGrid = orderRequire.transform.Find("main/Require/Scroll View/Grid");
                int sumMoney = 0;
                for (int i = 0; i < mapOrderInfo.MapOrderItemInfos.Count; i++)
                {
                    var gObj = NGUITools.AddChild(requireGrid.gameObject, orderGood);
                    var sprite = gObj.GetComponent<UI2DSprite>();
                    sprite.sprite2D = farmSprite.FirstOrDefault(c => c.name == mapOrderInfo.MapOrderItemInfos[i].ItemCode);
                    // Only the shortfall is shown and priced: with 5 needed and 2 held, the cell
                    // shows ×3 and the sum adds 3 times the rule's Money value.
                    int itemCount = mapOrderInfo.MapOrderItemInfos[i].ItemCount - mapOrderInfo.MapOrderItemInfos[i].HaveItemCount;
                    gObj.transform.GetChild(0).GetComponent<UILabel>().text = "×" + (itemCount).ToString();
                    SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 140, 140);
                    sumMoney += RuleData.GetInstance().GetFarmOutput(mapOrderInfo.MapOrderItemInfos[i].ItemCode).Money * itemCount;
                }
                if (mapOrderInfo.MapOrderItemInfos.Count <= 3)
                {
                    var count = mapOrderInfo.MapOrderItemInfos.Count;
                    if (count == 1)
                    {
                        count = 3;
                    }
                    else if (count == 3)
                    {
                        count = 1;
                    }

                    requireGrid.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(-count * 100, 0);
                    requireGrid.parent.localPosition = new Vector2(count * 100, 0);
                }
                orderRequire.transform.Find("main/Submit/diamond/sum").GetComponent<UILabel>().text = sumMoney.ToString();

                orderRequire.transform.Find("main/Submit").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    TravelService.CtosAction(14, string.Empty, string.Empty, mapOrderInfo.Id, 0, 0, string.Empty, (response) =>
                    {
                        // The reply holds the full new order list, so both the shared data and the
                        // grid are replaced from it.
                        Destroy(orderRequire);
                        var mapOrderInfos = response as List<MapOrderInfo>;
                        mapDetailInfo.MapOrderInfos = mapOrderInfos;
                        OrderInit(_map.GetComponentInChildren<UIGrid>().transform, mapOrderInfos);
                    });
                }));
            }
            else
            {
                TravelService.CtosAction(6, string.Empty, string.Empty, mapOrderInfo.Id, 0, 0, string.Empty, (response) =>
                {
                    var rewardInfo = response as OrderRewardResponse;
                    // The reward can raise the map level, which CreateMap uses to light the header
                    // stars.
                    mapDetailInfo.Level = rewardInfo.LinkBody.Body.CurrentLevel;
                    mapDetailInfo.MapOrderInfos = rewardInfo.Body;
                    CreateMap();
                });
            }
        }));

        reward.transform.Find("main/close").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            // The tile may already have been destroyed by a grid rebuild, and Unity's null check
            // catches that before the sprite is reset.
            if (obj != null)
                obj.GetComponent<UISprite>().spriteName = "Business_DelegateNarmal";
        }));
    }

    #endregion

    #region 地图相关
    /// <summary>
    /// Builds the panel for mapDetailInfo. It drops any earlier panel, fills the header and mission
    /// text from the map rule tables, lights one star per level, sets the mission control by
    /// TaskStatu, then fills the order grid.
    /// </summary>
    private void CreateMap()//地图面板
    {
        if (mapDetailInfo != null)
        {
            if (_map != null)
            {
                Destroy(_map);
            }
            RuleMapTask mapTaskInfo = RuleData.GetInstance().GetRuleMapTask(mapDetailInfo.MapCode);//取出地图任务的配表
            RuleMap ruleMap = RuleData.GetInstance().GetRuleMapSet(mapDetailInfo.MapCode);
            _map = NGUITools.AddChild(GameObject.Find("UI Root"), mapGameObject);
            _map.transform.Find("TopContainer/Label").GetComponent<UILabel>().text = ruleMap.MName;
            _map.transform.Find("Right/Sliders/Info/clock/Label").GetComponent<UILabel>().text = GetTime(mapTaskInfo.NeedTime);
            _map.transform.Find("Right/Label").GetComponent<UILabel>().text = mapTaskInfo.Desc;
            _map.transform.Find("Right/coin/Label").GetComponent<UILabel>().text = mapTaskInfo.Gold.ToString();
            _map.transform.Find("Right/exp/Label").GetComponent<UILabel>().text = mapTaskInfo.Exp.ToString();

            _map.transform.Find("Gift").GetComponent<UIButton>().onClick.Add(new EventDelegate(MapGiftButtonClick));
            _map.transform.Find("Shop").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShopButtonClick));

            // Level must not exceed the number of star children under TopContainer/Stars.
            for (int i = 0; i < mapDetailInfo.Level; i++)
            {
                _map.transform.Find("TopContainer/Stars").GetChild(i).GetChild(0).gameObject.SetActive(true);
            }

            // TaskStatu 1 means running (countdown plus paid speed-up), 2 means finished (click to
            // collect), and 0 means idle (click to start). Each path that finishes rebuilds the
            // whole panel.
            if (mapDetailInfo.TaskStatu == 1)
            {
                _map.transform.Find("Right/Sliders/Info").gameObject.SetActive(false);
                var timeSlider = _map.transform.Find("Right/Sliders/CountDown");
                timeSlider.gameObject.SetActive(true);
                // The countdown starts from the TaskRemain stored in mapDetailInfo, which
                // MissonButtonClick sets and MapMissonTime keeps current.
                StartCoroutine(MapMissonTime(timeSlider.GetComponent<UISlider>(), timeSlider.Find("Label").GetComponent<UILabel>(), mapDetailInfo.TaskRemain, mapTaskInfo.NeedTime));
                //加速
                UIEventListener.Get(_map.transform.Find("Right/Sliders").gameObject).onClick = (comObj) =>
                {
                    var itemObj = NGUITools.AddChild(widget.root.gameObject, waitTimePanel);
                    itemObj.transform.Find("WaitTime/Label").gameObject.SetActive(false);
                    itemObj.transform.Find("WaitTime/Tips").gameObject.SetActive(true);
                    itemObj.transform.Find("WaitTime/Sprite").localPosition = new Vector3(0, 50, 0);
                    // Uses the same pricing formula as skipping an order's wait, fed from
                    // missionTime: 120 s gives 2 minutes, 2^0.9 / 5 ≈ 0.37, raised to 1, which
                    // shows 5.
                    itemObj.transform.Find("WaitTime/Button/Sprite/Label").GetComponent<UILabel>().text = Mathf.CeilToInt(Mathf.Clamp(Mathf.Pow(missionTime / 60, 0.9f) / 5, 1, float.MaxValue) * 5).ToString();
                    itemObj.transform.Find("WaitTime/Button").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                    {
                        // Once the speed-up succeeds, the mission is marked finished locally and
                        // the panel is rebuilt to show the collect state.
                        TravelService.CtosAction(4, string.Empty, mapTaskInfo.Code, 0, 0, 0, string.Empty, (response) =>
                        {
                            mapDetailInfo.TaskStatu = 2;
                            mapDetailInfo.TaskRemain = 0;
                            CreateMap();
                            Destroy(itemObj);
                        });
                    }));
                    // The wait dialog counts down by itself from the current missionTime and
                    // closes itself when it runs out.
                    StartCoroutine(TimeLockDialog(itemObj.transform.Find("WaitTime/Sprite/2").GetComponent<UILabel>(), missionTime));
                };
            }
            else if (mapDetailInfo.TaskStatu == 2)
            {
                _map.transform.Find("Right/Sliders/Info").gameObject.SetActive(false);
                _map.transform.Find("Right/Sliders/Completed").gameObject.SetActive(true);
                //领取奖励
                UIEventListener.Get(_map.transform.Find("Right/Sliders").gameObject).onClick = (comObj) =>
                {
                    // Collecting sets the mission back to idle locally, so the rebuilt panel
                    // offers to start it again.
                    TravelService.CtosAction(5, string.Empty, mapTaskInfo.Code, 0, 0, 0, string.Empty, (response) =>
                    {
                        mapDetailInfo.TaskStatu = 0;
                        mapDetailInfo.TaskRemain = 0;
                        CreateMap();
                    });
                };
            }
            else if (mapDetailInfo.TaskStatu == 0)
            {
                UIEventListener.Get(_map.transform.Find("Right/Sliders").gameObject).onClick = MissonButtonClick;
            }

            // The first UIGrid under the new panel is the order grid that OrderInit fills.
            OrderInit(_map.GetComponentInChildren<UIGrid>().transform, mapDetailInfo.MapOrderInfos);
        }
    }

    //商店
    private void ShopButtonClick()
    {
        // Asks for this map's shop list with the last argument set to 1, closes the map panel, and
        // opens the building shop. That shop's Dress button asks again with 2 for the outfit list.
        TravelService.CtosAction(11, mapDetailInfo.MapCode, string.Empty, 0, 0, 1, string.Empty, (response) =>
        {
            if (_map != null)
            {
                Destroy(_map);
            }
            var shopInfos = response as List<ShopInfo>;

            GameObject shopPanel = NGUITools.AddChild(widget.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/Furniture"));
            shopPanel.transform.Find("Dress").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                TravelService.CtosAction(11, mapDetailInfo.MapCode, string.Empty, 0, 0, 2, string.Empty, (dressResponse) =>
                {
                    Destroy(shopPanel);
                    // A new outfit panel shows no cell selected, so no code stays selected either.
                    sellCodes.Clear();

                    GameObject dressPanel = NGUITools.AddChild(widget.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/DressPanel"));
                    dressPanel.transform.Find("Build").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                    {
                        // Build goes back to the building shop through a fresh request and closes
                        // the dress panel.
                        ShopButtonClick();
                        Destroy(dressPanel);
                    }));

                    var dressInfo = dressResponse as List<ShopInfo>;
                    GameObject clothesLine = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/ClothesLine");
                    // Rows come from ceiling division by 4: 9 outfits give 8/4+1 = 3 rows. An
                    // empty list still gives one row, because -1/4 rounds toward zero in C#.
                    int lineCount = (dressInfo.Count - 1) / 4 + 1;
                    int count = 0;
                    for (int i = 0; i < lineCount; i++)
                    {
                        var lineObj = NGUITools.AddChild(dressPanel.transform.Find("Items/Scroll View/Grid").gameObject, clothesLine);
                        // Cells are filled in order across every child of each row prefab until
                        // the outfits run out; any cells left over keep their prefab defaults.
                        for (int j = 0; j < lineObj.transform.childCount; j++)
                        {
                            if (count < dressInfo.Count)
                            {
                                // The cell is named after the item code, so the click handler can
                                // read the code from the name.
                                lineObj.transform.GetChild(j).name = dressInfo[count].ItemCode;
                                lineObj.transform.GetChild(j).GetComponent<UIEventListener>().onClick = (cellClick) =>
                                {
                                    // Each cell's first child marks its selection, and toggling it
                                    // adds or removes the cell's item code in sellCodes.
                                    if (cellClick.transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        cellClick.transform.GetChild(0).gameObject.SetActive(false);
                                        if (sellCodes.Contains(cellClick.name))
                                        {
                                            sellCodes.Remove(cellClick.name);
                                        }
                                    }
                                    else
                                    {
                                        cellClick.transform.GetChild(0).gameObject.SetActive(true);

                                        if (!sellCodes.Contains(cellClick.name))
                                        {
                                            sellCodes.Add(cellClick.name);
                                        }
                                    }
                                };
                                var img = lineObj.transform.GetChild(j).Find("img1").GetComponent<UI2DSprite>();
                                img.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(dressInfo[count].ItemCode);
                                SceneSingleInstance.GetInstance().SetTexturePerfect(img, 120, 120);
                                img.transform.Find("icon").gameObject.SetActive(true);
                                if (dressInfo[count].BuyType == 1)
                                {
                                    img.transform.Find("icon").GetComponent<UISprite>().spriteName = "ClothesShop_CoinIconSmall";
                                }
                                else if (dressInfo[count].BuyType == 2)
                                {
                                    img.transform.Find("icon").GetComponent<UISprite>().spriteName = "ClothesShop_DiamondIconSmall";
                                }
                                img.transform.Find("icon/Label").GetComponent<UILabel>().text = dressInfo[count].BuySprice.ToString();
                                count++;
                            }
                        }
                    }
                    // Up to three rows are pushed down by 400, 300 or 150 with the clip offset
                    // moved to match, and scrolling is turned off because everything already fits.
                    var height = 0f;
                    if (lineCount == 1)
                    {
                        height = 4;
                    }
                    else if (lineCount == 2)
                    {
                        height = 3;
                    }
                    else if (lineCount == 3)
                    {
                        height = 1.5f;
                    }
                    if (lineCount <= 3)
                    {
                        var scrollView = dressPanel.transform.Find("Items/Scroll View").GetComponent<UIScrollView>();
                        scrollView.panel.clipOffset = new Vector2(0, height * 100);
                        scrollView.transform.localPosition = new Vector2(0, -height * 100);
                        scrollView.enabled = false;
                    }

                    dressPanel.transform.Find("Items/Button").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                    {
                        // Sends every selected outfit code as a JSON list.
                        TravelService.CtosAction(13, string.Empty, string.Empty, 0, 0, 0, JsonHelper.ToJson(sellCodes), (buyResponse) =>
                        {

                        });
                    }));
                });

            }));

            // Each building entry is named after its item code, so the buy button can send the
            // code by reading the clicked object's name.
            var grid = shopPanel.GetComponentInChildren<UIGrid>().transform;
            GameObject mapBuildGoods = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/MapBuildGoods");
            for (int i = 0; i < shopInfos.Count; i++)
            {
                var buildConfig = RuleData.GetInstance().GetBuild(shopInfos[i].ItemCode);
                GameObject shopItemObj = NGUITools.AddChild(grid.gameObject, mapBuildGoods);
                shopItemObj.name = shopInfos[i].ItemCode;
                shopItemObj.transform.Find("statusImg").gameObject.SetActive(false);
                var icon = shopItemObj.transform.Find("Sprite/img").GetComponent<UI2DSprite>();
                icon.sprite2D = BuildResource.getInstance().GetBuildingSprite(shopInfos[i].ItemCode);
                SceneSingleInstance.GetInstance().SetTexturePerfect(icon, 200, 200);

                if (shopInfos[i].BuyType == 1)
                {
                    //coinPic
                    shopItemObj.transform.Find("priceImg").GetComponent<UISprite>().spriteName = "ClothesShop_CoinIconSmall";
                }
                else if (shopInfos[i].BuyType == 2)
                {
                    //diamondPic
                    shopItemObj.transform.Find("priceImg").GetComponent<UISprite>().spriteName = "ClothesShop_DiamondIconSmall";
                }

                shopItemObj.transform.Find("Sprite/nameLab").GetComponent<UILabel>().text = buildConfig.BuildName;
                shopItemObj.transform.Find("Sprite/priceLab").GetComponent<UILabel>().text = shopInfos[i].BuySprice.ToString();

                UIEventListener.Get(shopItemObj).onClick = (buildItemClick) =>
                {
                    var disPlay = shopPanel.transform.Find("Display");
                    disPlay.gameObject.SetActive(true);
                    var buildIcon = disPlay.Find("Sprite").GetComponent<UI2DSprite>();
                    buildIcon.sprite2D = buildItemClick.GetComponentInChildren<UI2DSprite>().sprite2D;
                    SceneSingleInstance.GetInstance().SetTexturePerfect(buildIcon, 250, 250);
                    var button = disPlay.Find("Button").GetComponent<UIButton>();
                    // The shared Display button is cleared before each new handler is added, so
                    // picking several items does not leave several purchase callbacks on it.
                    button.onClick.Clear();
                    button.onClick.Add(new EventDelegate(() =>
                    {
                        //buyEmit
                        print(buildItemClick);
                        List<string> goods = new List<string>();
                        goods.Add(buildItemClick.name);
                        // Buys the single shown building, sent as a one-item JSON list, and hides
                        // the display once the reply arrives.
                        TravelService.CtosAction(12, string.Empty, string.Empty, 0, 0, 0, JsonHelper.ToJson(goods), (buyResponse) =>
                        {
                            disPlay.gameObject.SetActive(false);
                        });
                    }));
                };
            }
        });
    }

    //领取地图任务礼品
    private void MapGiftButtonClick()
    {
        // Fetches the map's gift tiers and fills the gift panel's fixed slots in order; any tier
        // beyond the number of slots is skipped.
        TravelService.CtosAction(9, mapDetailInfo.MapCode, string.Empty, 0, 0, 0, string.Empty, (response) =>
        {
            var giftInfo = response as List<MapGiftInfo>;

            GameObject gift = NGUITools.AddChild(widget.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Travel/MapGift"));
            var grid = gift.transform.Find("main/Container");
            for (int i = 0; i < giftInfo.Count; i++)
            {
                if (i < grid.childCount)
                {
                    // The slot is named after the tier level, and the claim click parses that name
                    // back into the level it sends.
                    grid.GetChild(i).name = giftInfo[i].Level.ToString();
                    // Status 0 shows the prestige needed, 1 plays the gift animation and can be
                    // claimed, and 2 shows the claimed text with the reward icon and the slot
                    // background hidden.
                    if (giftInfo[i].Statu == 0)
                    {
                        grid.GetChild(i).Find("Tip").gameObject.SetActive(true);
                        grid.GetChild(i).Find("Tip/Star/1").GetComponent<UILabel>().text = giftInfo[i].NeedPrestige.ToString();
                    }
                    else if (giftInfo[i].Statu == 1)
                    {
                        grid.GetChild(i).Find("Des").gameObject.SetActive(true);
                        Animation anima = grid.GetChild(i).gameObject.AddComponent<Animation>();
                        anima.AddClip(missionGiftAnima, "LiBao");
                        anima.Play("LiBao");
                        UIEventListener.Get(anima.gameObject).onClick = (giftClick) =>
                        {
                            TravelService.CtosAction(10, mapDetailInfo.MapCode, string.Empty, 0, int.Parse(giftClick.name), 0, string.Empty, (giftRes) =>
                            {
                                // A successful claim closes the gift panel, so its statuses show
                                // fresh the next time it opens.
                                Destroy(gift);
                            });
                        };
                    }
                    else if (giftInfo[i].Statu == 2)
                    {
                        grid.GetChild(i).GetComponent<UISprite>().enabled = false;
                        grid.GetChild(i).Find("Des").gameObject.SetActive(true);
                        var des = grid.GetChild(i).Find("Des").GetComponent<UILabel>();
                        des.text = "已领取";
                        des.color = SceneSingleInstance.GetInstance().GetColor(65, 114, 47, 255);
                        var icon = grid.GetChild(i).Find("Sprite").GetComponent<UI2DSprite>();
                        icon.gameObject.SetActive(true);
                        if (giftInfo[i].RewardInfo.ItemType == 1)
                        {
                        }
                        else if (giftInfo[i].RewardInfo.ItemType == 2)
                        {
                            // Only an item type of 2 sets an icon; for other types the icon stays
                            // as the prefab has it.
                            icon.sprite2D = SceneSingleInstance.GetInstance().GetDressSprite(giftInfo[i].RewardInfo.ItemCode);
                        }
                        SceneSingleInstance.GetInstance().SetTexturePerfect(icon, 200, 200);
                    }
                }
            }
        });
    }

    private void MissonButtonClick(GameObject obj)
    {
        // Starts the map mission using the task code from the rule table. Once the server
        // confirms, it sets the status to running with the full NeedTime and rebuilds the panel,
        // which starts the countdown.
        RuleMapTask mapInfo = RuleData.GetInstance().GetRuleMapTask(mapDetailInfo.MapCode);

        TravelService.CtosAction(3, string.Empty, mapInfo.Code, 0, 0, 0, string.Empty, (response) =>
        {
            //切换状态
            mapDetailInfo.TaskStatu = 1;
            mapDetailInfo.TaskRemain = mapInfo.NeedTime;
            CreateMap();
        });
    }
    #endregion

    #region 地图图标上的起数改变
    void LightUIStar(string code, int level)
    {
        // Finds the label named code + "Tip" and turns on the star sprite under children 1 to
        // level, skipping child 0: level 2 lights children 1 and 2. A label with that name has to
        // exist.
        Transform curTran = uiTips.FirstOrDefault(c => c.name == code + "Tip");
        for (int i = 1; i <= level; i++)
        {
            curTran.GetChild(i).GetChild(0).GetComponent<UISprite>().enabled = true;
        }
    }
    #endregion

    void OnDestroy()
    {
        // Clearing before unsetting also empties the list for anything else holding the same
        // reference, and Start checks for null on the next load.
        SceneSingleInstance.GetInstance().playerMapInfo.Clear();
        SceneSingleInstance.GetInstance().playerMapInfo = null;
    }

    #region 计时相关
    /// <summary>
    /// Counts down an order's refresh time using frame deltas. It updates the label and the order
    /// about once a second and, once the time reaches zero, reloads the map so the server can hand
    /// out a new order.
    /// </summary>
    private IEnumerator TimeLock(UILabel label, float tValue, MapOrderInfo mapOrderInfo)
    {
        label.text = GetTime((int)tValue);
        float tempTime = 0f;
        // The loop ends early when the label has been destroyed, because Unity's null check treats
        // destroyed objects as null; a grid rebuild therefore stops the countdowns of old tiles.
        while (label != null && tValue > 0)
        {
            tempTime += Time.deltaTime;
            tValue -= Time.deltaTime;
            if (tempTime >= 1f)
            {
                label.text = GetTime((int)tValue);
                // Stored as whole seconds so that CreateMap, OrderInit and the skip dialog can
                // pick up from the time left.
                mapOrderInfo.RefreshRemain = (int)tValue;
                tempTime = 0;
                yield return null;
            }
            yield return null;
        }

        // The reload only runs if the tile, the map panel and the details are all still there, so
        // a closed screen sends no request.
        if (label != null && _map != null && mapDetailInfo != null)
        {
            TravelService.CtosAction(2, mapDetailInfo.MapCode, string.Empty, 0, 0, 0, string.Empty, (response) =>
            {
                mapDetailInfo = response as MapDetailInfo;
                CreateMap();
            });
        }
    }

    /// <summary>
    /// Shows a countdown in a dialog and, when it reaches zero, destroys the nearest UIPanel at or
    /// above the label, which closes that dialog.
    /// </summary>
    private IEnumerator TimeLockDialog(UILabel label, float tValue)
    {
        label.text = GetTime((int)tValue);
        float tempTime = 0f;
        while (label != null && tValue > 0)
        {
            tempTime += Time.deltaTime;
            tValue -= Time.deltaTime;
            if (tempTime >= 1f)
            {
                label.text = GetTime((int)tValue);
                tempTime = 0;
                yield return null;
            }
            yield return null;
        }

        if (label != null)
        {
            Destroy(label.GetComponentInParent<UIPanel>().gameObject);
        }

    }

    /// <summary>
    /// Runs the mission countdown. The label and slider update about once a second, with the slider
    /// at the fraction left (300 of 600 gives 0.5). When the time reaches zero the mission is
    /// marked finished and the panel is rebuilt.
    /// </summary>
    private IEnumerator MapMissonTime(UISlider slider, UILabel label, float tValue, float needTime)//地图任务时间
    {
        label.text = GetTime((int)tValue);
        slider.value = tValue / needTime;
        float tempTime = 0f;
        while (label != null && tValue > 0)
        {
            tempTime += Time.deltaTime;
            tValue -= Time.deltaTime;
            // missionTime is updated every frame, not once a second, so the speed-up price stays
            // current; TaskRemain with it, so a panel rebuilt locally goes on from the time left.
            missionTime = (int)tValue;
            mapDetailInfo.TaskRemain = missionTime;
            if (tempTime >= 1f)
            {
                label.text = GetTime((int)tValue);
                slider.value = tValue / needTime;
                tempTime = 0;
                yield return null;
            }
            yield return null;
        }

        // A label destroyed by a rebuild ends the loop without changing the status, because the
        // new panel has started its own countdown.
        if (label != null)
        {
            mapDetailInfo.TaskStatu = 2;
            mapDetailInfo.TaskRemain = 0;
            CreateMap();
        }
        // Reset whatever way the loop ended.
        missionTime = 0;
    }
    #endregion

    #region 时间格式

    /// <summary>
    /// Formats a count of seconds for display: with an hour or more it shows hours and any minutes
    /// (3725 gives 1 hour 2 minutes, seconds dropped); under an hour it shows minutes and any
    /// seconds (125 gives 2 minutes 5 seconds); under a minute it shows seconds only.
    /// </summary>
    private string GetTime(int value)
    {
        int h = value / 3600;
        int m = (value - h * 3600) / 60;
        // Seconds are worked out without taking off the hours, but they are only used in the
        // branch under one hour, where h is zero.
        int s = value - m * 60;
        if (h >= 1)
        {
            if (m != 0)
            {
                return h + " 小时 " + m + " 分";
            }
            else
            {
                return h + " 小时 ";
            }
        }
        else
        {
            if (h < 1 && m >= 1)
            {
                if (s != 0)
                {
                    return m + " 分钟 " + s + " 秒";
                }
                else
                {
                    return m + " 分钟 ";
                }
            }
            else
            {
                return s + " 秒";
            }
        }
    }

    #endregion
}
