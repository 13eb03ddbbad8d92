// The World main screen jobs, and the rules and error paths they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : GameTest
{
    /// <summary>
    /// Shared prefix of the menu buttons. Each test adds the line and button name to it.
    /// </summary>
    private const string Menu = "UI Root/Right/Sprite/Container/Grid/";
    /// <summary>
    /// Relative to UI Root, for use with UI, which finds the red dot even while it is hidden.
    /// </summary>
    private const string RedDot = "Right/Sprite/Container/Grid/line4/Success/RedCircle";

    /// <summary>An object below UI Root, shown or hidden.</summary>
    private static GameObject UI(string path) => Find("UI Root").transform.Find(path).gameObject;

    /// <summary>
    /// Found each time from the signed-in player's id, so it always points to the figure in the
    /// current scene.
    /// </summary>
    private static PlayerMove_New Owner => Find("Player_" + P.PlayerId).GetComponent<PlayerMove_New>();

    [Fact]
    public void AtMostFiveOthersAndTheOwnerAreInTheWorld()
    {
        for (int i = 0; i < 6; i++) Register("other" + i);
        Enter();
        // Six others are registered, but only five appear, plus the owner, for six figures named
        // Player_.
        Assert.Equal(6, Object.FindObjectsOfType<PlayerMove_New>().Count(m => m.name.StartsWith("Player_")));
        Assert.True(Owner.Owner);
        // The owner starts at cell (17, 0) of the path grid.
        Assert.Equal(Object.FindObjectOfType<WorldPathFinding>().GetPointPos(new IPoint(17, 0)), Owner.GetPosition());
        Assert.Equal(P.PlayerGold.ToString(), Find("UI Root/Main/Coins").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AloneTheOwnerStillWalksTheWorld()
    {
        Enter();
        Assert.Equal(new[] { "Player_" + P.PlayerId }, Object.FindObjectsOfType<PlayerMove_New>().Select(m => m.name).Where(n => n.StartsWith("Player_")));
    }

    [Fact]
    public void AFigureWithNoRoadTriesAgainLater()
    {
        Register("other0");
        Enter();
        PlayerMove_New other = Find("Player_" + State.FindByCode("other0").Player.PlayerId).GetComponent<PlayerMove_New>();
        // Wandering stopped (the menu's Blocked), the figure put off the land, where no road leads, and let go again.
        other.Stop();
        other.play_position = new Vector3(100, 0, 0);
        // Recovery after Stop lets the figure wander again. With no road from x 100, the figure
        // must schedule StartAI to try again later.
        other.Recovery();
        Engine.RunFor(10);
        Assert.True(other.IsInvoking("StartAI"));
    }

    [Fact]
    public void TappingTheLandWalksTheOwnerThere()
    {
        Enter();
        UICamera.Click(Find("UI Root/land"));
        Engine.RunFor(10);
        // The stand-in's pointer is at the screen's corner (0, 0): below the camera at the origin that is cell (9, 5).
        Assert.Equal(Object.FindObjectOfType<WorldPathFinding>().GetPointPos(new IPoint(9, 5)), Owner.GetPosition());
    }

    [Fact]
    public void TheAchievementRedDotFollowsTheServer()
    {
        Enter();
        Assert.False(UI(RedDot).activeSelf);

        // Owning one dress of the collection makes its first level claimable.
        State.AddDress(State.FindByCode("demo1"), "SZ1003");
        // The scene is reloaded, so World asks the server again, and the dot now shows the
        // claimable level.
        Engine.LoadScene("World");
        Settle();
        Assert.True(UI(RedDot).activeSelf);
    }

    [Fact]
    public void TheShopChooserOffersTheThreeShops()
    {
        Enter();
        UICamera.Click(Find("Houses/_ShopHouse"));
        GameObject chooser = Find("ChooseShopView");
        Assert.NotNull(chooser);
        foreach (string shop in new[] { "BuildShop", "DressShop", "FaceShop" })
            Assert.NotNull(chooser.transform.Find("Background/Sprite/" + shop).GetComponent<UIEventListener>().onClick);
        // While the chooser is open, the world cannot be dragged.
        Assert.False(Object.FindObjectOfType<WorldDrag>().enabled);
    }

    [Fact]
    public void MenuButtonsOpenTheirPanels()
    {
        Enter();
        foreach ((string button, string panel) in new[]
        {
            ("UI Root/Main/Friend", "FriendView"), (Menu + "line3/Diary", "DiaryView"), (Menu + "line4/SysConfig", "SettingView"),
            ("UI Root/Main/Coins/Pay", "BuyGoldView"), ("UI Root/Main/Diamond/Pay", "BuyDiamondView"), (Menu + "line2/active", "ActiveCodeView"),
            (Menu + "line1/UserInfo", "UserInfoView"),
        })
        {
            // After each click, the panel's name is passed as the message, so a failure names the
            // panel that did not open.
            UICamera.Click(Find(button));
            Assert.True(Find(panel) != null, panel);
        }
        // The profile hides the menu and shows the property bar.
        Assert.False(UI("Right").activeSelf);
    }

    [Fact]
    public void ThePropertyBarBringsTheMenuBack()
    {
        Enter();
        UICamera.Click(Find(Menu + "line1/UserInfo"));
        UICamera.Click(Find("UI Root/UserInfoView/Background_Up/close"));
        UICamera.Click(Find("UI Root/Main/Property"));
        // Pressing the property bar hides the bar and brings the menu back, so the settings button
        // works again.
        Assert.False(UI("Main/Property").activeSelf);
        UICamera.Click(Find(Menu + "line4/SysConfig"));
        Assert.NotNull(Find("SettingView"));
    }

    [Fact]
    public void AFailedReplyLeavesItsButtonLocked()
    {
        Enter();
        GameServer.PlayerData me = State.FindByCode("demo1");
        // Without the player record, the server answers the clothes request with an error, and the
        // client floats its text.
        State.Players.Remove(me);
        UICamera.Click(Find("UI Root/Main/Clothes"));
        Settle();
        Assert.Equal("unknown player", FloatAlert);

        State.Players.Add(me);
        UICamera.Click(Find("UI Root/Main/Clothes"));
        Settle();
        // After the error, the button stays locked, so a second press sends no dressHandler
        // request even though the player exists again.
        Assert.Equal(0, Requests("demo1", "dressHandler", 2));
    }

    [Fact]
    public void TheGameHouseIsClosed()
    {
        Enter();
        UICamera.Click(Find("Houses/_GameHouse"));
        Assert.Equal("当前版本游戏功能暂未开放", FloatAlert);
    }

    [Fact]
    public void ASwipeBackPansTheWorldToItsOtherLimit()
    {
        Enter();
        // The first swipe moves the camera to +7.39. A swipe back twice as long is clamped at the
        // opposite limit, -7.39.
        Program.Drag(null, new Vector2(640, 360), new Vector2(-200, 0));
        Engine.RunFor(1);
        Program.Drag(null, new Vector2(640, 360), new Vector2(400, 0));
        Engine.RunFor(1);
        Assert.Equal(-7.39, Find("Main Camera").transform.position.x, 1);
    }

    [Fact]
    public void AFingerPansTheWorldTillAMenuStopsItAndTheGroundFollows()
    {
        Enter();
        Transform camera = Find("Main Camera").transform;
        // A swipe to the left moves the camera right, as far as the limit of a 16:9 screen (7.39).
        Program.Drag(null, new Vector2(640, 360), new Vector2(-200, 0));
        Engine.RunFor(1);
        Assert.Equal(7.39, camera.position.x, 1);
        // The ground layers follow the camera at x / (2n + 2): at 7.39 they sit at 1.85, 1.23 and
        // 0.92.
        foreach (int n in new[] { 1, 2, 3 }) Assert.Equal(camera.position.x / (2 * n + 2), camera.Find("ground_" + n).position.x, 3);

        WorldDrag drag = Object.FindObjectOfType<WorldDrag>();
        UICamera.Click(Find(Menu + "line4/SysConfig"));
        // An open menu disables the drag, so the next swipe leaves the camera at 7.39.
        Assert.False(drag.enabled);
        Program.Drag(null, new Vector2(640, 360), new Vector2(200, 0));
        Engine.RunFor(1);
        Assert.Equal(7.39, camera.position.x, 1);
        UICreateGameObject buttons = Find("UI Root/Buttons").AddComponent<UICreateGameObject>();
        // OpenMainDrag turns the world drag on and CloseMainDrag turns it off. Here they are
        // called on a UICreateGameObject added to the Buttons object.
        buttons.OpenMainDrag();
        Assert.True(drag.enabled);
        buttons.CloseMainDrag();
        Assert.False(drag.enabled);
    }
}
