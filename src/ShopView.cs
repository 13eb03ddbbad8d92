/*
 * Shop screen. Start requests shop data with action 1, wires the Purchase button and loads every
 * building sprite; Preview shows the picked item, BuyBuild asks for confirmation and ConfirmBuy
 * sends the purchase. Replies come back through callbacks: ShowType waits 0.4 s before Show passes
 * the type stored by ChooseType to the bottom buttons and slider, and BuyCallBack refreshes the
 * gold and money labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopView : MonoBehaviour
{
    public Bottom_buttons BottomButtons;
    public SliderController SliderController;

    /// <summary>
    /// Sprites from all the building folders in one list; Preview finds its images here by sprite
    /// name.
    /// </summary>
    List<Sprite> buildingSprites;

    ShopInfo shopInfo;

    int chosenBigType;
    int chosenSubType;

    // Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();

        ShopService.CtosAction(1, string.Empty, string.Empty, ShowType);

        UIEventListener.Get(transform.FindChild("Purchase").gameObject).onClick = BuyBuild;
        buildingSprites = Resources.LoadAll<Sprite>("MeiSheng_Material/Buildings").ToList();

        for (int i = 2; i < 10; i++)
        {
            buildingSprites.AddRange(Resources.LoadAll<Sprite>("MeiSheng_Material/Buildings_" + i).ToList());
        }

        buildingSprites.AddRange(Resources.LoadAll<Sprite>("MeiSheng_Material/Buildings_QD_1").ToList());
        buildingSprites.AddRange(Resources.LoadAll<Sprite>("MeiSheng_Material/Buildings_QD_2").ToList());
        buildingSprites.AddRange(Resources.LoadAll<Sprite>("MeiSheng_Material/Buildings_QD_3").ToList());

        LoadInfo();
    }

    private void LoadInfo()
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (var label in labels)
        {
            if (label.name == "goldLab")
            {
                label.text = UserData.Instance().OwnerInfo.Player.PlayerGold + string.Empty;
            }
            if (label.name == "moneyLab")
            {
                label.text = UserData.Instance().OwnerInfo.Player.PlayerMoney + string.Empty;
            }
        }
    }

    public void Preview(ShopInfo info)
    {
        shopInfo = info;
        string bCode = info.ItemCode;
        // Some item codes are not sprite names themselves, so they are mapped to the name of their
        // first image; for example "QD1001" becomes "QD1001_1_1". Other codes are used as they
        // are.
        if (bCode == "QD1001")
            bCode = "QD1001_1_1";
        if (bCode == "QD1002")
            bCode = "QD1002_1";
        if (bCode == "QD1003")
            bCode = "QD1003_1";
        if (bCode == "QD1004")
            bCode = "QD1004_1";
        if (bCode == "QD1005")
            bCode = "QD1005_1";
        if (bCode == "QD1006")
            bCode = "QD1006_1";
        if (bCode == "QD1007")
            bCode = "QD1007_1";
        if (bCode == "QD1008")
            bCode = "QD1008_1";
        if (bCode == "QD1009")
            bCode = "QD1009_1";
        if (bCode == "QD1010")
            bCode = "QD1010_1";
        if (bCode == "QD1011")
            bCode = "QD1011_1";
        if (bCode == "QD1012")
            bCode = "QD1012_1_1";
        if (bCode == "QD1013")
            bCode = "QD1013_1";
        if (bCode == "QD1014")
            bCode = "QD1014_1";
        if (bCode == "QD2002")
            bCode = "QD2002_1";
        if (bCode == "QD2006")
            bCode = "QD2006_1";
        UI2DSprite texture = transform.FindChild("previewImg").GetComponent<UI2DSprite>();
        texture.sprite2D = buildingSprites
            .FirstOrDefault(c => c.name == bCode);
        texture.MakePixelPerfect();
        NGUITools.AddChild(gameObject, texture);

        // Items of type "2_2_3" have a second layer named after the code plus "_2", for example
        // "QD1001_1_1_2". For every other type that layer is cleared, so an earlier preview does
        // not remain.
        if (info.TypeCode == "2_2_3")
        {
            UI2DSprite texture2 = transform.FindChild("previewImg/Sprite").GetComponent<UI2DSprite>();
            texture2.sprite2D = buildingSprites
                .FirstOrDefault(c => c.name == bCode + "_2");
            texture2.MakePixelPerfect();
        }
        else
        {
            UI2DSprite texture2 = transform.FindChild("previewImg/Sprite").GetComponent<UI2DSprite>();
            texture2.sprite2D = null;
        }
    }

    public void BuyBuild(GameObject obj)
    {
        if (shopInfo == null)
            return;
        // The price shown is SpeciaPrice when IsSpecial is 1 and BuySprice otherwise, and the
        // currency word depends on whether BuyType is 1.
        AlertHelper.ShowAlert("您确认要花费" + (shopInfo.IsSpecial == 1 ? shopInfo.SpeciaPrice : shopInfo.BuySprice) + (shopInfo.BuyType == 1 ? "金币" : "钻石") + " \n 购买选中的物品吗？", ConfirmBuy, null);
    }

    private void ConfirmBuy()
    {
        if (shopInfo == null)
        {
            AlertHelper.CloseAlert();
            return;
        }
        List<string> list = new List<string>();
        list.Add(shopInfo.ItemCode);
        // Action 3 takes the item codes as a JSON list, here holding one item.
        ShopService.CtosAction(3, JsonHelper.ToJson(list), string.Empty, BuyCallBack);
    }

    public void ChooseType(int bigType, int subType)
    {
        chosenBigType = bigType;
        chosenSubType = subType;
    }
    private void ShowType(object obj)
    {
        // Show is called by name, so renaming it breaks this call.
        Invoke("Show", 0.4f);
    }
    private void BuyCallBack(object obj)
    {
        LoadInfo();
    }

    private void Show()
    {
        // chosenBigType arrives one-based and is made zero-based for BottomButtons, clamped at 0.
        chosenBigType = chosenBigType - 1;
        if (chosenBigType < 0)
        {
            chosenBigType = 0;
        }
        // Show lowers the stored value in place, so calling Show again without a new ChooseType
        // lowers it once more, stopping at 0.
        BottomButtons.ShowType(chosenBigType);
        SliderController.ShowSub(chosenSubType);
    }
}
