// The prefabs of the area Farm (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void FarmPrefabs()
    {
        // The barn (FarmRoom.OpenStoreHouse): a slot per produce of RuleFarmOutput (three), each a
        // sprite in the list its UICenterOnChild centres, with the produce's picture and its count below it.
        Engine.AddPrefab("Prefab/UI/Farm/StoreHouse", store =>
        {
            Transform list = store.transform.Find("Scroll View");
            list.gameObject.AddComponent<UICenterOnChild>();
            for (int i = 0; i < 3; i++)
            {
                Transform slot = list.Find("Grid/" + i);
                slot.gameObject.AddComponent<UISprite>();
                slot.Find("Sprite").gameObject.AddComponent<UI2DSprite>();
                slot.Find("Count").gameObject.AddComponent<UILabel>();
            }
        });
        // The sale of a slot's produce: its quantity starts at 1 (FarmRoom.OpenStoreHouse reads it and prices one).
        Engine.AddPrefab("Prefab/UI/Farm/PlantDeal", deal => deal.transform.Find("Content/Middle/Input/Label").gameObject.AddComponent<UILabel>().text = "1");
    }
}
