// The prefabs of the area House (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void HousePrefabs()
    {
    }
}
