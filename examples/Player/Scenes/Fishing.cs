// The scene "Fishing": FishingView on "FishingWorld" (its buttons, platforms and path grid below it), FishDrag on the camera.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class SceneList
{
    private static void FishingScene()
    {
        GameObject ui = Engine.Root("UI Root");
        // PlayerHUD places the names through Camera.main; FishDrag pans and zooms that camera (its _Camera in the saved scene).
        GameObject camera = Engine.Root("Main Camera");
        camera.AddComponent<FishDrag>()._Camera = camera.AddComponent<Camera>();
        GameObject world = Engine.Root("FishingWorld");
        WorldPathFinding path = world.transform.Find("WorldPathFinding").gameObject.AddComponent<WorldPathFinding>();
        // The floor grid (floorPointList) is scene data that InitFloor made, as in World; its tile markers (ttt) are not shown.
        path.ttt = path.transform.Find("ttt").gameObject;
        path.ttt.SetActive(false);
        typeof(WorldPathFinding).GetMethod("InitFloor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(path, null);
        // Until the player sits down the saved scene showed no fishing buttons (ChangeOperBtn shows them).
        foreach (string button in new[] { "OperBtns/Start", "OperBtns/Cue", "OperBtns/shougan", "Bait" }) world.transform.Find(button).gameObject.SetActive(false);
        // The message box's text list wrote into its label (set in the saved scene).
        world.transform.Find("Message").gameObject.AddComponent<UITextList>().textLabel = world.transform.Find("Message/Label").gameObject.AddComponent<UILabel>();
        FishingView view = world.AddComponent<FishingView>();
        // The finger hint has a holder of its own on the interface (ShowFinger shows and moves the finger's parent).
        view.finger = ui.transform.Find("Finger/finger").gameObject.AddComponent<Animation>();
        // The saved scene held the ten platforms "site_N" along the water's edge (the grid's last row) and their art (absent).
        view.sites = new List<Transform>();
        view.siteSprites = new List<Sprite>();
        for (int n = 1; n <= 10; n++)
        {
            Transform site = world.transform.Find("sites/site_" + n);
            site.position = new Vector3(-path.posX + 3 * n + 0.5f, -path.posY - path.posHeight * (path.Height - 0.5f), 0);
            view.sites.Add(site);
        }
    }
}
