// The prefabs of the area Fishing (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void FishingPrefabs()
    {
        // The fishing window (MainView.OpenFishingWin, EntryFishing) joins from its JoinFishing.
        Engine.AddPrefab("Prefab/UI/Fishing/FishingStart", p => p.AddComponent<JoinFishing>());
        // The number pad JoinFishing.JoinSearch opens: its SelectNumView, and its keys 1..10 under
        // Down/Line1 and Down/Line2, each labelled with its digit (SelectNumView.SelectNum reads the key's label).
        Engine.AddPrefab("Prefab/UI/Fishing/Select_Num", p =>
        {
            for (int n = 1; n <= 10; n++)
                p.transform.Find((n < 6 ? "Down/Line1/" : "Down/Line2/") + n + "/Label").gameObject.AddComponent<UILabel>().text = (n % 10).ToString();
            p.AddComponent<SelectNumView>();
        });
    }
}
