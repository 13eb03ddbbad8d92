// The scene "Farm": the farm of SceneSingleInstance.farmInfo (FarmRoom), its edit bar (FarmBottomButtons, FarmSlider,
// FarmBuildGrid) and the scene's GameSingleInstance. CreatUI.ffffff (Main) loads the farm and starts the cloud to it.
using UnityEngine;

public static partial class SceneList
{
    private static void FarmScene()
    {
        GameObject ui = Engine.Root("UI Root");
        // Shown by FarmRoom when needed: the picker (plants, fertilisers, friends), the visitor panel and the farm log.
        foreach (string hidden in new[] { "PlantManage", "SubView", "ComContent" }) ui.transform.Find(hidden).gameObject.SetActive(false);
        // The farm log (FarmRoom.FarmDiaryButton): a text list, ComContent's first child, writing into its label.
        UITextList log = ui.transform.Find("ComContent/TextList").gameObject.AddComponent<UITextList>();
        log.textLabel = log.gameObject.AddComponent<UILabel>();
        // The edit bar: a button per build category, named by its RuleBuildType.BigType (the farm's is 6), and beside it
        // the tab of its sub-types (Labels) over the list of the owned builds (FurnitureScrollView).
        Transform edit = ui.transform.Find("Edit");
        edit.Find("BottomButtons/6").gameObject.AddComponent<UISprite>();
        edit.Find("BottomButtons").gameObject.AddComponent<FarmBottomButtons>();
        Transform tab = edit.Find("Button_Tec");
        for (int i = 0; i < 3; i++) tab.Find("Labels/" + i).gameObject.AddComponent<UILabel>();
        Transform list = tab.Find("FurnitureScrollView/Scroll View");
        list.gameObject.AddComponent<UIScrollView>();
        FarmBuildGrid grid = list.Find("Grid").gameObject.AddComponent<FarmBuildGrid>();
        // Its cells were prefabs: made here as blank prefabs, as wired children of the grid they would go with its items.
        grid.buildCell = Resources.Load<GameObject>("buildCell");
        grid.buildIdleCell = Resources.Load<GameObject>("buildIdleCell");
        grid.landIdleCell = Resources.Load<GameObject>("landIdleCell");
        grid.BackButton = tab.Find("Back");
        tab.gameObject.AddComponent<FarmSlider>();
        Camera camera = Engine.Root("Main Camera").AddComponent<Camera>();
        FarmRoom room = Engine.Root("FarmRoom").AddComponent<FarmRoom>();
        // The guide grid shows only while a build is edited (PlayerOption.SetWallAndFloorLine).
        room.transform.Find("GuidesFile").gameObject.SetActive(false);
        room.UIRoot = ui.transform;
        room.plantManage = ui.transform.Find("PlantManage");
        // A seed item's Lock marker shows only on the locked seed offered as a preview (FarmRoom.LandClick).
        room.transform.Find("PlantItem/Lock").gameObject.SetActive(false);
        // One sprite an obstacle type, indexed by OType - 1 (ObstacleInit); the art is missing, the entries blank.
        room.obstacleSprites = new Sprite[6];
        // The build prefab: a PlayerOP over its front sprite (child 0, the collider taps reach), back sprite (child 1;
        // SceneSingleInstance.SetBuildInfo) and bubble place. Its root holds no other script, so a plot without a seed answers no Param
        // (FarmRoom.LandClick), which a blank root would make up. Kept below a hidden holder, as a prefab is not in the scene.
        Transform prefabs = Engine.Root("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        room.buildClone = new GameObject("buildClone");
        room.buildClone.transform.parent = prefabs;
        room.buildClone.AddComponent<PlayerOP>();
        prefabs.Find("front").parent = room.buildClone.transform;
        prefabs.Find("back").parent = room.buildClone.transform;
        // The event bubble's place (SceneSingleInstance.SetBuildInfo sets its position).
        prefabs.Find("qipao").parent = room.buildClone.transform;
        room.buildClone.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
        // The radius of its tap collider picks the edit ring (PlayerOP.CreateCircle), as the house's build prefab does.
        room.buildClone.transform.GetChild(0).gameObject.AddComponent<CircleCollider2D>().radius = 1f;
        // The front sprite's first child is the figure's spot (SetBuildInfo places it).
        room.buildClone.transform.GetChild(0).Find("mc");
        // Its inspector held the farm's room, editor and camera; the house's walking player, friend and room mover are not
        // on the farm (a blank object would give it ones that start without a player to show).
        GameSingleInstance single = new GameObject("GameSingleInstance").AddComponent<GameSingleInstance>();
        single.generateRoom = room;
        single.playerOption = single.gameObject.AddComponent<PlayerOption>();
        single._camera = camera;
        single.cameraEventMask = camera.gameObject.AddComponent<CameraEventMask>();
        Engine.Root("FarmManager").AddComponent<FarmManager>();
    }
}
