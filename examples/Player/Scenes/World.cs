// The scene "World": the island with the players (MainView on UI Root), the houses, the camera and its drag, the floor
// grid the figures walk on, and the tutorial.
using System.Reflection;
using UnityEngine;

public static partial class SceneList
{
    private static void WorldScene()
    {
        GameObject ui = Engine.Root("UI Root");
        // The festival icon (Main/JinDan) asks for the golden egg at its start, before MainView hides it.
        ui.transform.Find("Main/JinDan").gameObject.AddComponent<DoubleEggsManager>();
        MainView main = ui.AddComponent<MainView>();
        // The houses on the island (TeachManager finds them by name).
        main.house = Engine.Root("Houses").transform;
        // The figure prefab: FishingView.ShowFishInfo loads the player prefab from Prefab/Player/Player_35.
        main.playerPrefab = Resources.Load<GameObject>("Prefab/Player/Player_35");
        // The finger hint has a holder of its own on the interface (ShowFinger shows and moves the finger's parent).
        main.finger = ui.transform.Find("Finger/finger").gameObject.AddComponent<Animation>();
        // The menu's way back, bound in the editor on the property bar that ShowRight(false) shows: a tap shows the menu
        // (Right) and hides the bar, as ShowRight(true) does.
        GameObject property = ui.transform.Find("Main/Property").gameObject;
        UIButton back = property.AddComponent<UIButton>();
        back.onClick.Add(new EventDelegate(() => ui.transform.Find("Right").gameObject.SetActive(true)));
        back.onClick.Add(new EventDelegate(() => property.SetActive(false)));

        GameObject camera = Engine.Root("Main Camera");
        camera.AddComponent<Camera>();
        // It stands where a Unity scene camera stands, in front of the island: WorldDrag eases it between positions with
        // Vector3.Slerp (WorldDrag.LateUpdate).
        camera.transform.position = new Vector3(0, 0, -10);
        // The drag moves this camera; the ground layers follow it.
        camera.AddComponent<WorldDrag>()._Camera = camera.transform;
        camera.AddComponent<WorldGroundMove>();

        WorldPathFinding path = Engine.Root("WorldPathFinding").AddComponent<WorldPathFinding>();
        // The floor grid (floorPointList) is scene data that InitFloor made; it is made as the scene loads. Its tile
        // markers (ttt) are not shown.
        path.ttt = path.transform.Find("ttt").gameObject;
        path.ttt.SetActive(false);
        typeof(WorldPathFinding).GetMethod("InitFloor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(path, null);

        Engine.Root("TeachManager").AddComponent<TeachManager>();
    }
}
