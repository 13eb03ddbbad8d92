// The scene "Fishing": FishingView on "FishingWorld" (its buttons, platforms and path grid below it), FishDrag on the camera.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneList
{
    private static void FishingScene()
    {
        Engine.Root("UI Root");
        // PlayerHUD places the names through Camera.main; FishDrag pans and zooms that camera (its _Camera in the saved scene).
        GameObject camera = Engine.Root("Main Camera");
        camera.AddComponent<FishDrag>()._Camera = camera.AddComponent<Camera>();
        GameObject world = Engine.Root("FishingWorld");
        WorldPathFinding path = world.transform.Find("WorldPathFinding").gameObject.AddComponent<WorldPathFinding>();
        path.floorPointList = Floor(path);
        // Until the player sits down the saved scene showed no fishing buttons (ChangeOperBtn shows them).
        foreach (string button in new[] { "OperBtns/Start", "OperBtns/Cue", "OperBtns/shougan", "Bait" }) world.transform.Find(button).gameObject.SetActive(false);
        // The message box's text list wrote into its label (set in the saved scene).
        world.transform.Find("Message").gameObject.AddComponent<UITextList>().textLabel = world.transform.Find("Message/Label").gameObject.AddComponent<UILabel>();
        FishingView view = world.AddComponent<FishingView>();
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

    /// <summary>The walkable grid the saved scene held for a WorldPathFinding (its floorPointList): Width x Height free
    /// cells laid out as its GetPoint reads them, as its InitFloor lays them out.</summary>
    private static List<Point> Floor(WorldPathFinding path)
    {
        var floor = new List<Point>();
        int flo = 200;
        for (int y = 0; y < path.Height; y++, flo += 5)
        {
            for (int x = 0; x < path.Width; x++, flo++)
            {
                floor.Add(new Point { X = -path.posX + x * path.posWidth, Y = -path.posY - path.posHeight * y, floor = flo, iPoint = new IPoint(x, y) });
            }
        }
        return floor;
    }
}
