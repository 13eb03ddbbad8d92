// The prefabs of the area Fishing (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void FishingPrefabs()
    {
        // H1: the fishing window (MainView.cs:387, :520) joins from its JoinFishing (JoinFishing.cs:3).
        Engine.AddPrefab("Prefab/UI/Fishing/FishingStart", p => p.AddComponent<JoinFishing>());
        // H1: the number pad JoinFishing.JoinSearch opens (JoinFishing.cs:46): its SelectNumView, and its keys 1..10 under
        // Down/Line1 and Down/Line2, each labelled with its digit (SelectNumView.cs:64 reads the key's label).
        Engine.AddPrefab("Prefab/UI/Fishing/Select_Num", p =>
        {
            for (int n = 1; n <= 10; n++)
                p.transform.Find((n < 6 ? "Down/Line1/" : "Down/Line2/") + n + "/Label").gameObject.AddComponent<UILabel>().text = (n % 10).ToString();
            p.AddComponent<SelectNumView>();
        });
    }
}
