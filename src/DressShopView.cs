/*
 * Runs one scene in three modes chosen by UIStatus flags: a clothes shop with a cart, a face shop
 * reached through a start panel, and a wardrobe with a sell panel. ShowView shows the panel for
 * the current flag, wires NGUI click handlers and dresses the two model children DR and UL from
 * the player's equipped dresses; switching between shop and wardrobe flips the flags and calls
 * ShowView again. Tab handlers rebuild item grids from rule data and user data, and item clicks
 * edit the pending lists buyGoods, dressWearInfos and dressRecoverInfos while previewing each
 * change on the model. Purchases and sales are sent through ShopService or DressService after a
 * confirm dialog, wear changes on save, and the callbacks update UserData, clear the list and
 * redraw the current tab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
/**
 * 商城界面
 * */
public class DressShopView : MonoBehaviour
{
    /// <summary>
    /// Cart of shop goods picked in the dress shop or face shop. ChooseGoods and CartChoose add and
    /// remove entries by ItemCode, the grids mark cells whose code is here, and the buy, reset,
    /// back and view-switch paths clear or replace it.
    /// </summary>
    private List<ShopInfo> buyGoods;

    /// <summary>
    /// Pending wear changes in the wardrobe, one entry per EquipId with Type 1 to put on and 0 to
    /// take off, kept by AddWearInfo. SaveClothes sends it and a save or reset empties it; while it
    /// is non-empty DressBack and GoToShopView ask before leaving.
    /// </summary>
    private List<DressWearInfo> dressWearInfos;

    /// <summary>
    /// Cells of the grid currently shown, keyed by shop ItemCode in the shops and by EquipId as a
    /// string in the wardrobe. Each tab handler clears it before rebuilding, so it only refers to
    /// the grid on screen; ChooseGoods and ChooseClothes use it to clear the Selected marker on
    /// items they displace.
    /// </summary>
    private Dictionary<string, Transform> cells;

    /// <summary>
    /// Tab button last chosen in the shop, face shop or wardrobe. BuyCallBack, ConfirmShopReset,
    /// RecoveryCallBack and ConfirmReset pass it back to the tab handler to redraw that grid, and
    /// ChooseFaceShopType does nothing when the same tab is clicked again.
    /// </summary>
    private GameObject currentChooseObj;

    /// <summary>
    /// Tab labels of the sell panel, filled in RecoveryClothes; ChooseRecoverClothesType walks them
    /// to move the highlight sprite.
    /// </summary>
    private UILabel[] recoveryLabs;

    /// <summary>
    /// Sell panel cells keyed by EquipId as a string, cleared and refilled on each tab change.
    /// </summary>
    private Dictionary<string, Transform> recoveryCells;

    /// <summary>
    /// Sell panel tab last shown, used by ChooseRecoverClothesType to skip a click on the tab
    /// already open.
    /// </summary>
    private GameObject currentRecoverChooseObj;

    /// <summary>
    /// Dresses marked for selling, one entry per EquipId with Num 1; toggled by
    /// ChooseRecoveyClothes, sent by ConfirmRecovery and cleared in RecoveryCallBack.
    /// </summary>
    private List<DressRecoverInfo> dressRecoverInfos;

    /// <summary>
    /// Dress types that ChooseClothes refuses to take off once worn, so a worn dress of one of
    /// these types can only be swapped by putting on another of the same type.
    /// </summary>
    private List<string> mustTypes = new List<string>() {"1001","1002","2001","1003","1004","1005","1006" };

    /// <summary>
    /// Shop TypeCodes for which removing a good from the cart, in CartChoose or ChooseGoods, also
    /// puts the owned dress of the same DressType back on the model, so the preview keeps that part
    /// dressed.
    /// </summary>
    private List<string> faceMustTypes = new List<string>() {"1_2_1","3_1_1", "3_2_1", "3_3_1", "3_4_1", "3_5_1", "3_6_1" };

    /// <summary>
    /// In face shop mode ShowView applies only equipped dresses whose DressType is listed here; the
    /// other modes apply every equipped dress.
    /// </summary>
    private List<string> faceShowTypes = new List<string>() {"1001","1002","2001","1003","1004","1005","1006","1007","2001" };

    /// <summary>
    /// Types left out of the wardrobe grid by ChooseClothesType; the sell panel grid does not
    /// filter them.
    /// </summary>
    private List<string> hiddenTypes = new List<string>() { "1001", "1002", "1003", "1004", "1005", "1006" };

    /// <summary>
    /// Shop sub type to tab icon sprite for the dress shop; LoadShopType indexes it directly, so a
    /// sub type not in this map throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> shopType = new Dictionary<string, string>();

    /// <summary>
    /// Sub type to tab icon sprite for the face shop, read the same way by LoadFaceShopType.
    /// </summary>
    private Dictionary<string, string> faceShopType = new Dictionary<string, string>();

    /// <summary>
    /// Wardrobe big type id, as a string, to tab icon; key "0" belongs to the added "全部" tab whose
    /// TypeId is 0.
    /// </summary>
    private Dictionary<string, string> clothesType = new Dictionary<string, string>();

    /**
     * 显示角色模型
     * */
    public GameObject playerGameOjbect;

    /// <summary>
    /// True while the DR child is the one shown. ChangePlayerUL acts only when it is true and
    /// ChangePlayerDR only when it is false, so pressing the same button twice does nothing the
    /// second time.
    /// </summary>
    private bool fore = true;

    public Transform back1;
    public Transform back2;

    /// <summary>
    /// Skin string of the player; ShowView passes its last two characters to ChangePlayerSkin. In
    /// the face shop it holds the FsSkin choice, and ConfirmBuyFace empties it when it equals the
    /// saved value, which tells FaceBuyCallBack to leave PlayerFs alone.
    /// </summary>
    private string fs;

    /// <summary>
    /// Rotation buttons of whichever panel ShowView set up last; the rotate handlers tint them to
    /// show the active side.
    /// </summary>
    private Transform rightBtn, leftBtn;

    /// <summary>
    /// Dresses equipped when the shop was opened. ChooseGoods takes conflicting ones off the model
    /// and removes them from this list, so a later pick does not take them off again.
    /// </summary>
    private List<Dress> currentWareDress;

    /// <summary>
    /// Goods unticked in the cart panel; CartChoose adds an entry on untick and removes it on
    /// re-tick.
    /// </summary>
    private List<ShopInfo> cancelBuyShops = new List<ShopInfo>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so the icon maps are filled here, once, and not in
    /// ShowView, which runs again on every switch between shop and wardrobe.
    /// </summary>
    void Start() {
        Resources.UnloadUnusedAssets();
        cells = new Dictionary<string, Transform>();
        recoveryCells = new Dictionary<string, Transform>();
        shopType.Add("1_1", "Dress_Shop_8");
        shopType.Add("1_2", "Dress_Shop_7");
        shopType.Add("1_3", "Dress_Shop_2");
        shopType.Add("1_4", "Dress_Shop_3");
        shopType.Add("1_5", "Dress_Shop_4");
        shopType.Add("1_6", "Dress_Shop_5");
        shopType.Add("1_7", "Dress_Shop_6");
        clothesType.Add("0", "Dress_Shop_0");
        clothesType.Add("1", "Dress_Shop_1");
        clothesType.Add("2", "Dress_Shop_2");
        clothesType.Add("3", "Dress_Shop_3");
        clothesType.Add("4", "Dress_Shop_4");
        clothesType.Add("5", "Dress_Shop_5");
        clothesType.Add("6", "Dress_Shop_6");
        faceShopType.Add("3_1", "ClothesShop_FaceRecommendation");
        faceShopType.Add("3_2", "ClothesShop_Face");
        faceShopType.Add("3_3", "ClothesShop_Eyebrows");
        faceShopType.Add("3_4", "ClothesShop_Eyes");
        faceShopType.Add("3_5", "ClothesShop_Nose");
        faceShopType.Add("3_6", "ClothesShop_Mouth");
        // The model is placed by mode: x -0.15 in the face shop, -5 otherwise; NextStep moves it
        // to -4.63 when the face shop panel opens.
        playerGameOjbect.transform.localPosition = new Vector3(UIStatus.InFaceShop ? -0.15f : -5f, -0.64f, 0f);
        ShowView();
    }

