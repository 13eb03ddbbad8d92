// The prefabs of the area Reward (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void RewardPrefabs()
    {
        // J2, J3: a festival panel's grid (the first UIGrid below it) holds a cell for each day of the sign-in calendar
        // (seven) or a row for each top-up tier (three) (DoubleEggsManager.cs:67-70, :129-132).
        void Grid(GameObject panel, int cells) => panel.transform.Find("Grid").gameObject.AddComponent<UIGrid>().transform.GetChild(cells - 1);
        Engine.AddPrefab("Prefab/UI/DoubleEggs/SpringSign", p => Grid(p, 7));
        Engine.AddPrefab("Prefab/UI/DoubleEggs/SpringBuy", p => Grid(p, 3));

        // J4: the gashapon screen (MainView.cs:569). Its five parts come first: the code shows and hides children 1-4,
        // child 3 the prize panel with its back button (GashaponManager.cs:69, :91, :384-400). Children 1 and 2 are the
        // machine list's scroll view and the carousel (gashapons): hidden while a prize panel is open (:89-90), the
        // carousel then stops choosing the machine (ScrollViewAnimation.cs:35-38, ScrollObject.cs:213-216).
        Engine.AddPrefab("Prefab/UI/Gashapon/Gashapon", p =>
        {
            foreach (string part in new[] { "Child0", "scrollView", "gashapons", "Child3", "Child4" })
                p.transform.Find(part);
            GashaponManager gashapon = p.AddComponent<GashaponManager>();
            // The machine list: a vertical grid of five rows, laid out, whose heights are the carousel's reference
            // heights (GashaponManager.cs:322-337, :354-358; ScrollObject.cs:85, :126).
            UIGrid machines = gashapon.grid.AddComponent<UIGrid>();
            machines.arrangement = UIGrid.Arrangement.Vertical;
            machines.transform.GetChild(4);
            machines.Reposition();
            // The list scrolls: a drag on a machine row (the five and the extra ones, :330) moves the scroll view, and the
            // carousel picks the machine it brings to the centre (GashaponManager.cs:417; ScrollObject.cs:212-216).
            gashapon.scrollView.gameObject.AddComponent<UIScrollView>();
            foreach (Transform row in machines.transform) row.gameObject.AddComponent<UIDragScrollView>();
            gashapon.gashaponItems.AddComponent<UIDragScrollView>();
            // The prize panel: its first grid, then sixteen slots, each a picture and a grid of three stars
            // (GashaponManager.cs:102-134).
            Transform slots = gashapon.gashaponRight.transform.GetChild(1).GetChild(0);
            slots.gameObject.AddComponent<UIGrid>();
            for (int i = 0; i < 16; i++)
            {
                slots.Find("slot" + i).gameObject.AddComponent<UITexture>();
                slots.Find("slot" + i + "/stars").gameObject.AddComponent<UIGrid>().transform.GetChild(2);
            }
        });

        // J5: the prize wheel (MainView.cs:579). Its first part holds the Center button (RotaryManager.cs:39).
        Engine.AddPrefab("Prefab/UI/Rotary/Rotary", p =>
        {
            p.transform.GetChild(0);
            RotaryManager rotary = p.AddComponent<RotaryManager>();
            // The wheel's eight prizes DZP001..008, the first one first, each a sprite and a label; DZPSprites are the
            // sectors from 0 degrees on (RotaryManager.cs:95-117, :172-180, :191-213).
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

        // J7: the task view's five star chests, each with its label (taskview.cs:92).
        Engine.AddPrefab("Prefab/UI/Task/Mission", p =>
        {
            for (int i = 1; i <= 5; i++)
                p.transform.Find("Top/TopBack/GiftSlider/Gift_" + i + "/Label").gameObject.AddComponent<UILabel>();
        });
    }
}
