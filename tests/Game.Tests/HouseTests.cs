// The house jobs, and the rules and error paths they rest on.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds server-side state through State and Register, drives the client through UI
/// clicks or the components' own methods, then checks both the client's UserData and the server's
/// records. Settle and EndTransition are called after actions that cross a request or a scene
/// change, and the assertions come after them.
/// </summary>
public class HouseTests : GameTest
{
    /// <summary>
    /// Every test reads the same singleton, so a test's changes to its lists and flags are seen by
    /// the next call in that test.
    /// </summary>
    private static GameSingleInstance GSI => GameSingleInstance.GetInstance();

    /// <summary>The account's potted plant (a new player's stored build), placed in the house at the cell.</summary>
    private GameServer.Build PlacePlant(string account, int x, int y)
    {
        Register(account);
        // First throws if the registered account has no build of type 3002, so Register must have
        // given the account one.
        GameServer.Build plant = State.FindByCode(account).Builds.First(b => b.BuildType == 3002);
        // BuildFlag 1 marks a build as placed in the house, and 0 as kept in store. The tests
        // below assert exactly these two values after placing, storing and clearing.
        plant.BuildFlag = 1;
        plant.StartX = x;
        plant.StartY = y;
        return plant;
    }

    /// <summary>Signs in (tutorial done), then the World's button: the own house (Main/House) or a random one (line3/Friend).</summary>
    private void EnterHouse(string button = "Main/House")
    {
        Enter();
        UICamera.Click(Find("UI Root/" + button));
        // Settle comes before EndTransition, so the click's requests finish before the scene
        // change is run out.
        Settle();
        EndTransition();
    }

    private const string RandomHouse = "Right/Sprite/Container/Grid/line3/Friend";

    /// <summary>Edit mode (the edit button, the inspector-bound Command.EditModel), then the editor's tab, sub-tab and first furniture cell.</summary>
    private static void PlaceFromEditor(string tab, string label)
    {
        // EditModel is called directly rather than through a click.
        Find("UI Root").GetComponent<Command>().EditModel();
        UICamera.Click(Find("UI Root/BuildingEditor/Bottom_UI/Buttons/" + tab));
        Settle();
        UICamera.Click(Find("UI Root/BuildingEditor/Bottom_UI/Button_Tec/Labels/" + label));
        Settle();
        // Only the first cell in the furniture grid is clicked, so the item placed is whichever
        // the tab and sub-tab list first.
        UICamera.Click(Find("UI Root/BuildingEditor/Furniture/Scroll View/Grid/BuildCell(Clone)"));
        Settle();
    }

    /// <summary>
    /// Returns the client object drawn for a build id. The tests treat a null result as "not
    /// drawn".
    /// </summary>
    private static PlayerOP Op(int buildId) => GSI.GetBuildOp(buildId);

    [Fact]
    public void EnterOwnHouseFetchesChangedBuilds()
    {
        Enter();
        // The plant is placed on the server after Enter has signed in, so the client's copy is
        // stale until it is fetched again.
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        // The builds changed since sign-in (a save or a reward sets this: PlayerOption.SaveBuilding, SyncRewardInfo).
        UIStatus.BuildChange = true;
        UIStatus.LoadOwner = false;
        UICamera.Click(Find("UI Root/Main/House"));
        Settle();
        // A BuildFlag of 1 in the client's data proves the builds were fetched again on entry,
        // because the client was signed in before the plant was placed.
        Assert.Equal(1, UserData.Instance().GetBuild(plant.BuildId).BuildFlag);
        Assert.False(UIStatus.BuildChange);
        // The fetch clears BuildChange and sets LoadOwner, so a later entry with no change does
        // not fetch again.
        Assert.True(UIStatus.LoadOwner);
        Assert.Equal("Main", SSI.SceneName);
    }

