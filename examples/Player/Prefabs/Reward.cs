// The prefabs of the area Reward (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void RewardPrefabs()
    {
    }
}
