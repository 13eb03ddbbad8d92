// The prefabs of the area Reward (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void RewardPrefabs()
    {
        // A festival panel's grid (the first UIGrid below it) holds a cell for each day of the sign-in calendar
        // (seven) or a row for each top-up tier (three) (DoubleEggsManager.OpenChristmasPanel, OpenNewYearPanel).
        void Grid(GameObject panel, int cells) => panel.transform.Find("Grid").gameObject.AddComponent<UIGrid>().transform.GetChild(cells - 1);
        Engine.AddPrefab("Prefab/UI/DoubleEggs/SpringSign", p => Grid(p, 7));
        Engine.AddPrefab("Prefab/UI/DoubleEggs/SpringBuy", p => Grid(p, 3));

        // The gashapon screen (MainView.EggClick). Its five parts come first: the code shows and hides children 1-4,
        // child 3 the prize panel with its back button (GashaponManager.Start, gashaponsTargetClick, OnAndOFFGashapon).
        // Children 1 and 2 are the machine list's scroll view and the carousel (gashapons): hidden while a prize panel is
        // open (gashaponsTargetClick), the carousel then stops choosing the machine (ScrollViewAnimation.Update,
        // ScrollObject.State).
        Engine.AddPrefab("Prefab/UI/Gashapon/Gashapon", p =>
        {
            foreach (string part in new[] { "Child0", "scrollView", "gashapons", "Child3", "Child4" })
                p.transform.Find(part);
            GashaponManager gashapon = p.AddComponent<GashaponManager>();
            // The machine list: a vertical grid of five rows, laid out, whose heights are the carousel's reference
            // heights (GashaponManager.InitGashaponItems; ScrollObject.Start, State).
            UIGrid machines = gashapon.grid.AddComponent<UIGrid>();
            machines.arrangement = UIGrid.Arrangement.Vertical;
            machines.transform.GetChild(4);
            machines.Reposition();
            // The list scrolls: a drag on a machine row (the five and the extra ones, InitGashaponItems) moves the scroll view,
            // and the carousel picks the machine it brings to the centre (GashaponManager.DestroyItems; ScrollObject.State).
            gashapon.scrollView.gameObject.AddComponent<UIScrollView>();
            foreach (Transform row in machines.transform) row.gameObject.AddComponent<UIDragScrollView>();
            gashapon.gashaponItems.AddComponent<UIDragScrollView>();
            // The prize panel: its first grid, then sixteen slots, each a picture and a grid of three stars
            // (GashaponManager.gashaponsTargetClick).
            Transform slots = gashapon.gashaponRight.transform.GetChild(1).GetChild(0);
            slots.gameObject.AddComponent<UIGrid>();
            for (int i = 0; i < 16; i++)
            {
                slots.Find("slot" + i).gameObject.AddComponent<UITexture>();
                slots.Find("slot" + i + "/stars").gameObject.AddComponent<UIGrid>().transform.GetChild(2);
            }
        });

        // The prize wheel (MainView.TurntableClick). Its first part holds the Center button (RotaryManager.Start).
        Engine.AddPrefab("Prefab/UI/Rotary/Rotary", p =>
        {
            p.transform.GetChild(0);
            RotaryManager rotary = p.AddComponent<RotaryManager>();
            // The wheel's eight prizes DZP001..008, the first one first, each a sprite and a label; DZPSprites are the
            // sectors from 0 degrees on (RotaryManager.ChangeMiddleItem, ResetMiddle, MiddleItemInit).
            string[] prizes = { "50", "5000", "100", "服饰", "1000", "200", "2000", "家具" };
            rotary.DZPSprites = new UISprite[8];
            for (int i = 0; i < 8; i++)
            {
                UISprite prize = rotary.DZPSprites[i] = rotary.middle.Find("DZP00" + (i + 1)).gameObject.AddComponent<UISprite>();
                prize.spriteName = "Rotary_" + prize.name;
                prize.transform.GetChild(0).gameObject.AddComponent<UILabel>().text = prizes[i];
            }
            // The wheel's animation events (RotaryResponse.cs) reach this manager.
            rotary.middle.gameObject.AddComponent<RotaryResponse>();
        });

        // The task view's five star chests, each with its label (TaskView.LoadStarBar).
        Engine.AddPrefab("Prefab/UI/Task/Mission", p =>
        {
            for (int i = 1; i <= 5; i++)
                p.transform.Find("Top/TopBack/GiftSlider/Gift_" + i + "/Label").gameObject.AddComponent<UILabel>();
        });
    }
}