    /// <summary>
    /// Builds the view for the mode set in UIStatus. It runs from Start and again from ShopClothes
    /// and ShowShop, so it resets the per-view lists and reassigns handlers; setting onClick
    /// replaces the previous delegate, so repeated calls do not stack handlers on a button.
    /// </summary>
    private void ShowView()
    {
        // Fresh lists on each entry, so a mode switch starts with an empty cart, no pending wear
        // changes and nothing marked for sale.
        buyGoods = new List<ShopInfo>();
        dressWearInfos = new List<DressWearInfo>();
        dressRecoverInfos = new List<DressRecoverInfo>();
        currentChooseObj = null;
        currentRecoverChooseObj = null;
		// Each panel follows its own flag, so the panels shown are exactly those whose flag is
		// set.
		this.transform.FindChild ("AttireShopPlayer").gameObject.SetActive (UIStatus.InDressShop);
		this.transform.FindChild ("AttirePlayer").gameObject.SetActive (UIStatus.InPlayerDress);
		this.transform.FindChild ("AttireStart").gameObject.SetActive (UIStatus.InFaceShop);
        // The face shop swaps in the second background.
        if (UIStatus.InFaceShop) {
            back1.gameObject.SetActive(false);
            back2.gameObject.SetActive(true);
        }
        if (UIStatus.InDressShop)
        {
            // Snapshot of the saved equipped set, read by ChooseGoods to find dresses a new pick
            // conflicts with.
            currentWareDress = UserData.Instance().OwnerInfo.DresseList.Where(c => c.DressFlag == 1).ToList();
            Transform wardrobes = transform.FindChild("AttireShopPlayer/Container/Panel/Wardrobe");
            Transform shoppingCart = transform.FindChild("AttireShopPlayer/Container/Panel/ShoppingCart");
            Transform back = transform.FindChild("AttireShopPlayer/Navigation_Buttons/Back");
            Transform refreshShop = transform.FindChild("AttireShopPlayer/Navigation_Buttons/Refresh");
            Transform cartBack = transform.FindChild("Cart/Back");
            Transform buy = transform.FindChild("Cart/downDialog/Buy");
            // Dress shop handlers: switch to wardrobe, open cart, buy inside the cart, reset the
            // preview, close the cart and leave.
            UIEventListener.Get(wardrobes.gameObject).onClick = GoToDressView;
            UIEventListener.Get(shoppingCart.gameObject).onClick = ShowCart;
            UIEventListener.Get(buy.gameObject).onClick = BuyDress;
            UIEventListener.Get(refreshShop.gameObject).onClick = ResetShop;
            UIEventListener.Get(cartBack.gameObject).onClick = CartBack;
            UIEventListener.Get(back.gameObject).onClick = DressShopBack;

            rightBtn = this.transform.FindChild("AttireShopPlayer/Navigation_Buttons/right");
            leftBtn = this.transform.FindChild("AttireShopPlayer/Navigation_Buttons/left");
            // Both panels share the rotate handlers; fore is not reset here, so after a mode
            // switch the model keeps the side last chosen.
            UIEventListener.Get(rightBtn.gameObject).onClick = ChangePlayerUL;
            UIEventListener.Get(leftBtn.gameObject).onClick = ChangePlayerDR;
            // Balances first, then the tabs; LoadShopType ends by opening the second tab, which
            // fills the grid.
            LoadShopInfo();
            LoadShopType();
        }
        else if (UIStatus.InFaceShop)
        {
            // The face shop starts on a start panel whose button runs NextStep, which opens the
            // face shop panel and wires the rest.
            Transform next = transform.FindChild("AttireStart/Container/Button");
            UIEventListener.Get(next.gameObject).onClick = NextStep;
        }
        else if (UIStatus.InPlayerDress)
        {
            Transform change = transform.FindChild("AttirePlayer/Container/Panel/Sure");
            Transform toShop = transform.FindChild("AttirePlayer/Container/Panel/Shop");
            Transform refresh = transform.FindChild("AttirePlayer/Navigation_Buttons/Refresh");
            Transform recovery = transform.FindChild("AttirePlayer/Navigation_Buttons/Recovery");
            Transform recoveryBack = transform.FindChild("Wardrobe/Back");
            Transform recover = transform.FindChild("Wardrobe/downDialog/Recover");
            Transform back = transform.FindChild("AttirePlayer/Navigation_Buttons/Back");
            UIEventListener.Get(toShop.gameObject).onClick = GoToShopView;
            UIEventListener.Get(change.gameObject).onClick = SaveClothes;
            UIEventListener.Get(refresh.gameObject).onClick = ResetClothes;
            UIEventListener.Get(recovery.gameObject).onClick = RecoveryClothes;
            UIEventListener.Get(recoveryBack.gameObject).onClick = RecoveryBack;
            UIEventListener.Get(recover.gameObject).onClick = RecoverySubmit;
            UIEventListener.Get(back.gameObject).onClick = DressBack;

            rightBtn = this.transform.FindChild("AttirePlayer/Navigation_Buttons/right");
            leftBtn = this.transform.FindChild("AttirePlayer/Navigation_Buttons/left");
            UIEventListener.Get(rightBtn.gameObject).onClick = ChangePlayerUL;
            UIEventListener.Get(leftBtn.gameObject).onClick = ChangePlayerDR;
            // CloneDress runs before LoadClothesType because the wardrobe grids list
            // UserData.DressCloneData, and ChooseClothes edits the flags of the entries listed
            // there until SaveClothes sends the changes.
            UserData.Instance().CloneDress();
            LoadClothesType();
        }

        // ChangePlayerSkin gets the last two characters of PlayerFs, so the string must be at
        // least two characters long or Substring throws. The two calls differ only in the boolean
        // passed for DR and UL.
        fs = UserData.Instance().OwnerInfo.Player.PlayerFs;
        CharaterHelper.ChangePlayerSkin(playerGameOjbect.transform.FindChild("DR").gameObject, fs.Substring(fs.Length-2), true,false);
        CharaterHelper.ChangePlayerSkin(playerGameOjbect.transform.FindChild("UL").gameObject, fs.Substring(fs.Length - 2), false,false);

        // Dresses the preview from the saved equipped set; every dress here has DressFlag 1, so
        // the third argument to ChangeDress is true for each.
        List<Dress> equipedDresses = UserData.Instance().OwnerInfo.DresseList.Where(c => c.DressFlag == 1).ToList();
        foreach (Dress dress in equipedDresses)
        {
            // In the face shop a dress of type 2004, which faceShowTypes does not list, is
            // skipped, while type 1003 is applied.
            if (UIStatus.InFaceShop)
            {
                if (faceShowTypes.Contains(dress.DressType))
                {
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, dress.DressCode, dress.DressFlag == 1, true, false);
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, dress.DressCode, dress.DressFlag == 1, false, false);
                }
            }
            else
            {
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, dress.DressCode, dress.DressFlag == 1, true, false);
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, dress.DressCode, dress.DressFlag == 1, false, false);
            }
        }
        // Runs in every mode, after the model is dressed.
        SoundManager.GetInstance().SetMusic(SoundManager.GetInstance().shopMusic, true);
    }

    /// <summary>
    /// Writes PlayerGold to the coin label and PlayerMoney to the diamond label; BuyCallBack calls
    /// it again so the balances after a purchase are shown.
    /// </summary>
    private void LoadShopInfo()
    {
        UILabel gold = transform.FindChild("AttireShopPlayer/Navigation_Buttons/Coin/goldLab").GetComponent<UILabel>();
        gold.text = UserData.Instance().OwnerInfo.Player.PlayerGold + "";
        UILabel money = transform.FindChild("AttireShopPlayer/Navigation_Buttons/Diamond/moneyLab").GetComponent<UILabel>();
        money.text = UserData.Instance().OwnerInfo.Player.PlayerMoney + "";
    }

    private void LoadShopType()
    {
        // The i-th sub type of shop "1" fills the button named i+1, so the order GetShopSubTypes
        // returns decides which tab holds which sub type.
        List<RuleShopSubType> subTypes = RuleData.GetInstance().GetShopSubTypes("1");
        for (int i = 0; i < subTypes.Count; i++) {
            Transform item = transform.FindChild("AttireShopPlayer/Container/Buttons/" + (i + 1));
            // The tab's Param holds the TypeCode of the first detail, so each sub type needs at
            // least one detail or the index throws.
            List<RuleShopSubDetail> detailTypes = RuleData.GetInstance().GetShopSubDetails(subTypes[i].ShopSubType);
            Param param = item.GetComponent<Param>();
            if (param == null)
            {
                Param param1 = item.gameObject.AddComponent<Param>();
                param1.data = detailTypes[0].TypeCode;
            }
            else {
                param.data = detailTypes[0].TypeCode;
            }
            UISprite icon = item.transform.FindChild("Sprite").GetComponent<UISprite>();
            icon.spriteName = shopType[subTypes[i].ShopSubType];
            // The first button (i = 0) gets no click handler from this loop; only buttons 2 and up
            // open a grid.
            if (i > 0) {
                UIEventListener.Get(item.gameObject).onClick = ChooseShopType;
            }
        }

        // Opens the second tab by invoking the listener's OnClick through an EventDelegate, which
        // in NGUI calls the onClick set above, so ChooseShopType runs with button 2.
        Transform tItem = transform.FindChild("AttireShopPlayer/Container/Buttons/2");
        List<EventDelegate> onClicks = new List<EventDelegate>();
        onClicks.Add(new EventDelegate(tItem.GetComponent<UIEventListener>(), "OnClick"));
        EventDelegate.Execute(onClicks);
        // AttireShopButtons is optional on the container; ChooseButton runs only when it is there.
        AttireShopButtons obj = transform.FindChild("AttireShopPlayer/Container/Buttons").GetComponent<AttireShopButtons>();
        if (obj != null) {
            obj.ChooseButton(1);
        }
    }

    /// <summary>
    /// Rebuilds the shop grid for the sub type in the button's Param. Sub type "1_1_1" uses the
    /// suit grid with 3 cells per row, anything else the normal grid with 4, and the unused grid is
    /// hidden. It also runs with currentChooseObj after a buy or reset to redraw the Selected
    /// marks.
    /// </summary>
    private void ChooseShopType(GameObject obj)
    {
        currentChooseObj = obj;
        cells.Clear();
        Param param = obj.GetComponent<Param>();
        string subType = param.data as string;
        Transform normalLine = transform.FindChild("AttireShopPlayer").FindChild("Container").FindChild("Scroll View").FindChild("NormalGrid");
        Transform suitLine = transform.FindChild("AttireShopPlayer").FindChild("Container").FindChild("Scroll View").FindChild("SuitGrid");
        normalLine.gameObject.SetActive(subType != "1_1_1");
        suitLine.gameObject.SetActive(subType == "1_1_1");
        List<ShopInfo> goods = UserData.Instance().GetShopInfos(subType, false);
        if (subType == "1_1_1")
        {
            // Rows = ceil(count / 3), at least 2, placed 453 units apart. With 7 goods, ceil(2.33)
            // = 3 rows and the third row holds index 6 in cell0 with two cells left unfilled; with
            // no goods two empty rows are still drawn.
            float num = Mathf.Ceil(goods.Count / 3f);
            if (num < 2) {
                num = 2;
            }
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and every old row is reached; the new rows sit beside the old ones until
            // then.
            for (int i = 0; i < suitLine.transform.childCount; i++)
            {
                Destroy(suitLine.transform.GetChild(i).gameObject);
            }
            // Cells are found by the names cell0 to cell2 inside the row prefab; a row lacking
            // such a child leaves that good out.
            GameObject line = Resources.Load("Prefab/UI/Shop/SuitLine") as GameObject;
            for (int i = 0; i < num; i++) {
                GameObject lineObj = NGUITools.AddChild(suitLine.gameObject,line);
                lineObj.transform.localPosition = new Vector3(0, -i * 453);
                for (int j = 0; j < 3; j++) {
                    int n = i * 3 + j;
                    if (n < goods.Count)
                    {
                        ShopInfo item = goods[n];
                        Transform goodCell = lineObj.transform.FindChild("cell" + j);
                        if (goodCell != null)
                        {
                            UI2DSprite goodIcon = goodCell.GetComponentInChildren<UI2DSprite>();
                            goodIcon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(item.ItemCode);
                            SceneSingleInstance.GetInstance().SetTexturePerfect(goodIcon, 160, 160);
                            UISprite priceIcon = goodCell.FindChild("priceImg").GetComponent<UISprite>();
                            // BuyType 2 shows the diamond icon and any other value the coin icon,
                            // the same split BuyDress uses for its totals.
                            priceIcon.spriteName = item.BuyType == 2 ? "ClothesShop_DiamondIconSmall" : "ClothesShop_CoinIconSmall";
                            priceIcon.MakePixelPerfect();
                            priceIcon.gameObject.SetActive(true);
                            // A special offer shows the list price in price and the offer in
                            // specialprice; otherwise only singlePrice is set. Rows are fresh
                            // prefab copies, so labels not set keep their prefab text.
                            if (item.IsSpecial == 1)
                            {
                                goodCell.FindChild("specialImg").gameObject.SetActive(true);
                                goodCell.FindChild("price").GetComponent<UILabel>().text = item.BuySprice + "";
                                goodCell.FindChild("specialprice").GetComponent<UILabel>().text = item.SpeciaPrice + "";
                            }
                            else {
                                goodCell.FindChild("singlePrice").GetComponent<UILabel>().text = item.BuySprice + "";
                            }
                            // Param carries the ShopInfo so ChooseGoods can read the good behind
                            // the clicked cell; an existing Param on the prefab is reused.
                            Param pInfo = goodCell.gameObject.GetComponent<Param>();
                            if (pInfo == null)
                            {
                                Param pInfo1 = goodCell.gameObject.AddComponent<Param>();
                                pInfo1.data = item;
                            }
                            else {
                                pInfo.data = item;
                            }

                            // Goods already in the cart keep their Selected mark when the tab is
                            // reopened.
                            ShopInfo tBuy = buyGoods.FirstOrDefault(c => c.ItemCode == item.ItemCode);
                            if (tBuy != null)
                            {
                                goodCell.FindChild("Selected").gameObject.SetActive(true);
                            }
                            // If two goods share an ItemCode, the suit grid keeps the first cell
                            // in cells, while the normal grid below keeps the last.
                            if (!cells.ContainsKey(item.ItemCode))
                            {
                                cells.Add(item.ItemCode, goodCell);
                            }
                            UIEventListener.Get(goodCell.gameObject).onClick = ChooseGoods;
                        }
                    }
                }
            }
        }
        else {
            // Normal grid: rows = ceil(count / 4), at least 3, placed 293 units apart. 9 goods
            // give ceil(2.25) = 3 rows, the last holding only index 8; 13 goods give 4 rows.
            float num = Mathf.Ceil(goods.Count / 4f);
            if (num < 3)
            {
                num = 3;
            }
            for (int i = 0; i < normalLine.transform.childCount; i++)
            {
                Destroy(normalLine.transform.GetChild(i).gameObject);
            }
            GameObject line = Resources.Load("Prefab/UI/Shop/DressNormalLine") as GameObject;
            for (int i = 0; i < num; i++)
            {
                GameObject lineObj = NGUITools.AddChild(normalLine.gameObject, line);
                lineObj.transform.localPosition = new Vector3(0, -i * 293);
                for (int j = 0; j < 4; j++)
                {
                    int n = i * 4 + j;
                    if (n < goods.Count)
                    {
                        ShopInfo item = goods[n];
                        Transform goodCell = lineObj.transform.FindChild("cell" + j);
                        if (goodCell != null)
                        {
                            UI2DSprite goodIcon = goodCell.GetComponentInChildren<UI2DSprite>();
                            goodIcon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(item.ItemCode);
                            SceneSingleInstance.GetInstance().SetTexturePerfect(goodIcon, 160, 160);
                            UISprite priceIcon = goodCell.FindChild("priceImg").GetComponent<UISprite>();
                            priceIcon.spriteName = item.BuyType == 2 ? "ClothesShop_DiamondIconSmall" : "ClothesShop_CoinIconSmall";
                            priceIcon.MakePixelPerfect();
                            priceIcon.gameObject.SetActive(true);
                            if (item.IsSpecial == 1)
                            {
                                goodCell.FindChild("specialImg").gameObject.SetActive(true);
                                goodCell.FindChild("price").GetComponent<UILabel>().text = item.BuySprice + "";
                                goodCell.FindChild("specialprice").GetComponent<UILabel>().text = item.SpeciaPrice + "";
                            }
                            else
                            {
                                goodCell.FindChild("singlePrice").GetComponent<UILabel>().text = item.BuySprice + "";
                            }
                            Param pInfo = goodCell.gameObject.GetComponent<Param>();
                            if (pInfo == null)
                            {
                                Param pInfo1 = goodCell.gameObject.AddComponent<Param>();
                                pInfo1.data = item;
                            }
                            else
                            {
                                pInfo.data = item;
                            }

                            ShopInfo tBuy = buyGoods.FirstOrDefault(c => c.ItemCode == item.ItemCode);
                            if (tBuy != null)
                            {
                                goodCell.FindChild("Selected").gameObject.SetActive(true);
                            }
                            if (!cells.ContainsKey(item.ItemCode))
                            {
                                cells.Add(item.ItemCode, goodCell);
                            }
                            else {
                                cells[item.ItemCode] = goodCell;
                            }
                            UIEventListener.Get(goodCell.gameObject).onClick = ChooseGoods;
                        }
                    }
                }
            }
        }
        // Both grids sit in one scroll view; ResetPosition brings it back to the start after the
        // rebuild.
        Transform normalScroll = transform.FindChild("AttireShopPlayer/Container/Scroll View");
        normalScroll.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Opens the cart panel and lists every cart good, one row each, 200 units apart. An empty cart
    /// shows an alert instead and the panel stays closed.
    /// </summary>
    private void ShowCart(GameObject obj)
    {
        if (buyGoods == null || buyGoods.Count == 0) {
            AlertHelper.ShowAlert("请选择要购买的服饰");
            return;
        }
        transform.FindChild("Cart").gameObject.SetActive(true);
        GameObject line = Resources.Load("Prefab/UI/Shop/CartLine") as GameObject;
        Transform cGrid = transform.FindChild("Cart").FindChild("middleDialog/Scroll View/Grid");
        // Old rows go at frame end, as in the grids, so the list is rebuilt from buyGoods each
        // time the cart opens.
        for (int i = 0; i < cGrid.transform.childCount; i++)
        {
            Destroy(cGrid.transform.GetChild(i).gameObject);
        }
        int n = 0;
        foreach (ShopInfo item in buyGoods) {
           GameObject lineObj = NGUITools.AddChild(cGrid.gameObject,line);
            lineObj.transform.localPosition = new Vector3(0, -n*200);
            UI2DSprite icon = lineObj.GetComponentInChildren<UI2DSprite>();
            icon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(item.ItemCode);
            SceneSingleInstance.GetInstance().SetTexturePerfect(icon, 160, 160);
            // The row shows the offer price when IsSpecial is 1, else the list price, the same
            // amount ChangeCartNum adds to the payable total.
            lineObj.transform.FindChild("price").GetComponent<UILabel>().text = (item.IsSpecial==1?item.SpeciaPrice:item.BuySprice)+ "";
            // DressName is read without a null check, so every cart code needs a dress base;
            // ChooseGoods only adds goods whose base exists.
            RuleDressBase dressInfo = RuleData.GetInstance().GetDressBase(item.ItemCode);
            lineObj.transform.FindChild("name").GetComponent<UILabel>().text = dressInfo.DressName;
            Transform bt = lineObj.transform.FindChild("selectedButton");
            // The toggle button keeps the ShopInfo so CartChoose can still find the good after it
            // has left buyGoods.
            Param param = bt.gameObject.GetComponent<Param>();

            if (param == null)
            {
                Param pm = bt.gameObject.AddComponent<Param>();
                pm.data = item;
            }
            else {
                param.data = item;
            }
            UIEventListener.Get(bt.gameObject).onClick = CartChoose;
            n++; 
        }
        ChangeCartNum();
    }
    /// <summary>
    /// Toggles a cart row. Ticking re-adds the good and previews it; unticking removes it, takes it
    /// off the model and, for faceMustTypes, puts back the owned dress of that DressType. Rows are
    /// not rebuilt here, so an unticked good keeps its row until the cart is reopened.
    /// </summary>
    private void CartChoose(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        ShopInfo data = param.data as ShopInfo;
        // The lookup by ItemCode decides the direction: a null buy means the good was unticked
        // before and is being ticked now.
        ShopInfo buy = buyGoods.FirstOrDefault(c => c.ItemCode == data.ItemCode);
        ShopInfo cancel = cancelBuyShops.FirstOrDefault(c=>c.ItemCode ==data.ItemCode);
        if (buy == null)
        {
            buyGoods.Add(data);
            // List.Remove with a null argument just returns false when there is no earlier cancel
            // entry.
            cancelBuyShops.Remove(cancel);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, data.ItemCode, true, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, data.ItemCode, true, false);
        }
        else {
            buyGoods.Remove(buy);
            cancelBuyShops.Add(data);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, data.ItemCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, data.ItemCode, false, false);
            // ChangeDress gets the DressCode of the GetDressByType result without a null check, so
            // the player must own a dress of that type.
            if (faceMustTypes.Contains(buy.TypeCode))
            {
                RuleDressBase dress = RuleData.GetInstance().GetDressBase(buy.ItemCode);
                Dress tDress = UserData.Instance().GetDressByType(dress.DressType);
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, tDress.DressCode, true, true);
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, tDress.DressCode, true, false);
            }
        }
        // The button sprite follows the new state: Cart_SelectedButton after re-adding,
        // Cart_DisableButton after removing.
        obj.GetComponent<UISprite>().spriteName = buy == null ? "Cart_SelectedButton" : "Cart_DisableButton";
        // Totals and the buy count are redrawn after each toggle.
        ChangeCartNum();
    }
    private void CartBack(GameObject obj)
    {
        // Only hides the panel; buyGoods keeps whatever was toggled there.
        transform.FindChild("Cart").gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaving with goods in the cart needs a confirm; the confirm callback does what leaving with
    /// an empty cart does.
    /// </summary>
    private void DressShopBack(GameObject obj) {
        if (buyGoods != null && buyGoods.Count > 0)
        {
            AlertHelper.ShowAlert("购物车中尚有未购买的服饰，是否立即退出", DressShopBackConfirm);
        }
        else {
            DressShopBackConfirm();
        }
    }

    /// <summary>
    /// Clears the mode flag and the cart before changing scene to UIStatus.From.
    /// </summary>
    private void DressShopBackConfirm()
    {
        UIStatus.InDressShop = false;
        buyGoods.Clear();
        SceneSingleInstance.GetInstance().ChangeScene(UIStatus.From);
    }

    /// <summary>
    /// The face shop counts both cart goods and a skin choice different from the saved PlayerFs as
    /// unsaved; fs is refreshed from FsSkin before the check.
    /// </summary>
    private void FaceShopBack(GameObject obj)
    {
        FsSkin view = transform.FindChild("FaceShopPlayer/SelectColor/Items").GetComponent<FsSkin>();
        fs = view.fs;
        if ((buyGoods != null && buyGoods.Count > 0) || fs != UserData.Instance().OwnerInfo.Player.PlayerFs)
        {
            AlertHelper.ShowAlert("您修改的面部肤色尚未保存，是否立即退出", FaceShopBackConfirm);
        }
        else
        {
            FaceShopBackConfirm();
        }
    }

    /// <summary>
    /// Also the last step of FaceBuyCallBack after a successful face purchase.
    /// </summary>
    private void FaceShopBackConfirm()
    {
        UIStatus.InFaceShop = false;
        buyGoods.Clear();
        SceneSingleInstance.GetInstance().ChangeScene(UIStatus.From);
    }

    /// <summary>
    /// listTotal is the total at list prices and payTotal is the amount payable. For example, one good at 100
    /// with a special price of 80 plus one at 50 gives listTotal = 150 and payTotal = 130. The original total is
    /// shown struck through (NGUI [s] tags) only when the two differ.
    /// </summary>
    private void ChangeCartNum()
    {
        int listTotal = 0; int payTotal = 0;
        foreach (ShopInfo shopInfo in buyGoods) {
            if (shopInfo.IsSpecial == 1)
            {
                listTotal += shopInfo.BuySprice;
                payTotal += shopInfo.SpeciaPrice;
            }
            else {
                listTotal += shopInfo.BuySprice;
                payTotal += shopInfo.BuySprice;
            }
        }
        UILabel sum = transform.FindChild("Cart/downDialog/Sum").GetComponentInChildren<UILabel>();
        sum.text = payTotal + "";
        Transform sumOri = transform.FindChild("Cart/downDialog/Sum_Ori");
        // The struck-through label is only written when it will be shown; SetActive hides it when
        // both totals match.
        if (payTotal != listTotal)
        {
            sumOri.GetComponentInChildren<UILabel>().text = "[s]" + listTotal + "[/s]";
        }
        sumOri.gameObject.SetActive(listTotal != payTotal);
        Transform buyGood = transform.FindChild("Cart/downDialog/Buy/circle");
        // The circle on the buy button shows how many goods are in the cart, not their price.
        buyGood.GetComponentInChildren<UILabel>().text = buyGoods.Count + "";
    }

    /// <summary>
    /// Totals the cart separately per currency before asking for confirmation: diamonds
    /// (BuyType 2) and gold, each at the special price where there is one. For example, a
    /// diamond good at 30 plus a gold good at 200 produces "30 钻石,200 金币".
    /// </summary>
    private void BuyDress(GameObject obj)
    {
        // An empty cart only shows an alert.
        if (buyGoods == null || buyGoods.Count == 0)
        {
            AlertHelper.ShowAlert("请选择要购买的服饰");
            return;
        }
        int diamonds = 0, gold = 0;
        foreach (ShopInfo shopInfo in buyGoods) {
            if (shopInfo.BuyType == 2)
            {
                diamonds += shopInfo.IsSpecial == 1 ? shopInfo.SpeciaPrice : shopInfo.BuySprice;
            }
            else {
                gold += shopInfo.IsSpecial == 1 ? shopInfo.SpeciaPrice : shopInfo.BuySprice;
            }
        }
        string content = "您确定要用 ";
        // Each currency appears only when its total is above zero, and the comma only when both
        // appear.
        if (diamonds > 0) {
            content = content + diamonds + " 钻石";
        }
        if (gold > 0)
        {
            if (diamonds > 0) {
                content += ",";
            }
            content = content + gold + " 金币";
        }
        content += "\n购买选取的道具吗？";
        // Nothing is bought until the alert calls ConfirmBuy.
        AlertHelper.ShowAlert(content, ConfirmBuy);
    }

    /// <summary>
    /// Sends action 4 to ShopService with the cart's item codes as a JSON array and an empty third
    /// argument; BuyCallBack handles the result.
    /// </summary>
    private void ConfirmBuy()
    {
        List<string> itemCodes = buyGoods.Select(c => c.ItemCode).ToList<string>();
        ShopService.CtosAction(4, JsonHelper.ToJson(itemCodes), string.Empty, BuyCallBack);
    }
    
    /// <summary>
    /// The result is read as a List&lt;Dress&gt;; any other type makes dresses null and the foreach
    /// throws. Each returned dress goes to UserData.UpdateDress before the cart closes and empties.
    /// </summary>
    private void BuyCallBack(object data)
    {
        List<Dress> dresses = data as List<Dress>;
        foreach (Dress item in dresses)
        {
           UserData.Instance().UpdateDress(item);
        }
        transform.FindChild("Cart").gameObject.SetActive(false);
        // The cart is emptied before the grid is redrawn, so no cell keeps a Selected mark;
        // ChooseShopType relies on currentChooseObj, which the opening click in LoadShopType sets.
        buyGoods = new List<ShopInfo>();
        LoadShopInfo();
        ChooseShopType(currentChooseObj);
        ChangeNum();
    }

    /**
   * 刷新小红点的数量
   * */
    private void ChangeNum()
    {
        // Called after each pick in the dress shop, after a buy and after a reset; an empty cart
        // hides the dot, otherwise it shows the count of goods.
        Transform headView = transform.FindChild("AttireShopPlayer/Container/Panel/ShoppingCart/RedCircle");
        if (buyGoods == null || buyGoods.Count == 0)
        {
            headView.gameObject.SetActive(false);
        }
        else {
            headView.gameObject.SetActive(true);
            UILabel headNum = headView.GetComponentInChildren<UILabel>();
            headNum.text = buyGoods.Count + "";
        }
    }
    /**
     * 重置商城位置
     * */
    private void ResetShop(GameObject obj)
    {
        // Asks only when the cart has goods; ConfirmShopReset does the work.
        if (buyGoods == null || buyGoods.Count == 0)
        {
            AlertHelper.ShowAlert("当前不需要重置");
        }
        else {
            AlertHelper.ShowAlert("确认要重置到最初状态吗？",ConfirmShopReset);
        }
    }
    /// <summary>
    /// Undoes the cart preview: takes every cart good off both models, empties the cart, redraws
    /// the current tab and puts the saved equipped set back on. The saved set is applied last, so
    /// parts ChooseGoods took off for a pick get their saved dress again.
    /// </summary>
    private void ConfirmShopReset()
    {
        UserData.Instance().CloneDress();
        foreach (ShopInfo info in buyGoods)
        {
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, info.ItemCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, info.ItemCode, false, false);
        }
        buyGoods.Clear();
        ChooseShopType(currentChooseObj);
        List<Dress> equipedDresses = UserData.Instance().OwnerInfo.DresseList.Where(c=>c.DressFlag==1).ToList();
        foreach (Dress dress in equipedDresses)
        {
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, dress.DressCode, true, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, dress.DressCode, true, false);
        }
        ChangeNum();
    }

    private void NextStep(GameObject obj)
    {
        // Leaves the start panel for the face shop: moves the model to x -4.63, shows the balances
        // and wires back and the cart button, which here opens the purchase confirm in
        // BuyFaceDress.
        playerGameOjbect.transform.localPosition = new Vector3(-4.63f, -0.64f, 0f);
        transform.FindChild("AttireStart").gameObject.SetActive(false);
        transform.FindChild("FaceShopPlayer").gameObject.SetActive(true);
        transform.FindChild("FaceShopPlayer/Navigation_Buttons/Coin/goldLab").GetComponent<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerGold + "";
        transform.FindChild("FaceShopPlayer/Navigation_Buttons/Diamond/moneyLab").GetComponent<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerMoney + "";
        Transform shoppingCart = transform.FindChild("FaceShopPlayer/Container/Panel/ShoppingCart");
        Transform back = transform.FindChild("FaceShopPlayer/Navigation_Buttons/Back");
        UIEventListener.Get(back.gameObject).onClick = FaceShopBack;
        UIEventListener.Get(shoppingCart.gameObject).onClick = BuyFaceDress;
        LoadFaceShopType();
    }
    /// <summary>
    /// Works like LoadShopType for shop "3" with faceShopType icons: the first button gets no
    /// handler and button 2 is opened by invoking its listener.
    /// </summary>
    private void LoadFaceShopType()
    {
        List<RuleShopSubType> subTypes = RuleData.GetInstance().GetShopSubTypes("3");
        for (int i = 0; i < subTypes.Count; i++)
        {
            Transform item = transform.FindChild("FaceShopPlayer/Container/Buttons").FindChild((i + 1) + "");
            List<RuleShopSubDetail> detailTypes = RuleData.GetInstance().GetShopSubDetails(subTypes[i].ShopSubType);
            Param param = item.GetComponent<Param>();
            if (param == null)
            {
                Param param1 = item.gameObject.AddComponent<Param>();
                param1.data = detailTypes[0].TypeCode;
            }
            else
            {
                param.data = detailTypes[0].TypeCode;
            }
            UISprite icon = item.transform.FindChild("Sprite").GetComponent<UISprite>();
            icon.spriteName = faceShopType[subTypes[i].ShopSubType];
            if (i > 0)
            {
                UIEventListener.Get(item.gameObject).onClick = ChooseFaceShopType;
            }
        }
        Transform tItem = transform.FindChild("FaceShopPlayer/Container/Buttons/2");
        List<EventDelegate> onClicks = new List<EventDelegate>();
        onClicks.Add(new EventDelegate(tItem.GetComponent<UIEventListener>(), "OnClick"));
        EventDelegate.Execute(onClicks);
        AttireShopButtons obj = transform.FindChild("FaceShopPlayer/Container/Buttons").GetComponent<AttireShopButtons>();
        if (obj != null)
        {
            obj.ChooseButton(1);
        }
        
    }

    /// <summary>
    /// Face shop grid, 4 cells per row with at least 3 rows 293 units apart, like the normal dress
    /// grid. Clicking the tab already shown does nothing, since currentChooseObj still matches it.
    /// </summary>
    private void ChooseFaceShopType(GameObject obj)
    {
        if (currentChooseObj == obj) {
            return;
        }
        currentChooseObj = obj;
        cells.Clear();
        Param param = obj.GetComponent<Param>();
        string subType = param.data as string;
        Transform normalLine = transform.FindChild("FaceShopPlayer/Container/Scroll View/NormalGrid");
        List<ShopInfo> goods = UserData.Instance().GetShopInfos(subType, false);
        float num = Mathf.Ceil(goods.Count / 4f);
        if (num < 3)
        {
            num = 3;
        }
        for (int i = 0; i < normalLine.transform.childCount; i++)
        {
            Destroy(normalLine.transform.GetChild(i).gameObject);
        }
        GameObject line = Resources.Load("Prefab/UI/Shop/DressNormalLine") as GameObject;
        for (int i = 0; i < num; i++)
        {
            GameObject lineObj = NGUITools.AddChild(normalLine.gameObject, line);
            lineObj.transform.localPosition = new Vector3(0, -i * 293);
            for (int j = 0; j < 4; j++)
            {
                int n = i * 4 + j;
                if (n < goods.Count)
                {
                    ShopInfo item = goods[n];
                    Transform goodCell = lineObj.transform.FindChild("cell" + j);
                    if (goodCell != null)
                    {
                        UI2DSprite goodIcon = goodCell.GetComponentInChildren<UI2DSprite>();
                        goodIcon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(item.ItemCode);
                        SceneSingleInstance.GetInstance().SetTexturePerfect(goodIcon, 160, 160);
                        UISprite priceIcon = goodCell.FindChild("priceImg").GetComponent<UISprite>();
                        priceIcon.spriteName = item.BuyType == 2 ? "ClothesShop_DiamondIconSmall" : "ClothesShop_CoinIconSmall";
                        priceIcon.MakePixelPerfect();
                        priceIcon.gameObject.SetActive(true);
                        if (item.IsSpecial == 1)
                        {
                            goodCell.FindChild("specialImg").gameObject.SetActive(true);
                            goodCell.FindChild("price").GetComponent<UILabel>().text = item.BuySprice + "";
                            goodCell.FindChild("specialprice").GetComponent<UILabel>().text = item.SpeciaPrice + "";
                        }
                        else
                        {
                            goodCell.FindChild("singlePrice").GetComponent<UILabel>().text = item.BuySprice + "";
                        }
                        Param pInfo = goodCell.gameObject.GetComponent<Param>();
                        if (pInfo == null)
                        {
                            Param pInfo1 = goodCell.gameObject.AddComponent<Param>();
                            pInfo1.data = item;
                        }
                        else
                        {
                            pInfo.data = item;
                        }

                        // Goods in the cart keep Selected, and cells maps each item code to its
                        // newest cell for ChooseGoods.
                        ShopInfo tBuy = buyGoods.FirstOrDefault(c => c.ItemCode == item.ItemCode);
                        if (tBuy != null)
                        {
                            goodCell.FindChild("Selected").gameObject.SetActive(true);
                        }
                        if (!cells.ContainsKey(item.ItemCode))
                        {
                            cells.Add(item.ItemCode, goodCell);
                        }
                        else
                        {
                            cells[item.ItemCode] = goodCell;
                        }
                        UIEventListener.Get(goodCell.gameObject).onClick = ChooseGoods;
                    }
                }
            }
        }
        Transform normalScroll = transform.FindChild("FaceShopPlayer/Container/Scroll View");
        normalScroll.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Opens the face purchase confirm. It needs either cart goods or a skin different from the
    /// saved PlayerFs, else an alert shows. The dialog is the AlertConfirm_Shop prefab added under
    /// the object named "UI Root", and its submit button runs ConfirmBuyFace.
    /// </summary>
    private void BuyFaceDress(GameObject obj)
    {
        FsSkin view = transform.FindChild("FaceShopPlayer/SelectColor/Items").GetComponent<FsSkin>();
        fs = view.fs;
        if ((buyGoods == null || buyGoods.Count == 0) && fs == UserData.Instance().OwnerInfo.Player.PlayerFs)
        {
            AlertHelper.ShowAlert("请选择要替换的面部或肤色");
            return;
        }
        GameObject confirmView = Resources.Load("Prefab/UI/Shop/AlertConfirm_Shop") as GameObject;
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject alert = NGUITools.AddChild(uiRoot, confirmView);
        alert.name = "FaceAlertView";
        Transform submit = alert.transform.FindChild("AlertConfirm/submitBtn");
        UIEventListener.Get(submit.gameObject).onClick = ConfirmBuyFace;
        if (buyGoods != null && buyGoods.Count > 0) {
            int diamonds = 0, gold = 0;
            foreach (ShopInfo shopInfo in buyGoods)
            {
                if (shopInfo.BuyType == 2)
                {
                    diamonds += shopInfo.IsSpecial == 1 ? shopInfo.SpeciaPrice : shopInfo.BuySprice;
                }
                else
                {
                    gold += shopInfo.IsSpecial == 1 ? shopInfo.SpeciaPrice : shopInfo.BuySprice;
                }
            }
            // The button shows the diamond total when it is above zero, else the gold total, and
            // switches the icon only for diamonds. A cart of 30 diamonds and 200 gold shows 30
            // with the diamond icon; 0 diamonds and 200 gold shows 200 with the prefab's icon.
            alert.transform.FindChild("AlertConfirm/submitBtn/numlText").GetComponent<UILabel>().text = (diamonds>0?diamonds:gold)+"";
            if (diamonds > 0)
            {
                alert.transform.FindChild("AlertConfirm/submitBtn/priceimg").GetComponent<UISprite>().spriteName = "ClothesShop_diamondIcon";
            }
        }
        else {
            // A skin-only change has no price, so the button shows confirm text instead of a
            // number.
            alert.transform.FindChild("AlertConfirm/submitBtn/numlText").GetComponent<UILabel>().text = "确定";
        }
    }

    /// <summary>
    /// Action 6 carries the cart codes as JSON and the skin. An unchanged skin is sent as an empty
    /// string, and that empty fs also keeps FaceBuyCallBack from overwriting PlayerFs.
    /// </summary>
    private void ConfirmBuyFace(GameObject obj)
    {
        List<string> itemCodes = buyGoods.Select(c=>c.ItemCode).ToList<string>();
        if (fs == UserData.Instance().OwnerInfo.Player.PlayerFs)
        {
            fs = string.Empty;
        }
        ShopService.CtosAction(6, JsonHelper.ToJson(itemCodes), fs, FaceBuyCallBack);
    }

    /// <summary>
    /// After a face purchase: shows a float message, stores a changed skin, updates each returned
    /// dress, then leaves through FaceShopBackConfirm. Like BuyCallBack it reads the result as a
    /// List&lt;Dress&gt;.
    /// </summary>
    private void FaceBuyCallBack(object obj) {
        AlertHelper.ShowFloatAlert("新面部设置成功");
        if (fs != string.Empty) {
            UserData.Instance().OwnerInfo.Player.PlayerFs = fs;
        }
        List<Dress> dresses = obj as List<Dress>;
        foreach (Dress item in dresses)
        {
            UserData.Instance().UpdateDress(item);
        }
        FaceShopBackConfirm();
    }

    /// <summary>
    /// Wardrobe tabs: the added "全部" type with TypeId 0 comes first, then the rule big types; tab
    /// i+1 gets the TypeId in its Param and an icon from clothesType. Types without a button are
    /// skipped, and every button found, the first included, opens ChooseClothesType.
    /// </summary>
    private void LoadClothesType() {
        List<RuleDressBigType> bigTypes = RuleData.GetInstance().GetDressBigType();
        List<RuleDressBigType> compareTypes = new List<RuleDressBigType>();
        compareTypes.Insert(0, new RuleDressBigType() {TypeId=0,TypeName="全部" });
        foreach (RuleDressBigType item in bigTypes)
        {
            compareTypes.Add(item);
        }
        for (int i = 0; i < compareTypes.Count; i++)
        {
            Transform item = transform.FindChild("AttirePlayer/Container/Buttons/" + (i + 1));
            if (item != null)
            {
                Param param = item.GetComponent<Param>();
                if (param == null)
                {
                    Param param1 = item.gameObject.AddComponent<Param>();
                    param1.data = compareTypes[i].TypeId;
                }
                else {
                    param.data = compareTypes[i].TypeId;
                }
                
                UISprite icon = item.transform.FindChild("Sprite").GetComponent<UISprite>();
                // clothesType only has keys "0" to "6", so a big type id outside that range throws
                // here.
                icon.spriteName = clothesType[compareTypes[i].TypeId+""];
                UIEventListener.Get(item.gameObject).onClick = ChooseClothesType;
            }
            
        }
        // Opens the first tab, the all tab, through its listener, as the shop loaders do with tab
        // 2.
        Transform tItem = transform.FindChild("AttirePlayer/Container/Buttons/1");
        List<EventDelegate> onClicks = new List<EventDelegate>();
        onClicks.Add(new EventDelegate(tItem.GetComponent<UIEventListener>(), "OnClick"));
        EventDelegate.Execute(onClicks);
        AttireShopButtons obj = transform.FindChild("AttirePlayer/Container/Buttons").GetComponent<AttireShopButtons>();
        if (obj != null)
        {
            obj.ChooseFirst();
        }
    }

    /// <summary>
    /// Rebuilds the wardrobe grid from DressCloneData. TypeId 0 lists every type except
    /// hiddenTypes; any other id lists dresses whose DressType is one of that big type's sub type
    /// codes, still without hiddenTypes.
    /// </summary>
    private void ChooseClothesType(GameObject obj)
    {
        currentChooseObj = obj;
        cells.Clear();
        Param param = obj.GetComponent<Param>();
        // Param.data holds the boxed int TypeId set by LoadClothesType, read back here as an int.
        int subType = Convert.ToInt32(param.data);
        List<Dress> datas = null;
        if (subType == 0)
        {
            datas = UserData.Instance().DressCloneData.Where(c=>!hiddenTypes.Contains(c.DressType)) .ToList();
        }
        else
        {
            List<RuleDressType> subDressTypes = RuleData.GetInstance().GetDressSubType(subType);
            List<string> sCodes = subDressTypes.Select(c => c.TypeCode).ToList();
            datas = UserData.Instance().DressCloneData.Where(c => sCodes.Contains(c.DressType) && !hiddenTypes.Contains(c.DressType)).ToList();
        }
        // Rows = ceil(count / 4), at least 4, placed 235 units apart. 10 dresses give ceil(2.5) =
        // 3, raised to 4, so the fourth row stays empty.
        float num = Mathf.Ceil(datas.Count / 4f);
        if (num < 4)
        {
            num = 4;
        }
        Transform grid = transform.FindChild("AttirePlayer/Container/Scroll View/Grid");
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        GameObject line = Resources.Load("Prefab/UI/Shop/ClothesLine") as GameObject;
        for (int i = 0; i < num; i++)
        {
            GameObject lineObj = NGUITools.AddChild(grid.gameObject, line);
            lineObj.transform.localPosition = new Vector3(0, -i * 235);
            for (int j = 0; j < 4; j++)
            {
                int n = i * 4 + j;
                if (n < datas.Count)
                {
                    Dress dress = datas[n];
                    Transform goodCell = lineObj.transform.FindChild("cell" + j);
                    if (goodCell != null)
                    {
                        UI2DSprite goodIcon = goodCell.GetComponentInChildren<UI2DSprite>();
                        goodIcon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(dress.DressCode);
                        SceneSingleInstance.GetInstance().SetTexturePerfect(goodIcon, 160, 160);
                        Param pInfo = goodCell.gameObject.GetComponent<Param>();
                        if (pInfo == null)
                        {
                            Param pInfo1 = goodCell.gameObject.AddComponent<Param>();
                            pInfo1.data = dress;
                        }
                        else {
                            pInfo.data = dress;
                        }                        
                        // Selected follows the working DressFlag, so changes not yet saved still
                        // show after a redraw.
                        goodCell.FindChild("Selected").gameObject.SetActive(dress.DressFlag == 1);
                        // Keyed by EquipId rather than DressCode, so two owned dresses with one
                        // code get separate cells.
                        if (!cells.ContainsKey(dress.EquipId + ""))
                        {
                            cells.Add(dress.EquipId + "", goodCell);
                        }
                        else
                        {
                            cells[dress.EquipId + ""] = goodCell;
                        }
                        UIEventListener.Get(goodCell.gameObject).onClick = ChooseClothes;
                    }
                }
            }
        }
        Transform normalScroll = transform.FindChild("AttirePlayer/Container/Scroll View");
        normalScroll.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Sell panel tab. The highlight moves to the clicked label's sprite, then the grid is rebuilt
    /// from DressCloneData: TypeId 0 lists every dress, hidden types included, and other ids filter
    /// by the big type's sub type codes.
    /// </summary>
    private void ChooseRecoverClothesType(GameObject obj)
    {
        if (currentRecoverChooseObj == obj) {
            return;
        }
        currentRecoverChooseObj = obj;
        recoveryCells.Clear();
        foreach (UILabel item in recoveryLabs) {
            UISprite slect = item.GetComponentInChildren<UISprite>();
            if (slect != null) {
                slect.gameObject.SetActive(false);
            }
        }
        UISprite sObj = obj.GetComponentInChildren<UISprite>();
        if (sObj != null) {
            sObj.gameObject.SetActive(true);
        }
        Param param = obj.GetComponent<Param>();
        int subType = Convert.ToInt32(param.data);
        List<Dress> datas = null;
        if (subType == 0)
        {
            datas = UserData.Instance().DressCloneData;
        }
        else {
            List<RuleDressType> subDressTypes = RuleData.GetInstance().GetDressSubType(subType);
            List<string> sCodes = subDressTypes.Select(c => c.TypeCode).ToList();
            datas = UserData.Instance().DressCloneData.Where(c => sCodes.Contains(c.DressType)).ToList();
        }
        // Rows = ceil(count / 5), at least 2, placed 250 units apart. 11 dresses give ceil(2.2) =
        // 3 rows, the last holding only index 10.
        float num = Mathf.Ceil(datas.Count / 5f);
        if (num < 2)
        {
            num = 2;
        }
        Transform grid = transform.FindChild("Wardrobe/middleDialog/Scroll View/Grid");
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        GameObject line = Resources.Load("Prefab/UI/Shop/RecoverLine") as GameObject;
        for (int i = 0; i < num; i++)
        {
            GameObject lineObj = NGUITools.AddChild(grid.gameObject, line);
            lineObj.transform.localPosition = new Vector3(0, -i * 250);
            for (int j = 0; j < 5; j++)
            {
                int n = i * 5 + j;
                if (n < datas.Count)
                {
                    Dress dress = datas[n];
                    Transform goodCell = lineObj.transform.FindChild("cell" + j);
                    if (goodCell != null)
                    {
                        UI2DSprite goodIcon = goodCell.GetComponentInChildren<UI2DSprite>();
                        goodIcon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(dress.DressCode);
                        SceneSingleInstance.GetInstance().SetTexturePerfect(goodIcon, 160, 160);
                        Param pInfo = goodCell.gameObject.GetComponent<Param>();
                        if (pInfo == null)
                        {
                            Param pInfo1 = goodCell.gameObject.AddComponent<Param>();
                            pInfo1.data = dress;
                        }
                        else
                        {
                            pInfo.data = dress;
                        }
                        // Dresses already marked for sale keep their Selected mark when the tab
                        // changes.
                        DressRecoverInfo tRecover = dressRecoverInfos.FirstOrDefault(c=>c.EquipId==dress.EquipId);
                        goodCell.FindChild("Selected").gameObject.SetActive(tRecover != null);
                        if (!recoveryCells.ContainsKey(dress.EquipId + ""))
                        {
                            recoveryCells.Add(dress.EquipId + "", goodCell);
                        }
                        else
                        {
                            recoveryCells[dress.EquipId + ""] = goodCell;
                        }
                        // Only dresses not worn (DressFlag 0) get a click handler, so a worn dress
                        // cannot be marked; statuImg marks the worn ones.
                        if (dress.DressFlag == 0)
                        {
                            UIEventListener.Get(goodCell.gameObject).onClick = ChooseRecoveyClothes;
                        }
                        goodCell.FindChild("statuImg").gameObject.SetActive(dress.DressFlag == 1);
                        // The count label shows only for more than one copy.
                        if (dress.DressNum > 1) {
                            goodCell.FindChild("numLab").gameObject.SetActive(true);
                            goodCell.FindChild("numLab").GetComponentInChildren<UILabel>().text = dress.DressNum+"";
                        }
                    }
                }
            }
        }
        Transform normalScroll = transform.FindChild("Wardrobe/middleDialog/Scroll View");
        normalScroll.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Sends the pending wear changes to DressService as action 4, the JSON list in the third
    /// argument; with nothing pending it returns without a message.
    /// </summary>
    private void SaveClothes(GameObject obj) {
        if (dressWearInfos == null || dressWearInfos.Count == 0)
        {
            return;
        }
        DressService.CtosAction(4, string.Empty,JsonHelper.ToJson(dressWearInfos), SaveCallBack);
    }

    /// <summary>
    /// On success the pending list empties, so DressBack and GoToShopView no longer ask, and
    /// UserData.UpdateAllDress runs.
    /// </summary>
    private void SaveCallBack(object data) {
        dressWearInfos.Clear();
        UserData.Instance().UpdateAllDress();
    }

    /// <summary>
    /// Asks only when wear changes are pending; ConfirmReset does the work.
    /// </summary>
    private void ResetClothes(GameObject obj) {
        if (dressWearInfos == null || dressWearInfos.Count == 0)
        {
            AlertHelper.ShowAlert("当前不需要重置");
        }
        else
        {
            AlertHelper.ShowAlert("确认要重置到最初状态吗？",ConfirmReset);
        }
    }

    /// <summary>
    /// Opens the sell panel. Tab labels are matched to "全部" plus the rule big types by position.
    /// Extra types beyond the available labels are dropped. The first label is then opened, its
    /// grid rebuilt even when it was the tab shown last.
    /// </summary>
    private void RecoveryClothes(GameObject obj) {
        transform.FindChild("Wardrobe").gameObject.SetActive(true);
        // Labels are collected from insertDialog in hierarchy order, and that order decides which
        // type each label gets.
        recoveryLabs = transform.FindChild("Wardrobe").FindChild("insertDialog").GetComponentsInChildren<UILabel>();
        List<RuleDressBigType> bigTypes = RuleData.GetInstance().GetDressBigType();
        List<RuleDressBigType> compareTypes = new List<RuleDressBigType>();
        compareTypes.Insert(0, new RuleDressBigType() { TypeId = 0, TypeName = "全部" });
        foreach (RuleDressBigType item in bigTypes)
        {
            compareTypes.Add(item);
        }
        for (int i = 0; i < compareTypes.Count; i++)
        {
            if (i < recoveryLabs.Length) {
                Param param = recoveryLabs[i].GetComponent<Param>();
                if (param == null)
                {
                    Param param1 = recoveryLabs[i].gameObject.AddComponent<Param>();
                    param1.data = compareTypes[i].TypeId;
                }
                else
                {
                    param.data = compareTypes[i].TypeId;
                }
                recoveryLabs[i].text = compareTypes[i].TypeName;
                UIEventListener.Get(recoveryLabs[i].gameObject).onClick = ChooseRecoverClothesType;
            }
        }
        currentRecoverChooseObj = null;
        // recoveryLabs must hold at least one label for this call.
        ChooseRecoverClothesType(recoveryLabs[0].gameObject);
    }
    /// <summary>
    /// Closes the sell panel; marked dresses stay in dressRecoverInfos.
    /// </summary>
    private void RecoveryBack(GameObject obj)
    {
        transform.FindChild("Wardrobe").gameObject.SetActive(false);
    }
    private void RecoverySubmit(GameObject obj)
    {
        // With nothing marked it returns without an alert; otherwise ConfirmRecovery runs after
        // the confirm.
        if (dressRecoverInfos == null || dressRecoverInfos.Count == 0)
        {
            return;
        }
        AlertHelper.ShowAlert("确认要回收选中的服饰吗？", ConfirmRecovery);
    }

    private void ConfirmRecovery() {
        // Action 3 to DressService with the marked entries as JSON in the second argument.
        DressService.CtosAction(3, JsonHelper.ToJson(dressRecoverInfos),string.Empty,RecoveryCallBack);
    }

    /// <summary>
    /// Applies the sale locally: each marked EquipId has its DressNum in DressCloneData lowered by
    /// Num, and a dress reaching 0 is removed. With DressNum 3 and Num 1 the dress stays with 2;
    /// with DressNum 1 it is removed. Then the panel closes and the wardrobe tab is redrawn.
    /// </summary>
    private void RecoveryCallBack(object data)
    {
        foreach (DressRecoverInfo info in dressRecoverInfos)
        {
            Dress dress = UserData.Instance().DressCloneData.FirstOrDefault(c=>c.EquipId==info.EquipId);
            if (dress != null) {
                dress.DressNum -= info.Num;
                if (dress.DressNum == 0) {
                    UserData.Instance().DressCloneData.Remove(dress);
                }
            }
        }
        dressRecoverInfos.Clear();
        // Totals are redrawn after the list is cleared, so the sum reads 0 and the red dot hides.
        ChangeRecoveryNum();
        transform.FindChild("Wardrobe").gameObject.SetActive(false);
        ChooseClothesType(currentChooseObj);
    }

    /// <summary>
    /// Restores the wardrobe preview: CloneDress runs first, each pending dress is taken off both
    /// models, the list empties, the tab is redrawn and the saved equipped set is put back on.
    /// GetDress must find every pending EquipId, since its result is used without a null check.
    /// </summary>
    private void ConfirmReset() {
        UserData.Instance().CloneDress();
        foreach (DressWearInfo dress in dressWearInfos)
        {
            Dress item = UserData.Instance().GetDress(dress.EquipId);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, item.DressCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, item.DressCode, false, false);
        }
        dressWearInfos.Clear();
        ChooseClothesType(currentChooseObj);
        List<Dress> equipedDresses = UserData.Instance().OwnerInfo.DresseList.Where(c => c.DressFlag == 1).ToList();
        foreach (Dress dress in equipedDresses)
        {
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, dress.DressCode, true, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, dress.DressCode, true, false);
        }
    }

    private void DressBack(GameObject obj)
    {
        // Leaving with pending wear changes needs a confirm.
        if (dressWearInfos != null && dressWearInfos.Count > 0) {
            AlertHelper.ShowAlert("变更的内容尚未储存，是否立即退出", DressBackConfirm);
            return;
        }
        DressBackConfirm();
    }

    private void DressBackConfirm() {
        UIStatus.InPlayerDress = false;
        // Also clears buyGoods, which ShowView created empty for this mode.
        buyGoods.Clear();
        SceneSingleInstance.GetInstance().ChangeScene(UIStatus.From);
    }

    private void GoToDressView(GameObject obj)
    {
        // Switching from shop to wardrobe: a non-empty cart asks first; otherwise DressService
        // action 2 is sent and ShopClothes switches the view when it returns.
        if (buyGoods != null && buyGoods.Count > 0)
        {
            AlertHelper.ShowAlert("购买车中还有未够买的服饰，是否跳到衣橱界面？",ConfirmGoDressView);
        }
        else
        {
            DressService.CtosAction(2, string.Empty,string.Empty, ShopClothes);
        }
    }

    /// <summary>
    /// Takes the cart goods off the model and empties the cart before the same request, so the
    /// wardrobe opens with the cart preview removed.
    /// </summary>
    private void ConfirmGoDressView() {
        foreach (ShopInfo info in buyGoods)
        {
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, info.ItemCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, info.ItemCode, false, false);
        }
        buyGoods.Clear();
        DressService.CtosAction(2, string.Empty,string.Empty, ShopClothes);
    }

    /// <summary>
    /// Switching to the shop with unsaved wear changes asks first; confirming resets the wardrobe
    /// to the saved set. Shop listings are fetched (action 2) only when none are cached yet.
    /// Otherwise the shop opens directly.
    /// </summary>
    private void GoToShopView(GameObject obj)
    {
        if (dressWearInfos != null && dressWearInfos.Count > 0)
        {
            AlertHelper.ShowAlert("变更的内容尚未储存，是否跳到商店界面？", ConfirmGoShopView);
            return;
        }
        if (UserData.Instance().DressShopInfos == null)
        {
            ShopService.CtosAction(2,string.Empty,string.Empty, ShowShop);
            return;
        }
        ShowShop();
    }

    /// <summary>
    /// ConfirmReset empties dressWearInfos, so GoToShopView passes its check instead of asking
    /// again; the null argument is not read there.
    /// </summary>
    private void ConfirmGoShopView() {
        ConfirmReset();
        GoToShopView(null);
    }

    /// <summary>
    /// Callback for the wardrobe request; flips the flags to wardrobe mode and rebuilds through
    /// ShowView. The returned data is not read.
    /// </summary>
    private void ShopClothes(object data)
    {
        UIStatus.InDressShop = false;
        UIStatus.InPlayerDress = true;
        ShowView();
    }

    /// <summary>
    /// Serves as the ShopService callback and as a direct call, hence the default null argument.
    /// </summary>
    private void ShowShop(object data = null)
    {
        UIStatus.InDressShop = true;
        UIStatus.InPlayerDress = false;
        ShowView();
    }

    /// <summary>
    /// Toggles a shop good in the cart and previews it on the model. Cells without a Param or
    /// ShopInfo, and goods with no dress base, are ignored. A new pick removes conflicting cart
    /// goods: those of the same DressType, with 2002 conflicting with 2003 and 2004, and each of
    /// those with 2002.
    /// </summary>
    private void ChooseGoods(GameObject obj) {
        Param param = obj.GetComponent<Param>();
        if (param == null) {
            return;
        }
        ShopInfo info = param.data as ShopInfo;
        if (info == null) {
            return;
        }
        // Writes the chosen code to the Unity console.
        print("选中：" + info.ItemCode);
        RuleDressBase buyBase = RuleData.GetInstance().GetDressBase(info.ItemCode);
        if (buyBase == null)
        {
            print("服饰基础数据不存在" + info.ItemCode);
            return;
        }
        // Already in the cart: unmark, take off, drop, and for faceMustTypes put back the owned
        // dress of the same type, as CartChoose does.
        ShopInfo tBuy = buyGoods.FirstOrDefault(c => c.ItemCode == info.ItemCode);
        if (tBuy != null)
        {
            obj.transform.FindChild("Selected").gameObject.SetActive(false);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, tBuy.ItemCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, tBuy.ItemCode, false, false);
            buyGoods.Remove(tBuy);
            if (faceMustTypes.Contains(tBuy.TypeCode))
            {
                RuleDressBase dress = RuleData.GetInstance().GetDressBase(tBuy.ItemCode);
                Dress tDress = UserData.Instance().GetDressByType(dress.DressType);
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, tDress.DressCode, true, true);
                CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, tDress.DressCode, true, false);
            }
        }
        else
        {
            // Collects cart goods that conflict with the pick. Picking 2003 with a 2004 good in
            // the cart keeps both; picking 2002 with either of them in the cart collects it.
            List<ShopInfo> sameTypes = new List<ShopInfo>();
            foreach (ShopInfo item in buyGoods)
            {
                RuleDressBase tBase = RuleData.GetInstance().GetDressBase(item.ItemCode);
                if (buyBase.DressType == "2002")
                {
                    if (tBase.DressType == "2002" || tBase.DressType == "2003" || tBase.DressType == "2004")
                    {
                        sameTypes.Add(item);
                    }
                }
                else if (buyBase.DressType == "2003")
                {
                    if (tBase.DressType == "2002" || tBase.DressType == "2003")
                    {
                        sameTypes.Add(item);
                    }
                }
                else if (buyBase.DressType == "2004")
                {
                    if (tBase.DressType == "2002" || tBase.DressType == "2004")
                    {
                        sameTypes.Add(item);
                    }
                }
                else {
                    if (tBase.DressType == buyBase.DressType)
                    {
                        sameTypes.Add(item);
                    }
                }
            }
            // No cart conflict: for 2002, 2003 and 2004, conflicting dresses equipped when the
            // shop opened are taken off and dropped from currentWareDress. For other types
            // sameDresses stays empty and nothing is taken off here.
            if (sameTypes.Count == 0)
            {
                List<Dress> sameDresses = new List<Dress>();
                if (buyBase.DressType == "2002") {
                    sameDresses = currentWareDress.Where(c => c.DressType == "2002" || c.DressType == "2003" || c.DressType == "2004").ToList();
                }
                if (buyBase.DressType == "2003" || buyBase.DressType == "2004") {
                    sameDresses = currentWareDress.Where(c => c.DressType == "2002" || c.DressType == buyBase.DressType).ToList();
                }
                if (sameDresses.Count > 0)
                {
                    foreach (Dress dress in sameDresses)
                    {
                        // The lookup uses DressCode while cells is keyed by shop ItemCode, so a
                        // mark is cleared only where the two codes match and the cell is in the
                        // current tab.
                        if (cells.ContainsKey(dress.DressCode) && cells[dress.DressCode].FindChild("Selected") != null)
                        {
                            cells[dress.DressCode].FindChild("Selected").gameObject.SetActive(false);
                        }
                        CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, dress.DressCode, false, true);
                        CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, dress.DressCode, false, false);
                        currentWareDress.Remove(dress);
                    }                    
                }
                buyGoods.Add(info);
            }
            else
            {
                // Cart conflicts are dropped, each unmarked in the grid and taken off the model,
                // before the pick is added.
                foreach (ShopInfo item in sameTypes)
                {
                    buyGoods.Remove(item);
                    if (cells.ContainsKey(item.ItemCode) && cells[item.ItemCode].FindChild("Selected") != null)
                    {
                        cells[item.ItemCode].FindChild("Selected").gameObject.SetActive(false);
                    }
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, item.ItemCode, false, true);
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, item.ItemCode, false, false);
                }
                buyGoods.Add(info);
            }
            // The pick goes on both models and is marked last, after everything it displaced was
            // taken off.
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, info.ItemCode, true, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, info.ItemCode, true, false);
            obj.transform.FindChild("Selected").gameObject.SetActive(true);
        }
        // The red dot lives under the dress shop panel, so it is updated only in that mode.
        if (UIStatus.InDressShop)
        {
            ChangeNum();
        }
    }

    /// <summary>
    /// Toggles wearing an owned dress in the wardrobe, changing DressFlag on the DressCloneData
    /// entry and recording each change through AddWearInfo. Putting one on takes off the worn dress
    /// of the same type and conflicting types; taking one off is refused for mustTypes.
    /// </summary>
    private void ChooseClothes(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        if (param == null)
        {
            return;
        }
        Dress data = param.data as Dress;
        if (data == null)
        {
            return;
        }
        if (data.DressFlag == 0)
        {
            //只有一套服饰
            Dress dress = UserData.Instance().DressCloneData.FirstOrDefault(c=>c.DressType == data.DressType && c.DressFlag==1);
            if (dress != null && dress.EquipId != data.EquipId) {
                dress.DressFlag = 0;
                if (cells.ContainsKey(dress.EquipId + "") && cells[dress.EquipId + ""].FindChild("Selected") != null)
                {
                    cells[dress.EquipId + ""].FindChild("Selected").gameObject.SetActive(false);
                }
                AddWearInfo(dress.EquipId, 0);
            }

            // Type 2002 takes off a worn 2003 and a worn 2004, each unmarked, removed from both
            // models and recorded as off.
            if (data.DressType == "2002") {
                //裙子跟上衣不共存
                Dress wornTop = UserData.Instance().DressCloneData.FirstOrDefault(c => c.DressType == "2003" && c.DressFlag == 1);
                if (wornTop != null) {
                    wornTop.DressFlag = 0;
                    if (cells.ContainsKey(wornTop.EquipId + "") && cells[wornTop.EquipId + ""].FindChild("Selected") != null)
                    {
                        cells[wornTop.EquipId + ""].FindChild("Selected").gameObject.SetActive(false);
                    }
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, wornTop.DressCode, false, true);
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, wornTop.DressCode, false, false);
                    AddWearInfo(wornTop.EquipId, 0);
                }
                Dress wornBottom = UserData.Instance().DressCloneData.FirstOrDefault(c => c.DressType == "2004" && c.DressFlag == 1);
                if (wornBottom != null)
                {
                    wornBottom.DressFlag = 0;
                    if (cells.ContainsKey(wornBottom.EquipId + "") && cells[wornBottom.EquipId + ""].FindChild("Selected") != null)
                    {
                        cells[wornBottom.EquipId + ""].FindChild("Selected").gameObject.SetActive(false);
                    }
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, wornBottom.DressCode, false, true);
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, wornBottom.DressCode, false, false);
                    AddWearInfo(wornBottom.EquipId, 0);
                }
            }
            // Type 2003 or 2004 takes off a worn 2002 the same way; a worn 2004 stays on when a
            // 2003 goes on.
            if (data.DressType == "2003" || data.DressType == "2004") {
                //裙子跟上衣不共存
                Dress wornDress = UserData.Instance().DressCloneData.FirstOrDefault(c => c.DressType == "2002" && c.DressFlag == 1);
                if (wornDress != null)
                {
                    wornDress.DressFlag = 0;
                    if (cells.ContainsKey(wornDress.EquipId + "") && cells[wornDress.EquipId + ""].FindChild("Selected") != null)
                    {
                        cells[wornDress.EquipId + ""].FindChild("Selected").gameObject.SetActive(false);
                    }
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, wornDress.DressCode, false, true);
                    CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, wornDress.DressCode, false, false);
                    AddWearInfo(wornDress.EquipId, 0);
                }
            }

            // The new dress is marked, flagged, recorded as on and put on both models.
            obj.transform.FindChild("Selected").gameObject.SetActive(true);
            data.DressFlag = 1;
            AddWearInfo(data.EquipId,1);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, data.DressCode, true, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, data.DressCode, true, false);
        }
        else {
            // A worn dress of mustTypes cannot be taken off, only swapped by choosing another of
            // the same type.
            if (mustTypes.Contains(data.DressType)) {
                return;
            }
            obj.transform.FindChild("Selected").gameObject.SetActive(false);
            data.DressFlag = 0;
            AddWearInfo(data.EquipId, 0);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("DR").gameObject, data.DressCode, false, true);
            CharaterHelper.ChangeDress(playerGameOjbect.transform.FindChild("UL").gameObject, data.DressCode, false, false);
        }
    }
    /// <summary>
    /// Keeps one pending change per EquipId. A new EquipId is added with the flag. For an existing
    /// entry the dress from GetDress is checked: if it already has the requested flag the entry is
    /// removed, as the two changes cancel, otherwise the entry's Type becomes the flag.
    /// </summary>
    private void AddWearInfo(int equipId,int flag) {
        DressWearInfo info = dressWearInfos.FirstOrDefault(c=>c.EquipId == equipId);
        if (info == null)
        {
            dressWearInfos.Add(new DressWearInfo() { EquipId = equipId, Type = flag });
        }
        else {
            Dress dress = UserData.Instance().GetDress(equipId);
            if (dress.DressFlag == flag)
            {
                dressWearInfos.Remove(info);
            }
            else {
                info.Type = flag;
            }
        }
    }

    /// <summary>
    /// Toggles one sale entry per EquipId with Num 1, so a stack of 3 copies loses one copy per
    /// confirmed sale.
    /// </summary>
    private void ChooseRecoveyClothes(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        if (param == null)
        {
            return;
        }
        Dress data = param.data as Dress;
        if (data == null)
        {
            return;
        }
        DressRecoverInfo info = dressRecoverInfos.FirstOrDefault(c => c.EquipId == data.EquipId);
        if (info == null)
        {
            dressRecoverInfos.Add(new DressRecoverInfo() { EquipId = data.EquipId, Num = 1, DressCode = data.DressCode });
            obj.transform.FindChild("Selected").gameObject.SetActive(true);
        }
        else {
            dressRecoverInfos.Remove(info);
            obj.transform.FindChild("Selected").gameObject.SetActive(false);
        }
        ChangeRecoveryNum();

    }

    /// <summary>
    /// Sums DressSellPrice once per marked entry, without Num: entries selling for 50 and 30 show
    /// 80. The red dot shows the number of entries and hides at zero.
    /// </summary>
    private void ChangeRecoveryNum()
    {
        int n = 0;
        foreach (DressRecoverInfo info in dressRecoverInfos)
        {
            RuleDressBase dress = RuleData.GetInstance().GetDressBase(info.DressCode);
            n += dress.DressSellPrice;
        }
        Transform sum = transform.FindChild("Wardrobe").FindChild("downDialog").FindChild("Sum");
        sum.GetComponentInChildren<UILabel>().text = n + "";
        Transform headView = transform.FindChild("Wardrobe").FindChild("downDialog").FindChild("Recover").FindChild("RedCircle");
        if (dressRecoverInfos == null || dressRecoverInfos.Count == 0)
        {
            headView.gameObject.SetActive(false);
        }
        else
        {
            headView.gameObject.SetActive(true);
            headView.GetComponentInChildren<UILabel>().text = dressRecoverInfos.Count+ "";
        }
    }
    /**
     * 切换玩家视角正面
     * */
    private void ChangePlayerUL(GameObject obj)
    {
        // Does nothing while UL already shows. Otherwise the right button is tinted grey (150) and
        // the left white, and UL replaces DR.
        if (!fore)
        {
            return;
        }
        rightBtn.GetComponent<UISprite>().color = SceneSingleInstance.GetInstance().GetColor(150, 150, 150, 255);
        leftBtn.GetComponent<UISprite>().color = SceneSingleInstance.GetInstance().GetColor(255, 255, 255, 255);
        fore = false;
        playerGameOjbect.transform.FindChild("DR").gameObject.SetActive(false);
        playerGameOjbect.transform.FindChild("UL").gameObject.SetActive(true);
        // Each time UL is shown its Animator gets hide and walk off and idel on.
        Animator anim = playerGameOjbect.transform.FindChild("UL").GetComponent<Animator>();
        anim.SetBool("hide", false);
        anim.SetBool("walk", false);
        anim.SetBool("idel", true);
    }
    /**
     * 切换玩家视角背面
     * */
    private void ChangePlayerDR(GameObject obj)
    {
        // Does nothing while DR already shows; otherwise the tints swap back and DR replaces UL,
        // without touching any Animator.
        if (fore)
        {
            return;
        }
        leftBtn.GetComponent<UISprite>().color = SceneSingleInstance.GetInstance().GetColor(150, 150, 150, 255);
        rightBtn.GetComponent<UISprite>().color = SceneSingleInstance.GetInstance().GetColor(255, 255, 255, 255);
        fore = true;
        playerGameOjbect.transform.FindChild("DR").gameObject.SetActive(true);
        playerGameOjbect.transform.FindChild("UL").gameObject.SetActive(false);

    }
}