    [Fact]
    public void LoadHouseDrawsThePlacedBuilds()
    {
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        EnterHouse();
        PlayerOP op = Op(plant.BuildId);
        // The build is drawn at the world point of its cell (5, 6) on floor index 0. Only x and y
        // are compared.
        Assert.Equal(GSI.generateRoom.getBuildPosition(5, 6, 0).x, op.transform.position.x);
        Assert.Equal(GSI.generateRoom.getBuildPosition(5, 6, 0).y, op.transform.position.y);
        Assert.Single(GSI.game_Transforms);
        // In the owner's house the owner buttons are shown, and the visit button and the friend's
        // figure are hidden.
        Assert.True(GSI.generateRoom.ownerBtns.activeSelf);
        Assert.False(GSI.generateRoom.visitBtn.activeSelf);
        Assert.False(GSI.friend.gameObject.activeSelf);
    }

    [Fact]
    public void EditModeLetsATapSelectABuild()
    {
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        EnterHouse();
        GameObject sprite = Op(plant.BuildId).transform.Find("sprites").gameObject;
        UICamera.Click(sprite);
        // Outside edit mode a tap on a build's sprite makes no ring and leaves the guides hidden.
        Assert.Null(Find("Circle"));
        Assert.False(GSI.generateRoom.GuidesFile.gameObject.activeSelf);
        Command command = Find("UI Root").GetComponent<Command>();
        command.EditModel();
        Assert.True(GSI.buildingEditor);
        // roomMove.flag is off while the editor is open, and QuitEditModel turns it back on.
        Assert.False(GSI.roomMove.flag);
        // Entering edit mode leaves BuildCloneData with as many entries as the owner's build list.
        Assert.Equal(UserData.Instance().OwnerInfo.BuildList.Count, UserData.Instance().BuildCloneData.Count);
        UICamera.Click(sprite);
        // In edit mode the same tap puts a "Circle" ring under the tapped build's PlayerOP. The
        // first guide child becomes visible.
        Assert.Same(Op(plant.BuildId), Find("Circle").GetComponentInParent<PlayerOP>());
        Assert.True(GSI.generateRoom.GuidesFile.GetChild(0).gameObject.activeInHierarchy);
        command.QuitEditModel();
        Assert.False(GSI.buildingEditor);
        Assert.True(GSI.roomMove.flag);
        Assert.False(GSI.generateRoom.GuidesFile.gameObject.activeSelf);
    }

    [Fact]
    public void PlaceMoveTurnAndStoreFurniture()
    {
        EnterHouse();
        Build plant = UserData.Instance().OwnerInfo.BuildList.First(b => b.BuildType == 3002);
        PlaceFromEditor("decoration/3", "Label_2");
        // The first item on this tab is the stored plant, so placing it flips the plant's
        // BuildFlag to 1. It also adds one pending entry of Type 2 to buildInfos.
        Assert.Equal(1, plant.BuildFlag);
        Assert.Equal(2, GSI.buildInfos.Single().Type);

        Transform ring = Find("Circle").transform;
        UICamera.Click(ring.Find("circle_turn").gameObject);
        // One tap on the turn handle sets RotationType to 2.
        Assert.Equal(2, plant.RotationType);

        // A drag on the ring's move handle leaves the build on the grid point under the pointer: here cell (0, 2).
        Program.Drag(ring.Find("circle_move").gameObject, new Vector2(640, 360), new Vector2(150, -60));
        // After the move and the turn, the plant still has a single buildInfos entry. That entry
        // carries the new cell and rotation.
        Assert.Equal((0, 2), (plant.StartX, plant.StartY));
        Assert.Equal((0, 2, 2), (GSI.buildInfos.Single().X, GSI.buildInfos.Single().Y, GSI.buildInfos.Single().RotationType));

        UICamera.Click(ring.Find("circle_close").gameObject);
        Settle();
        // Closing through the ring stores the plant again. BuildFlag returns to 0, the same
        // entry's Type becomes 3, and the drawn object is removed.
        Assert.Equal(0, plant.BuildFlag);
        Assert.Equal(3, GSI.buildInfos.Single().Type);
        Assert.Empty(GSI.game_Transforms);
    }

