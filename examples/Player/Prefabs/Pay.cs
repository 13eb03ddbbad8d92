// The prefabs of the area Pay (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void PayPrefabs()
    {
        // F1: the diamond shop (MainView.cs:406, BuildClickFunc.cs:235, GoldView.cs:133) lists its packs from DiamondView.Start.
        Engine.AddPrefab("Prefab/Charge/Charge_Diamond", p => p.AddComponent<DiamondView>());
        // F1: the amount picker of an unlimited pack (DiamondView.cs:173 reads its InputView).
        Engine.AddPrefab("Prefab/Charge/InputMoney", p => p.AddComponent<InputView>());
        // F2: the gold shop (MainView.cs:415, BuildClickFunc.cs:243) lists its packs from GoldView.Start.
        Engine.AddPrefab("Prefab/Charge/Charge_Coin", p => p.AddComponent<GoldView>());
        // F3: the code view (MainView.cs:587): its button is bound to BuildClickFunc.ActiveReward (BuildClickFunc.cs:250),
        // a script within the prefab (a prefab's binding reaches no other), which reads the view's input field.
        Engine.AddPrefab("Prefab/Charge/Exchange", p =>
        {
            p.AddComponent<BuildClickFunc>();
            p.transform.Find("Input").gameObject.AddComponent<UIInput>();
        });
    }
}
