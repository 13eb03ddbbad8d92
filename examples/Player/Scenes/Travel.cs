// The scene "Travel": its root objects and their game scripts (to be filled by the issue of its area).
using UnityEngine;

public static partial class SceneList
{
    private static void TravelScene()
    {
    }
}
