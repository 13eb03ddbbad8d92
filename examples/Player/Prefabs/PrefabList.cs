// The prefab list: for each prefab the game loads with Resources.Load, the game scripts its prefab held and the children
// its code counts, indexes or expects preset, in the plainest form that lets the code run, and nothing else. The engine
// applies a path's content to the blank prefab whenever it is loaded. Each area's prefabs are in a file of their own.
using UnityEngine;

public static partial class PrefabList
{
    public static void Register()
    {
        AlertPrefabs();
        AccountPrefabs();
        PayPrefabs();
        FishingPrefabs();
        HousePrefabs();
        ClothesPrefabs();
        DiaryPrefabs();
        FarmPrefabs();
        TravelPrefabs();
        RewardPrefabs();
    }
}
