// The scene "Travel": the world maps (named by RuleMap.MCode) seen by the main camera, and TravelManager on UI Root
// with a tip per map (named code + "Tip") and the map detail panel (TravelManager.CreateMap).
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneList
{
    private static void TravelScene()
    {
        Engine.Root("Main Camera").AddComponent<Camera>();
        GameObject world = Engine.Root("Map");
        GameObject ui = Engine.Root("UI Root");
        var maps = new List<Transform>();
        var tips = new List<Transform>();
        foreach (string code in new[] { "MAP001", "MAP002", "MAP003" })
        {
            maps.Add(world.transform.Find(code));
            tips.Add(ui.transform.Find(code + "Tip"));
        }
        // The map panel prefab's order grid is its first UIGrid (TravelManager.OrderNextClick names its path).
        ui.transform.Find("mapGameObject/left/Scroll View/Grid").gameObject.AddComponent<UIGrid>();
        TravelManager travel = ui.AddComponent<TravelManager>();
        // The saved scene held the maps and their tips, in step (TravelManager.Start).
        travel.maps = maps;
        travel.uiTips = tips;
    }
}
