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
        Editor(ui.transform.Find("BuildingEditor"));

        GameObject room = Engine.Root("GenerateRoom");
        GenerateRoom generateRoom = room.AddComponent<GenerateRoom>();
        generateRoom.buildClone = BuildPrefab();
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

    /// <summary>
    /// The build prefab GenerateRoom.buildClone holds (a prefab, not a scene object: PlayerOP.Start disables its object's
    /// script, and a copy of a disabled script would not start): the front sprite "sprites" and the back one "sprites_BM",
    /// each with the figure's spot "mc" and an overlay, and the event bubble's place "qipao". The radius of its tap
    /// collider picks the edit ring (PlayerOP.CreateCircle).
    /// </summary>
    private static GameObject BuildPrefab()
    {
        GameObject build = Resources.Load<GameObject>(SceneSingleInstance.GetInstance().RoomObject + "Build");
        if (build.GetComponents<PlayerOP>().Length == 0)
        {
            build.transform.Find("sprites").gameObject.AddComponent<CircleCollider2D>().radius = 1f;
            foreach (string side in new[] { "sprites", "sprites_BM" })
            {
                build.transform.Find(side).gameObject.AddComponent<SpriteRenderer>();
                build.transform.Find(side + "/mc");
                build.transform.Find(side + "/" + side + "_2").gameObject.AddComponent<SpriteRenderer>();
            }
            build.transform.Find("qipao");
            build.AddComponent<PlayerOP>();
        }
        return build;
    }

    /// <summary>
    /// The house editor's bar: the category tabs (Bottom_buttons names each tab sprite after its RuleBuildType BigType), the
    /// sub-category bar (SliderController over Labels/Label_1..6) and the furniture list (BuildGrid in a scroll view); the
    /// last two open when a tab is chosen.
    /// </summary>
    private static void Editor(Transform editor)
    {
        Transform buttons = editor.Find("Bottom_UI/Buttons");
        foreach (string tab in new[] { "furniture", "electric", "decoration", "wallpaper", "walldecoration" })
        {
            GameObject sprite = buttons.Find(tab + "/Sprite").gameObject;
            sprite.AddComponent<UISprite>();
            sprite.transform.Find("Label").gameObject.AddComponent<UILabel>();
        }
        buttons.gameObject.AddComponent<Bottom_buttons>();
        Transform tec = editor.Find("Bottom_UI/Button_Tec");
        tec.Find("Buttons_Tab").gameObject.AddComponent<UISprite>();
        for (int i = 1; i <= 6; i++) tec.Find("Labels/Label_" + i).gameObject.AddComponent<UILabel>();
        tec.gameObject.AddComponent<SliderController>();
        tec.gameObject.SetActive(false);
        Transform list = editor.Find("Furniture");
        list.Find("Scroll View").gameObject.AddComponent<UIScrollView>();
        list.Find("Scroll View/Grid").gameObject.AddComponent<UIGrid>();
        list.Find("Scroll View/Grid").gameObject.AddComponent<BuildGrid>();
        list.gameObject.SetActive(false);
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
