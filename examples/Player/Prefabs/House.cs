// The prefabs of the area House (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void HousePrefabs()
    {
        // The build prefab GenerateRoom.buildClone holds (the Main scene loads it): the front sprite "sprites" and the
        // back one "sprites_BM", each with the figure's spot "mc" and an overlay, and the event bubble's place "qipao"
        // (SceneSingleInstance.SetBuildInfo). The radius of its tap collider picks the edit ring (PlayerOP.CreateCircle).
        Engine.AddPrefab("Prefab/RoomObject/Build", build =>
        {
            build.transform.Find("sprites").gameObject.AddComponent<CircleCollider2D>().radius = 1f;
            foreach (string side in new[] { "sprites", "sprites_BM" })
            {
                build.transform.Find(side).gameObject.AddComponent<SpriteRenderer>();
                build.transform.Find(side + "/mc");
                build.transform.Find(side + "/" + side + "_2").gameObject.AddComponent<SpriteRenderer>();
            }
            build.transform.Find("qipao");
            build.AddComponent<PlayerOP>();
        });

        // The edit ring on the selected build, with its controls; child 3 is the turn, which wall items lose
        // (PlayerOP.CreateCircle, Circle_Adapter.Start).
        foreach (string ring in new[] { "circle_1", "circle_2", "circle_3" })
            Engine.AddPrefab("Prefab/UI/" + ring, circle =>
            {
                foreach (string control in new[] { "circle_move", "circle_sure", "circle_close", "circle_turn" }) circle.transform.Find(control);
                circle.AddComponent<Circle_Adapter>();
            });

        // The building shop (the OpenBuildShop of MainView, BuildClickFunc, BuildGrid and FarmBuildGrid): the bar
        // the editor has, its list Furniture_2 (SliderController.LabelPress), the preview and its second layer
        // (ShopView.Preview), the gold and diamond counts (ShopView.LoadInfo).
        Engine.AddPrefab("Prefab/UI/BuildingShop", shop =>
        {
            EditBar(shop.transform, "Furniture_2");
            shop.transform.Find("previewImg/Sprite").gameObject.AddComponent<UI2DSprite>();
            shop.transform.Find("previewImg").gameObject.AddComponent<UI2DSprite>();
            shop.transform.Find("goldLab").gameObject.AddComponent<UILabel>();
            shop.transform.Find("moneyLab").gameObject.AddComponent<UILabel>();
            // ShopView.Show fills the bar's tabs and sub-tabs (its fields are wired to the bar's scripts).
            shop.AddComponent<ShopView>();
        });
        // A goods cell: its name and price labels, its chosen mark off (BuildGrid.LoadGoods, ChooseGoods).
        Engine.AddPrefab("Prefab/UI/Shop/BuildGoods", cell =>
        {
            cell.transform.Find("nameLab").gameObject.AddComponent<UILabel>();
            cell.transform.Find("priceLab").gameObject.AddComponent<UILabel>();
            cell.transform.Find("selected").gameObject.SetActive(false);
        });

        // The furniture sale panel (the inspector-bound CreatUI.CreateUIObj opens it; no code loads it, so its path is
        // its own): its tabs Label_1..6 (BuildRecover.Start, TitleClick), the count of chosen pieces off, the coin total at 0
        // (BuildClick), and the row it adds per five pieces (RecoverLineInit).
        Engine.AddPrefab("Prefab/UI/BuildRecover", panel =>
        {
            BuildRecover recover = panel.AddComponent<BuildRecover>();
            for (int i = 1; i <= 6; i++) recover.titleLabels.Find("Label_" + i).gameObject.AddComponent<UILabel>();
            recover.redCircle.gameObject.SetActive(false);
            recover.coinLabel.text = "0";
            // The row is a prefab of its own; wiring by field name made one in the panel.
            Object.DestroyImmediate(recover.recoverLine);
            recover.recoverLine = Resources.Load<GameObject>("Prefab/UI/BuildRecoverLine");
        });
        // A row: five slots, each a widget (the icon's parent, BuildRecover.RecoverLineInit) over its in-use mark, its icon as
        // child 1 (BuildClick) and its chosen mark, both marks off (RecoverLineInit, BuildClick).
        Engine.AddPrefab("Prefab/UI/BuildRecoverLine", line =>
        {
            for (int i = 0; i < 5; i++)
            {
                Transform slot = line.transform.Find("Slot" + i);
                slot.gameObject.AddComponent<UISprite>();
                slot.Find("statuImg").gameObject.SetActive(false);
                slot.Find("Icon").gameObject.AddComponent<UITexture>();
                slot.Find("Selected").gameObject.SetActive(false);
            }
        });

        // An extension tip, tapped on its collider two levels down, which names the area three levels up
        // (GenerateRoom.ExtendTipsInit); the extension dialog, closed by its panel (ExtendTipsInit).
        Engine.AddPrefab("Prefab/RoomObject/ExtendTips", tips => tips.transform.Find("Tip/Button").gameObject.AddComponent<CircleCollider2D>());
        Engine.AddPrefab("Prefab/UI/Room/RoomExtendUI", dialog => dialog.AddComponent<UIPanel>());

        // The room photo view (Command.ChangeSceneToRoomShot, SceneAdapter.OnLevelWasLoaded): children 0, 2 and 3 are hidden
        // round the capture (RoomScreenShot.StartShot), the white flash has a layer of its own, shown only while the photo is
        // taken (CaptureScreenshot); then the photo dialog.
        Engine.AddPrefab("Prefab/UI/PhotoShot/PhotoShot", view =>
        {
            view.transform.GetChild(3);
            Transform flash = view.transform.Find("Flash");
            flash.gameObject.SetActive(false);
            RoomScreenShot shot = view.AddComponent<RoomScreenShot>();
            // Wiring by field name made a white and a dialog of their own; the dialog is a prefab of its own.
            Object.DestroyImmediate(shot.white.gameObject);
            shot.white = flash.Find("white").gameObject.AddComponent<UISprite>();
            Object.DestroyImmediate(shot.dialog);
            shot.dialog = Resources.Load<GameObject>("Prefab/UI/PhotoShot/dialog");
        });
        // The photo dialog (RoomScreenShot.dialog, RoleScreenShot.dialog; an inspector reference, here under a
        // path of its own), whose buttons call ShotDialog: its
        // frame (child 0) sized to the photo, the photo, and the save button, the frame's child 1 (RoomScreenShot.TweenAlphaCallBack).
        Engine.AddPrefab("Prefab/UI/PhotoShot/dialog", dialog =>
        {
            Transform frame = dialog.transform.GetChild(0);
            frame.gameObject.AddComponent<UISprite>();
            frame.Find("Photo").gameObject.AddComponent<UITexture>();
            frame.Find("Save").gameObject.AddComponent<UIButton>();
            dialog.AddComponent<ShotDialog>();
        });
    }

    /// <summary>
    /// The house editor's bar (the Main scene's) and the building shop's: the category tabs (Bottom_buttons names each
    /// tab sprite after its category), the sub-category bar (SliderController over Labels/Label_1..6) and the list (BuildGrid
    /// in a scroll view); the last two open when a tab is chosen.
    /// </summary>
    internal static void EditBar(Transform root, string list)
    {
        Transform buttons = root.Find("Bottom_UI/Buttons");
        foreach (string tab in new[] { "furniture", "electric", "decoration", "wallpaper", "walldecoration" })
        {
            GameObject sprite = buttons.Find(tab + "/Sprite").gameObject;
            sprite.AddComponent<UISprite>();
            sprite.transform.Find("Label").gameObject.AddComponent<UILabel>();
        }
        buttons.gameObject.AddComponent<Bottom_buttons>();
        Transform tec = root.Find("Bottom_UI/Button_Tec");
        tec.Find("Buttons_Tab").gameObject.AddComponent<UISprite>();
        for (int i = 1; i <= 6; i++) tec.Find("Labels/Label_" + i).gameObject.AddComponent<UILabel>();
        tec.gameObject.AddComponent<SliderController>();
        tec.gameObject.SetActive(false);
        Transform grid = root.Find(list + "/Scroll View/Grid");
        grid.parent.gameObject.AddComponent<UIScrollView>();
        grid.gameObject.AddComponent<UIGrid>();
        grid.gameObject.AddComponent<BuildGrid>();
        grid.parent.parent.gameObject.SetActive(false);
    }
}
