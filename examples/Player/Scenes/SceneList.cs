// The scene list of the build, in build order (the code's level numbers: LoadLevel(0) is GameTips, level 2 is Main).
// Each scene's builder is in its own file: the scene's root objects and the game scripts on them, nothing else.
using UnityEngine;

public static partial class SceneList
{
    public static void Register()
    {
        Engine.AddScene("GameTips", GameTipsScene);
        Engine.AddScene("Start", StartScene);
        Engine.AddScene("Main", MainScene);
        Engine.AddScene("CreatePlayer", CreatePlayerScene);
        Engine.AddScene("World", WorldScene);
        Engine.AddScene("ClothesShop", ClothesShopScene);
        Engine.AddScene("Farm", FarmScene);
        Engine.AddScene("Fishing", FishingScene);
        Engine.AddScene("Travel", TravelScene);
        Engine.AddScene("RoleScreenShot", RoleScreenShotScene);
        Engine.AddScene("guochang", GuochangScene);
    }
}