    [Fact]
    public void ATurnThatDoesNotFitAndASmallItemOnATable()
    {
        Register("demo1");
        GameServer.PlayerData me = State.FindByCode("demo1");
        GameServer.Build bed = State.AddBuild(me, "JJ1003");
        (bed.BuildFlag, bed.StartX, bed.StartY) = (1, 1, 13);
        GameServer.Build table = State.AddBuild(me, "JJ1001");
        (table.BuildFlag, table.StartX, table.StartY, table.EnableCoverEd) = (1, 6, 6, 1);
        GameServer.Build plant = me.Builds.First(b => b.BuildType == 3002);
        (plant.BuildFlag, plant.AttachmentBuildId, plant.IsObstacles) = (1, table.BuildId, 0);
        EnterHouse();
        Find("UI Root").GetComponent<Command>().EditModel();

        // The 2x3 bed in rows 0-1 has no room turned (3x2): it keeps its cells, under its own id.
        UICamera.Click(Op(bed.BuildId).transform.Find("sprites").gameObject);
        Settle();
        UICamera.Click(Find("Circle/circle_turn"));
        // Both corner cells still hold state 1 and the bed's id after the turn, so the refused
        // turn freed none of its cells.
        Assert.All(new[] { Cell(1, 13), Cell(0, 15) }, c => Assert.Equal((1, bed.BuildId), (c.State, c.CoverBuildID)));

        // A tap collider of the default radius (0.5) gets the small ring; closing stores the plant and takes it away.
        GameObject plantSprite = Op(plant.BuildId).transform.Find("sprites").gameObject;
        plantSprite.GetComponent<CircleCollider2D>().radius = 0.5f;
        UICamera.Click(plantSprite);
        Settle();
        UICamera.Click(Find("Circle/circle_close"));
        Settle();
        Assert.Null(Op(plant.BuildId));
        // Unity's overloaded == is true for a destroyed object even while the C# reference is not
        // null, so Assert.Null would not work here.
        Assert.True(plantSprite == null);
    }

    [Fact]
    public void SaveLayoutKeepsItOnTheServer()
    {
        EnterHouse();
        PlaceFromEditor("decoration/3", "Label_2");
        Build plant = UserData.Instance().OwnerInfo.BuildList.First(b => b.BuildType == 3002);
        Find("UI Root").GetComponent<Command>().SavaBuildings();
        Settle();
        GameServer.Build saved = State.FindByCode("demo1").Builds.Single(b => b.BuildId == plant.BuildId);
        // After SavaBuildings, the server's copy of the plant has the placed flag and the same
        // cell as the client.
        Assert.Equal((1, plant.StartX, plant.StartY), (saved.BuildFlag, saved.StartX, saved.StartY));
        // Saving empties the pending buildInfos list, sets BuildChange for the next entry, and
        // removes the ring.
        Assert.Empty(GSI.buildInfos);
        Assert.True(UIStatus.BuildChange);
        Assert.Null(Find("Circle"));
    }

    [Fact]
    public void ClearThenResetTheLayout()
    {
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        EnterHouse();
        Find("UI Root").GetComponent<Command>().EditModel();
        // ClearBuildings only asks for confirmation. The work happens after okBtn is clicked.
        Find("UI Root").GetComponent<CreatUI>().ClearBuildings();
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        Assert.Empty(GSI.game_Transforms);
        Assert.Equal(0, UserData.Instance().GetBuild(plant.BuildId).BuildFlag);
        // Clearing stores every drawn build. Each build gets a Type 3 entry in buildInfos, looked
        // up here by the plant's id.
        Assert.Equal(3, GSI.buildInfos.Single(i => i.BuildId == plant.BuildId).Type);

        // ResetBuildings brings the layout back to how it was on entering edit mode: the plant is
        // placed and drawn again.
        Find("UI Root").GetComponent<CreatUI>().ResetBuildings();
        Settle();
        Assert.Equal(1, UserData.Instance().GetBuild(plant.BuildId).BuildFlag);
        Assert.NotNull(Op(plant.BuildId));
    }

