// The prefabs of the area Pay (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void PayPrefabs()
    {
        // The diamond shop (MainView.BuyMoney, BuildClickFunc.BuyMoney, GoldView.ShowPayView) lists its packs from DiamondView.Start.
        Engine.AddPrefab("Prefab/Charge/Charge_Diamond", p => p.AddComponent<DiamondView>());
        // The amount picker of an unlimited pack (DiamondView.Buy reads its InputView).
        Engine.AddPrefab("Prefab/Charge/InputMoney", p => p.AddComponent<InputView>());
        // The gold shop (MainView.BuyGold, BuildClickFunc.BuyGold) lists its packs from GoldView.Start.
        Engine.AddPrefab("Prefab/Charge/Charge_Coin", p => p.AddComponent<GoldView>());
        // The code view (MainView.ActiveCodeClick): its button is bound to BuildClickFunc.ActiveReward,
        // a script within the prefab (a prefab's binding reaches no other), which reads the view's input field.
        Engine.AddPrefab("Prefab/Charge/Exchange", p =>
        {
            p.AddComponent<BuildClickFunc>();
            p.transform.Find("Input").gameObject.AddComponent<UIInput>();
        });
    }
}
