// The scene "World". For now only what the account jobs need to arrive there; the World issue fills it.
using UnityEngine;

public static partial class SceneList
{
    private static void WorldScene()
    {
        Engine.Root("UI Root");
    }
}