    /// <summary>The building shop (the inspector-bound BuildClickFunc.OpenBuildShop), open on its first tab and sub-tab (tables), the
    /// item's goods cell (BuildGrid.ChooseGoods → ShopView.Preview), Purchase, and the confirmation.</summary>
    private static void Buy(string code)
    {
        Find("UI Root").GetComponent<BuildClickFunc>().OpenBuildShop();
        Transform goods = Find("BuildShop").transform.Find("Furniture_2/Scroll View/Grid");
        // The goods grid fills after the shop opens, so the click waits until it has children.
        // Otherwise First would find no cell.
        Assert.True(RunUntil(() => goods.childCount > 0));
        // Each goods cell carries a ShopInfo in its Param data. First throws if no cell has the
        // given item code.
        UICamera.Click(goods.Cast<Transform>().First(c => ((ShopInfo)c.GetComponent<Param>().data).ItemCode == code).gameObject);
        UICamera.Click(Find("BuildShop/Purchase"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
    }

    [Fact]
    public void BuyFurnitureInTheBuildingShop()
    {
        EnterHouse();
        Buy("JJ1001");
        Build bought = UserData.Instance().OwnerInfo.BuildList.Single(b => b.BuildCode == "JJ1001");
        // A bought item arrives stored, with BuildFlag 0, and the server's build list also holds
        // its id.
        Assert.Equal(0, bought.BuildFlag);
        Assert.Contains(State.FindByCode("demo1").Builds, b => b.BuildId == bought.BuildId);
        // Buying JJ1001 takes gold from 1000 down to 840. The client's gold then matches the
        // server's.
        Assert.Equal(1000 - 160, P.PlayerGold);
        Assert.Equal(P.PlayerGold, State.FindByCode("demo1").Player.PlayerGold);
    }

    [Fact]
    public void SellFurniture()
    {
        EnterHouse();
        int plant = UserData.Instance().OwnerInfo.BuildList.First(b => b.BuildType == 3002).BuildId;
        // The panel's button (the inspector-bound CreatUI.CreateUIObj with the panel's prefab).
        Find("UI Root").GetComponent<CreatUI>().CreateUIObj(Resources.Load<GameObject>("Prefab/UI/BuildRecover"), Find("UI Root"), new Vector3(0, 40, 0));
        Settle();
        BuildRecover recover = GameObject.FindObjectOfType<BuildRecover>();
        Assert.Equal(new Vector3(0, 40, 0), recover.transform.localPosition);
        // The sell panel's item is found by a UITexture named JJ3002, and its parent object is
        // clicked to select it.
        UICamera.Click(recover.GetComponentsInChildren<UITexture>().First(t => t.name == "JJ3002").transform.parent.gameObject);
        // Selecting the plant shows "20" on the coin label, and the sale below raises gold from
        // 1000 to 1020.
        Assert.Equal("20", recover.coinLabel.text);
        recover.RecoverButtonClick();
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        Assert.Equal(1020, P.PlayerGold);
        // The sale removes the build from both the client's list and the server's list.
        Assert.DoesNotContain(UserData.Instance().OwnerInfo.BuildList, b => b.BuildId == plant);
        Assert.DoesNotContain(State.FindByCode("demo1").Builds, b => b.BuildId == plant);
    }

    /// <summary>The extension tips (the inspector-bound GenerateRoom.ExtendButtonInit), the first one's tip and its dialog's Sure.</summary>
    private static void BuyExtension()
    {
        GSI.generateRoom.ExtendButtonInit();
        // Only the first area's tip is clicked, so this buys area 1.
        UICamera.Click(Find("GenerateRoom/floorFile/RoomFloors/1/ExtendTips/Tip/Button"));
        UICamera.Click(Find("UI Root/RoomExtendUI(Clone)/BackGround/Sure"));
        Settle();
    }

    [Fact]
    public void BuyARoomExtension()
    {
        EnterHouse();
        BuyExtension();
        // The purchase sets RoomArea to "1" on both sides, takes 500 gold on the server, and shows
        // floor 1.
        Assert.Equal("1", P.RoomArea);
        Assert.Equal("1", State.FindByCode("demo1").Player.RoomArea);
        Assert.Equal(1000 - 500, State.FindByCode("demo1").Player.PlayerGold);
        Assert.True(Find("GenerateRoom/floorFile/RoomFloors/1").activeSelf);
    }

    [Fact]
    public void VisitARandomHouse()
    {
        GameServer.Build plant = PlacePlant("neighbour", 4, 4);
        EnterHouse(RandomHouse);
        // The random visit loads the neighbour's data into FriendInfo. The neighbour's placed
        // plant is drawn.
        Assert.Equal(State.FindByCode("neighbour").Player.PlayerId, UserData.Instance().FriendInfo.Player.PlayerId);
        Assert.NotNull(Op(plant.BuildId));
        // In someone else's house the visit button and the friend's figure are shown.
        Assert.True(GSI.generateRoom.visitBtn.activeSelf);
        Assert.True(GSI.friend.gameObject.activeSelf);
    }

    [Fact]
    public void AVisitedHouseShowsItsOwnersExtensions()
    {
        Register("neighbour");
        State.FindByCode("neighbour").Player.RoomArea = "2";
        Register("demo1");
        State.FindByCode("demo1").Player.RoomArea = "1";
        // The visitor owns area 1 and the owner owns area 2. The floors shown follow the owner's
        // RoomArea, not the visitor's.
        EnterHouse(RandomHouse);
        Transform areas = Find("GenerateRoom/floorFile/RoomFloors").transform;
        Assert.True(areas.Find("2").gameObject.activeSelf);
        Assert.False(areas.Find("1").gameObject.activeSelf);
    }

    [Fact]
    public void VisitAFriendsHouseFromTheirCard()
    {
        Register("friend");
        Enter();
        int friend = State.FindByCode("friend").Player.PlayerId;
        // The card of the friend's figure in World.
        UICamera.Click(Find("Player_" + friend));
        GameObject card = Find("UI Root/Friend_Dialog(Clone)");
        // Child "1" of the card's grid is the button that enters the friend's house. FriendId is
        // set to the friend's player id.
        UICamera.Click(card.transform.Find("Grid/1").gameObject);
        EndTransition();
        Assert.Equal(friend, UserData.Instance().FriendInfo.Player.PlayerId);
        Assert.Equal(friend, UIStatus.FriendId);
        Assert.True(GSI.generateRoom.visitBtn.activeSelf);
    }

    [Fact]
    public void CollectARoomEvent()
    {
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        EnterHouse();
        EventModel e = UserData.Instance().EventData.Single();
        // Entering the house creates one event for the placed plant. Its code equals the plant's
        // McCode, and the same object is attached to the plant's PlayerOP.
        Assert.Equal(plant.McCode, e.EventCode);
        PlayerOP op = Op(plant.BuildId);
        Assert.Same(e, op.BuildEvent);
        // The event is collected by clicking the first child of the build's "qipao" object. The
        // gold arrives after a request, hence RunUntil.
        UICamera.Click(op.transform.Find("qipao").GetChild(0).gameObject);
        Assert.True(RunUntil(() => P.PlayerGold == 1000 + GameServer.EventHandler.Gold));
        // Collecting marks the server's event complete and detaches it from the build.
        Assert.Equal(1, State.Events.Single().IsComplete);
        Assert.Null(op.BuildEvent);
        Engine.RunFor(5);
        // After five more units of run, the player's "gold" child is active.
        Assert.True(GSI.player.transform.Find("gold").gameObject.activeSelf);
    }

    [Fact]
    public void TheFiguresIdleWanderAndShowTheirCard()
    {
        PlacePlant("neighbour", 4, 4);
        EnterHouse(RandomHouse);
        // The friend's behaviour is scheduled by Invoke under the name "StartAI".
        Assert.True(GSI.friend.IsInvoking("StartAI"));
        UICamera.Click(GSI.friend.gameObject);
        Assert.Equal("neighbour", Find("Friend_Dialog(Clone)").transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UILabel>().text);
    }

    /// <summary>The fingers down for one frame: their screen points and phases.</summary>
    private static void Fingers(params (float x, TouchPhase phase)[] fingers)
    {
        // Every finger is at screen height 360. Only x and phase vary, and the touches last for
        // the one frame that Engine.Frame runs.
        Input.touches = fingers.Select(f => new Touch { position = new Vector2(f.x, 360), phase = f.phase }).ToArray();
        Engine.Frame();
    }

    [Fact]
    public void APinchThenOneFingerPansFromWhereThatFingerIs()
    {
        EnterHouse();
        Camera cam = Find("Main Camera").GetComponent<Camera>();
        float x = cam.transform.position.x;
        // Two fingers start at x 540 and 740 and move apart to 500 and 780, a pinch. Then the
        // right finger lifts and the left one moves from 500 to 400.
        Fingers((540, TouchPhase.Began), (740, TouchPhase.Began));
        Fingers((500, TouchPhase.Moved), (780, TouchPhase.Moved));
        Fingers((500, TouchPhase.Stationary), (780, TouchPhase.Ended));
        Fingers((400, TouchPhase.Moved));
        // The world under the finger stays under it: the camera goes 100 pixels' worth the other way.
        float pixel = cam.ScreenToWorldPoint(new Vector3(1, 0, 0)).x - cam.ScreenToWorldPoint(Vector3.zero).x;
        // An empty call lifts all fingers, and the run after it lets the camera finish its move
        // before the check, which allows one decimal place.
        Fingers();
        Engine.RunFor(2);
        Assert.Equal(x + 100 * pixel, cam.transform.position.x, 1);
    }

    private class Highest : System.Random
    {
        /// <summary>
        /// Random's max bound is exclusive, so max - 1 is the highest value a call can give.
        /// </summary>
        public override int Next(int min, int max) => max - 1;
    }

    [Fact]
    public void AFriendWithNoBuildToUseGoesOnActing()
    {
        PlacePlant("neighbour", 4, 4);
        EnterHouse(RandomHouse);
        // Every Random.Range gives its top value, so the friend's AI picks a build to use: the plant (MC_7) is none.
        FieldInfo rng = typeof(UnityEngine.Random).GetField("rng", BindingFlags.NonPublic | BindingFlags.Static);
        object was = rng.GetValue(null);
        rng.SetValue(null, new Highest());
        // The finally block puts the old generator back even if the run throws, so later tests
        // keep the usual random values.
        try { Engine.RunFor(30); }
        finally { rng.SetValue(null, was); }
        // After 30 units of run, StartAI is still scheduled: the AI goes on after finding no build
        // to use.
        Assert.True(GSI.friend.IsInvoking("StartAI"));
    }

    [Fact]
    public void RoomPhoto()
    {
        EnterHouse();
        Find("UI Root").GetComponent<Command>().ChangeSceneToRoomShot(Find("UI Root/button1").transform, Find("UI Root/main_buttons").transform);
        // ChangeSceneToRoomShot hides main_buttons and shows the RoomScreenShot view.
        Assert.False(Find("UI Root").transform.Find("main_buttons").gameObject.activeSelf);
        RoomScreenShot shot = GameObject.FindObjectOfType<RoomScreenShot>();
        Settle();
        shot.StartShot();
        Engine.RunFor(2);
        Assert.NotNull(SSI.imageBytes);
        // StartShot keeps the image bytes in SSI and writes the same bytes to RoomTemp.jpg under
        // persistentDataPath. The view shows SSI.screenShot as its texture.
        Assert.Equal(SSI.imageBytes, File.ReadAllBytes(Application.persistentDataPath + "/RoomTemp.jpg"));
        Assert.Same(SSI.screenShot, shot.GetComponentInChildren<UITexture>().mainTexture);
    }

    [Fact]
    public void OnAndOffPlayerShowsTheHiddenPlayerAgain()
    {
        EnterHouse();
        Command command = Find("UI Root").GetComponent<Command>();
        // Each call flips whether the Player object exists. A null argument is accepted.
        command.OnAndOffPlayer(null);
        Assert.Null(Find("Player"));
        command.OnAndOffPlayer(null);
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void LeaveTheHouse()
    {
        EnterHouse();
        Find("UI Root").GetComponent<BuildClickFunc>().EntryWorld();
        // EntryWorld sets the scene name at once, but the level is loaded only after the
        // transition is run out.
        Assert.Equal("World", SSI.SceneName);
        EndTransition();
        Assert.Equal("World", Application.loadedLevelName);
    }

    /// <summary>
    /// The floor has 16 columns per row, so cell (x, y) is entry x * 16 + y. The 256 floor cells
    /// form 16 rows.
    /// </summary>
    private static Point Cell(int x, int y) => GSI.generateRoom.floorPointList[x * 16 + y];

    [Fact]
    public void TheRoomGridPlacesBuildsAndSnapsPositionsBackToCells()
    {
        EnterHouse();
        GenerateRoom room = GSI.generateRoom;
        // Each wall list holds 128 cells, with 8 columns per row, as the index 3 * 8 + 5 below
        // shows.
        Assert.Equal((256, 128, 128), (room.floorPointList.Count, room.wallPointList_Left.Count, room.wallPointList_Right.Count));
        Point cell = Cell(9, 3);
        Assert.Equal((9, 3), (cell.iPoint.X, cell.iPoint.Y));
        // For cell (9, 3): X = -5.76 + 1.92 - 0.32 = -4.16, and Y = -2.88 - 0.96 - 0.32 = -4.16.
        Assert.Equal(-0.64f * 9 + 0.64f * 3 - 0.32f, cell.X, 4);
        Assert.Equal(-0.32f * 9 - 0.32f * 3 - 0.32f, cell.Y, 4);
        // The z of a build position is its cell's floor times SSI.BuildPositionZ.
        Assert.Equal(new Vector3(cell.X, cell.Y, cell.floor * SSI.BuildPositionZ), room.getBuildPosition(9, 3, 0));
        // A point 0.005 off a cell's centre maps back to that cell, and its z is ignored. A point
        // far off the grid maps to Vector3.zero.
        Assert.Equal(new Vector3(9, 3, 0), GSI.GetBuildingPositionIndex(new Vector3(cell.X + 0.005f, cell.Y, -5), 0));
        Assert.Equal(Vector3.zero, GSI.GetBuildingPositionIndex(new Vector3(100, 100, 0), 0));
        Assert.Same(room, GenerateRoom.getInstance());
        Point wall = room.wallPointList_Right[3 * 8 + 5];
        // CalculatedV3 does the same mapping against a wall list and gives the cell as an IPoint.
        Assert.Equal(new IPoint(3, 5), SSI.CalculatedV3(new Vector3(wall.X + 0.005f, wall.Y, 0), room.wallPointList_Right));
        // The code 5001 maps to grid index 2 and 1001 maps to index 0.
        Assert.Equal((2, 0), (GSI.GetWallOrBuildingIndex(5001), GSI.GetWallOrBuildingIndex(1001)));
    }

    [Fact]
    public void PlacementTakesFreeCellsAndRefusesTakenOrMissingOnes()
    {
        EnterHouse();
        // A footprint grows towards lower rows, so row 0 has no room for a 2x2.
        Assert.Equal(new IPoint(1, 0), GSI.SelectEmptyBuildingPos(2, 2, 0, 0));
        // The arguments run: row, column, height, width, grid index, state, whether to write, and
        // id. A 2x2 at (5, 6) covers rows 5 and 4 and columns 6 and 7.
        GSI.Calculate(5, 6, 2, 2, 0, 1, true, 77);
        Assert.All(new[] { Cell(5, 6), Cell(5, 7), Cell(4, 6), Cell(4, 7) }, c => Assert.Equal((1, 77), (c.State, c.CoverBuildID)));
        // With false, Calculate only tests the cells. (6, 7) covers (5, 7), which is taken, so it
        // is refused. (7, 8) covers rows 7-6 and columns 8-9, all free, so it is accepted.
        Assert.False(GSI.Calculate(6, 7, 2, 2, 0, 1, false));
        Assert.True(GSI.Calculate(7, 8, 2, 2, 0, 1, false));
        // At row 0 a 2x2 would need row -1, so it is refused.
        Assert.False(GSI.Calculate(0, 15, 2, 2, 0, 1, false));
        // Writing state 0 with id 0 frees the four cells again, so the same footprint tests true
        // afterwards.
        GSI.Calculate(5, 6, 2, 2, 0, 0, true, 0);
        Assert.True(GSI.Calculate(5, 6, 2, 2, 0, 1, false));
        // Past the last column a footprint is refused, not wrapped into the next row.
        Assert.False(GSI.Calculate(5, 15, 2, 2, 0, 1, false));
        // On the walls each cell of a 2x2 is tested: a taken cell in its second row moves it on a column.
        GSI.Calculate(1, 0, 1, 1, 2, 1, true);
        // Cell (1, 0) is now taken on grid index 2 and on grid index 1. The searches then give (0,
        // 1) and (1, 1).
        GSI.Calculate(1, 0, 1, 1, 1, 1, true);
        Assert.Equal(new IPoint(0, 1), GSI.SelectEmptyBuildingPos(2, 2, 2, 0));
        Assert.Equal(new IPoint(1, 1), GSI.SelectEmptyBuildingPos(2, 2, 1, 0));
        // Rows 0-13 taken: a 2x2 still fits in rows 14-15.
        GSI.Calculate(13, 0, 14, 16, 0, 1, true, 0);
        Assert.Equal(new IPoint(15, 0), GSI.SelectEmptyBuildingPos(2, 2, 0, 0));
        GSI.Calculate(15, 0, 16, 16, 0, 1, true, 0);
        // With every cell taken, even a 1x1 search gives (-1, -1).
        Assert.Equal(new IPoint(-1, -1), GSI.SelectEmptyBuildingPos(1, 1, 0, 0));
    }

    [Fact]
    public void AHouseWithNothingPlacedLoadsBareAndTheEditorListsOnlyTheShop()
    {
        Register("demo1");
        // Every build of the account is stored before entry, so nothing is drawn.
        State.FindByCode("demo1").Builds.ForEach(b => b.BuildFlag = 0);
        EnterHouse();
        Assert.Empty(GSI.game_Transforms);
        // The default wall and floor stand in for the missing ones.
        Assert.Equal(8, GSI.generateRoom.wallsRight.childCount);
        Assert.NotNull(Find("GenerateRoom/floorFile/floor_7_7"));
        Assert.True(GSI.generateRoom.ownerBtns.activeSelf);
        Find("UI Root").GetComponent<Command>().EditModel();
        UICamera.Click(Find("UI Root/BuildingEditor/Bottom_UI/Buttons/electric/2"));
        Settle();
        Transform grid = Find("UI Root/BuildingEditor/Furniture/Scroll View/Grid").transform;
        Assert.Equal("BuildIdleCell(Clone)", grid.GetChild(0).name);
        // With nothing owned to place on this tab, the grid holds a single BuildIdleCell and no
        // BuildCell.
        Assert.Equal(1, grid.childCount);
    }

    [Fact]
    public void TheServerRefusesAPurchaseShortOfGold()
    {
        Register("demo1");
        State.FindByCode("demo1").Player.PlayerGold = 100;
        EnterHouse();
        int builds = UserData.Instance().OwnerInfo.BuildList.Count;
        Buy("JJ1001");
        // The server's refusal shows as a float alert. The build list and gold stay as they were,
        // and the confirmation view is gone.
        Assert.Equal("金币不足", FloatAlert);
        Assert.Equal(builds, UserData.Instance().OwnerInfo.BuildList.Count);
        Assert.Equal(100, P.PlayerGold);
        Assert.Null(Find("AlertView"));
    }

    [Fact]
    public void ARoomExtensionIsRefusedWithoutEnoughGold()
    {
        Register("demo1");
        // With 500 gold the purchase is refused before any request: Requests reports none for
        // roomExtendHandler, and RoomArea stays empty.
        State.FindByCode("demo1").Player.PlayerGold = 500;
        EnterHouse();
        BuyExtension();
        Assert.Equal("您未达到购买的条件~", FloatAlert);
        Assert.Equal(0, Requests("demo1", "roomExtendHandler", 1));
        Assert.Equal("", P.RoomArea);
    }

    [Fact]
    public void ARandomVisitWithNoOtherPlayerStaysEmpty()
    {
        // Only demo1 is registered, so there is no other house to visit. FriendInfo stays null and
        // the visit button stays hidden.
        EnterHouse(RandomHouse);
        Assert.Equal("还没有其他玩家", FloatAlert);
        Assert.Null(UserData.Instance().FriendInfo);
        Assert.False(GSI.generateRoom.visitBtn.activeSelf);
    }

    [Fact]
    public void AnEventCollectedTwiceIsRefused()
    {
        PlacePlant("demo1", 5, 6);
        EnterHouse();
        EventModel e = UserData.Instance().EventData.Single();
        PlayerOP op = GSI.game_Transforms.Single();
        // The event is triggered twice through the event manager directly. The second trigger gets
        // the refusal alert, and the gold reward is paid only once.
        GSI.eventManager.TriggerEvent(e, op);
        Settle();
        GSI.eventManager.TriggerEvent(e, op);
        Settle();
        Assert.Equal("事件已完成", FloatAlert);
        Assert.Equal(1000 + GameServer.EventHandler.Gold, P.PlayerGold);
    }
}
