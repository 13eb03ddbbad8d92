// The scene "RoleScreenShot" (the role photo booth): RoleScreenShot on UI Root with its background and pose tabs, the
// player's character, and SaveResponse, which the device answers when the photo is saved to the gallery.
using System.Linq;
using UnityEngine;

public static partial class SceneList
{
    private static void RoleScreenShotScene()
    {
        GameObject ui = Engine.Root("UI Root");
        // StartShot hides the panels at children 1 and 2 and blocks the shot button at 2/1/0.
        ui.transform.GetChild(2);
        // The white flash has a panel of its own, shown only while the photo is taken (RoleScreenShot.CaptureScreenshot2).
        Transform flash = ui.transform.Find("Flash");
        flash.gameObject.SetActive(false);
        RoleScreenShot shot = ui.AddComponent<RoleScreenShot>();
        shot.white = flash.Find("white").gameObject.AddComponent<UISprite>();
        // The photo dialog is a prefab (the prefab list's).
        shot.dialog = Resources.Load<GameObject>("Prefab/UI/PhotoShot/dialog");
        // The tab buttons are told apart by their names (RoleScreenShot.RoleScreenShotButtonClick).
        shot.button_1 = ui.transform.Find("Button_1").gameObject.AddComponent<UISprite>();
        shot.button_2 = ui.transform.Find("Button_2").gameObject.AddComponent<UISprite>();
        // The saved scene held six backgrounds and sixteen poses: buttons named 1.. in con_1's and con_2's grids,
        // each with its highlight marker, the first one lit (RoleScreenShot.backgrounds, animations).
        shot.backs = new Sprite[6];
        shot.backgrounds = Markers(ui.transform.Find("con_1/Scroll View/Grid"), 6);
        shot.animations = Markers(ui.transform.Find("con_2/Scroll View/Grid"), 16);
        ui.AddComponent<SaveResponse>();
        Engine.Root("Player");
    }

    private static Transform[] Markers(Transform grid, int count)
    {
        Transform[] markers = Enumerable.Range(1, count).Select(n => grid.Find(n + "/Selected")).ToArray();
        foreach (Transform marker in markers.Skip(1)) marker.gameObject.SetActive(false);
        return markers;
    }
}
