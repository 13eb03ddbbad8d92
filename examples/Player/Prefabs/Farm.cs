// The prefabs of the area Farm (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void FarmPrefabs()
    {
        // G8, the barn (FarmRoom.OpenStoreHouse): a slot per produce of RuleFarmOutput (three, FarmRoom.cs:702), each a
        // sprite in the list its UICenterOnChild centres (:699), with the produce's picture and its count below it (:703, :707).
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
        // The sale of a slot's produce: its quantity starts at 1 (FarmRoom.cs:720 reads it; :715 prices one).
        Engine.AddPrefab("Prefab/UI/Farm/PlantDeal", deal => deal.transform.Find("Content/Middle/Input/Label").gameObject.AddComponent<UILabel>().text = "1");
    }
}
