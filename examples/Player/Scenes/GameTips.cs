// The scene "GameTips" (level 0, the boot scene): GameTips forwards to Start.
using UnityEngine;

public static partial class SceneList
{
    private static void GameTipsScene()
    {
        Engine.Root("GameTips").AddComponent<GameTips>();
    }
}
