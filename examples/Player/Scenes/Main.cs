// The scene "Main": the house (own or visited) and its editor. GenerateRoom lays out the room and its builds, GameSingleInstance
// holds the scene's parts, PlayerOption edits builds; the owner and the visitor figures; the UI's inspector-bound scripts.
using UnityEngine;

public static partial class SceneList
{
    private static void MainScene()
    {
        GameObject camera = Engine.Root("Main Camera");
        Camera cam = camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        camera.AddComponent<CameraEventMask>();
        // TouchCamera moves the camera it sits on.
        camera.AddComponent<TouchCamera>().camera = cam;

        GameObject ui = Engine.Root("UI Root");
        ui.AddComponent<Command>();
        ui.AddComponent<CreatUI>();
        ui.AddComponent<BuildClickFunc>();
        // The room's first panel, its buttons, and the photo button, hidden while a room photo is taken
        // (Command.ChangeSceneToRoomShot, RoomScreenShot.ClosedShotModel; SceneAdapter.OnLevelWasLoaded hides child 0).
        ui.transform.Find("main_buttons");
        ui.transform.Find("button1");
        PrefabList.EditBar(ui.transform.Find("BuildingEditor"), "Furniture");
        // The bar's back button: its editor-bound handlers close the bar and give the room back to the editor (the room
        // takes taps, builds move); choosing a build runs them (BuildGrid.BuildPress).
        Transform bar = ui.transform.Find("BuildingEditor/Bottom_UI/Button_Tec");
        UIButton back = bar.Find("Sprite").gameObject.AddComponent<UIButton>();
        back.onClick.Add(new EventDelegate(() => ui.GetComponent<BuildClickFunc>().Back(bar.gameObject)));
        back.onClick.Add(new EventDelegate(bar.GetComponent<SliderController>().ResetLabelColor));

        GameObject room = Engine.Root("GenerateRoom");
        GenerateRoom generateRoom = room.AddComponent<GenerateRoom>();
        generateRoom.buildClone = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().RoomObject + "Build");
        // The guide grids, the floor's first, the walls' second; shown while a build is edited (PlayerOption.SetWallAndFloorLine).
        room.transform.Find("GuidesFile/Floor");
        room.transform.Find("GuidesFile/Wall");
        room.transform.Find("GuidesFile").gameObject.SetActive(false);
        // The room's extension areas 1..20, hidden until bought (GenerateRoom.InitFloor) or offered (ExtendTipsInit).
        for (int area = 1; area <= 20; area++) room.transform.Find("floorFile/RoomFloors/" + area).gameObject.SetActive(false);

        GameObject single = Engine.Root("GameSingleInstance");
        GameSingleInstance gsi = single.AddComponent<GameSingleInstance>();
        // The room camera: builds are dragged in its view, edit mode hides the figures from it.
        gsi._camera = cam;
        single.AddComponent<PlayerOption>();
        single.AddComponent<RoomMove>();
        single.AddComponent<EventManager>();

        gsi.player = Figure("Player", true);
        gsi.friend = Figure("Friend", false);
        // The visitor figure is shown only in a visited house (GenerateRoom.LoadRoomInfo).
        gsi.friend.gameObject.SetActive(false);
    }

    /// <summary>A house figure: front ("DR") and back ("UL") rigs with their animators, the bubble's place, the help heart.</summary>
    private static PlayerMove Figure(string name, bool owner)
    {
        GameObject figure = Engine.Root(name);
        PlayerMove move = figure.AddComponent<PlayerMove>();
        move.Owner = owner;
        move.animator_FM = figure.transform.Find("DR").gameObject.AddComponent<Animator>();
        move.animator_BM = figure.transform.Find("UL").gameObject.AddComponent<Animator>();
        move.playerAnima = figure.AddComponent<PlayerAnimationContraller>();
        figure.transform.Find("qipao");
        // The two coin sprites of a collected event (ShowGold); the art is not here, so they are blank.
        move.goldSprite = new Sprite[2];
        return move;
    }
}
