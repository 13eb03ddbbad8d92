// The photo booth and the other jobs (the scratch classes are in ScratchClassTests), and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests for the photo booth, the birthday picker and several small components, run through
/// GameTest's helpers (Enter, Boot, Find, Settle, RunUntil, Engine). Where a button exists the
/// tests click it with UICamera instead of calling the handler, so the wiring is checked too.
/// </summary>
public class MiscTests : GameTest
{
    /// <summary>What the action prints (Debug.Log and print go to standard output).</summary>
    private static string Printed(Action action)
    {
        // The current writer is kept so the finally block can restore it even when the action
        // throws. Without that, every later test would write into a StringWriter that nobody
        // reads.
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            // Only output written while the action runs is captured. Anything printed in a later
            // frame is lost, so callers that need frame output run those frames inside the action,
            // as the testt test does.
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
        return printed.ToString();
    }

    private static void Click(string path)
    {
        // Settle after the click lets the handler's frames, transitions and instantiated dialogs
        // finish before the test looks at the scene.
        UICamera.Click(Find(path));
        Settle();
    }

    /// <summary>Signed in, the photo booth opened as Command's button does (Command sits in a scene of its own area;
    /// here on an object of its own), the cloud transition ended.</summary>
    private void OpenPhotoBooth()
    {
        Enter();
        // Command is added to a fresh object so that its ChangeSceneToRoloShot runs as the button
        // would, without loading Command's own scene.
        new GameObject("Command").AddComponent<Command>().ChangeSceneToRoloShot();
        // EndTransition finishes the cloud transition. Until it has run, the booth's UI Root is
        // not yet the scene the tests search.
        EndTransition();
    }

    /// <summary>The booth's shot button (StartShot), then the flash: the photo dialog is shown.</summary>
    private static GameObject TakePhoto()
    {
        // StartShot is called directly. RunUntil then pumps frames until the flash is over and the
        // dialog clone exists, and the Assert fails the test if it never appears.
        Find("UI Root").GetComponent<RoleScreenShot>().StartShot();
        Assert.True(RunUntil(() => GameObject.Find("dialog(Clone)") != null));
        return GameObject.Find("dialog(Clone)");
    }

    [Fact]
    public void PhotoBoothPhotoIsKeptAndShown()
    {
        OpenPhotoBooth();
        Assert.Equal("RoleScreenShot", Application.loadedLevelName);
        GameObject dialog = TakePhoto();
        // The shot is checked on both sides. The bytes kept in SSI must equal the RoleTemp.jpg
        // written to persistent data, and the dialog's texture must be the same object as
        // SSI.screenShot, not a copy.
        Assert.Equal(SSI.imageBytes, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "RoleTemp.jpg")));
        Assert.Same(SSI.screenShot, dialog.GetComponentInChildren<UITexture>().mainTexture);
    }

    [Fact]
    public void PhotoBoothTabsShowOnePanelAndLightTheChosenPose()
    {
        OpenPhotoBooth();
        // Button_2 opens the pose tab. Button_1 must switch to its unselected sprite and con_1
        // must be hidden, so only one panel shows at a time.
        Click("UI Root/Button_2");
        Assert.Equal("Photo_NoBackground", Find("UI Root/Button_1").GetComponent<UISprite>().spriteName);
        Assert.False(Find("UI Root").transform.Find("con_1").gameObject.activeSelf);
        // Grid cell "7" is the seventh pose and lights animations index 6. The Where collects
        // every active index among the 16, so exactly one pose may be active.
        Click("UI Root/con_2/Scroll View/Grid/7");
        RoleScreenShot booth = Find("UI Root").GetComponent<RoleScreenShot>();
        Assert.Equal(new[] { 6 }, Enumerable.Range(0, 16).Where(i => booth.animations[i].gameObject.activeSelf));

        Click("UI Root/Button_1");
        // In the same way, background cell "3" lights backgrounds index 2 of the 6.
        Click("UI Root/con_1/Scroll View/Grid/3");
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 6).Where(i => booth.backgrounds[i].gameObject.activeSelf));
    }

    [Fact]
    public void AnUnsavedPhotoAsksBeforeItIsDiscardedASavedOneClosesAtOnce()
    {
        OpenPhotoBooth();
        TakePhoto();
        ShotDialog dialog = GameObject.FindObjectOfType<ShotDialog>();
        // On an unsaved photo, DeleteDialog does not close anything. It instantiates ResetDialog
        // to ask first.
        dialog.DeleteDialog();
        Settle();
        GameObject ask = GameObject.Find("ResetDialog(Clone)");
        // Child 0/0 of the ask dialog is its question label, and child 0/2 is the button clicked
        // next. After that click the ask dialog must be gone.
        Assert.Equal("一张精美的照片要放弃了吗?", ask.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text);
        UICamera.Click(ask.transform.GetChild(0).GetChild(2).gameObject);
        Settle();
        Assert.Null(GameObject.Find("ResetDialog(Clone)"));

        // The device's answer when the photo is in the gallery (SavePhoto is the device's part).
        UICamera.Click(dialog.transform.GetChild(0).GetChild(1).gameObject);
        // SaveSuccess is sent by name with the file's base name, as the device reports a finished
        // save. The dialog must then set isSave and show the save alert.
        Find("UI Root").SendMessage("SaveSuccess", "RoleTemp");
        Settle();
        Assert.True(dialog.isSave);
        Assert.Equal("保存成功", GameObject.Find("Alertdialog(Clone)").GetComponentInChildren<UILabel>().text);
        // Once isSave is true, DeleteDialog closes the photo dialog at once and opens no
        // confirmation.
        dialog.DeleteDialog();
        Settle();
        Assert.Null(GameObject.Find("dialog(Clone)"));
        Assert.Null(GameObject.Find("ResetDialog(Clone)"));
    }

    [Fact]
    public void BirthdayPickerShowsTheDateAndItsStarSign()
    {
        // Booting "newplayer" leads to CreatePlayer. RunUntil waits for that level, and Settle
        // lets it finish starting before the first click.
        Boot("newplayer");
        Assert.True(RunUntil(() => Application.loadedLevelName == "CreatePlayer"));
        Settle();
        Click("Birthday/Main/Input/Input_yue");
        // Grid children are zero-based: month child 3 is 4, and day child 24 below is 25. That
        // gives the labels "4" and "25" and the star sign for 4/25.
        UICamera.Click(Find("Birthday/Main/Input/Date_yue/Scroll View/Grid").transform.GetChild(3).gameObject);
        Click("Birthday/Main/Input/Input_ri");
        UICamera.Click(Find("Birthday/Main/Input/Date_ri/Scroll View/Grid").transform.GetChild(24).gameObject);
        Assert.Equal("4", Find("Birthday/Main/Input/Input_yue/Label_yue").GetComponent<UILabel>().text);
        Assert.Equal("25", Find("Birthday/Main/Input/Input_ri/Label_ri").GetComponent<UILabel>().text);
        Assert.Equal("金牛座", Find("Birthday/Main/Input/Input_xingzuo/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ADayPastTheChosenMonthsEndFallsBackToTheFirst()
    {
        Boot("newplayer");
        Assert.True(RunUntil(() => Application.loadedLevelName == "CreatePlayer"));
        Settle();
        Click("Birthday/Main/Input/Input_ri");
        Transform days = Find("Birthday/Main/Input/Date_ri/Scroll View/Grid").transform;
        // Day child 30 is the 31st. Picking month child 1 (2) afterwards makes that day invalid,
        // so the day label falls back to "1" and the star sign follows 2/1.
        UICamera.Click(days.GetChild(30).gameObject);
        Click("Birthday/Main/Input/Input_yue");
        UICamera.Click(Find("Birthday/Main/Input/Date_yue/Scroll View/Grid").transform.GetChild(1).gameObject);
        Settle();
        Assert.Equal("1", Find("Birthday/Main/Input/Input_ri/Label_ri").GetComponent<UILabel>().text);
        Assert.Equal("水瓶座", Find("Birthday/Main/Input/Input_xingzuo/Label").GetComponent<UILabel>().text);
        Click("Birthday/Main/Input/Input_ri");
        // days was captured before the month changed and is the same Transform. Reopening the list
        // rebuilds that grid in place, with 29 cells instead of 31.
        Assert.Equal(29, days.childCount);
    }

    [Fact]
    public void yyyyPrintsItsMarker()
    {
        // Only the marker substring is required in what oowo logs.
        Assert.Contains("!!!yyyy", Printed(() => new GameObject("yyyy").AddComponent<yyyy>().oowo()));
    }

    [Fact]
    public void TestToggleSetsTheSpriteWithItsMarkerAndClearsBoth()
    {
        // The outfit prototype's scene held the sprite "mozhang" (test.test_test finds it).
        SpriteRenderer mozhang = new GameObject("mozhang").AddComponent<SpriteRenderer>();
        Transform pos = new GameObject("pos").transform;
        test toggles = new GameObject("test").AddComponent<test>();
        // The first call sets mozhang's sprite and adds a child named Yescheck under pos. The
        // second call on the same pos undoes both.
        toggles.test_test(pos);
        Assert.NotNull(mozhang.sprite);
        Assert.Equal("Yescheck", pos.GetChild(0).name);
        toggles.test_test(pos);
        // The frame must run before the child count is checked, because Unity's Destroy removes
        // objects only at the end of the frame.
        Engine.Frame();
        Assert.Null(mozhang.sprite);
        Assert.Equal(0, pos.childCount);
    }

    [Fact]
    public void testtPrintsTheFirstBuildsAssistBoxes()
    {
        string printed = Printed(() =>
        {
            // The component is added and one frame is run inside Printed, so what it prints on
            // start is captured.
            Engine.Root("testt").transform.Find("Child").gameObject.AddComponent<testt>();
            Engine.Frame();
        });
        // The expected text is read from the first rule build row when the test runs, so the test
        // follows whatever the rule data holds.
        Assert.Contains(RuleBuildInfo.GetInstance().ruleBuildDataBase[0].assistBoxNumberX.ToString(), printed);
    }

    [Fact]
    public void CubeHitOnTheTargetAlertsTheWebViewOnce()
    {
        // RunFor(2) lets the cube's start-up code and timing run before the hit is delivered.
        UniWebViewCube cube = Engine.Root("Cube").transform.Find("Child").gameObject.AddComponent<UniWebViewCube>();
        Engine.RunFor(2);
        // What the physics engine hands over when the cube meets the object "Target".
        var hit = new Collision();
        // Collision's gameObject has no public setter, so reflection sets it on a bare Collision.
        // The hit then names the object "Target".
        typeof(Collision).GetProperty("gameObject").SetValue(hit, new GameObject("Target"));
        Assert.Contains("Web view alert: target hit after", Printed(() => cube.SendMessage("OnCollisionEnter", hit)));
        // A second, identical hit prints nothing, so the alert fires only once per cube.
        Assert.Equal("", Printed(() => cube.SendMessage("OnCollisionEnter", hit)));
        // After the cube has started, the helper's stored screen size must match Screen's.
        Assert.Equal((Screen.width, Screen.height), (UniWebViewHelper.screenWidth, UniWebViewHelper.screenHeight));
    }

    [Fact]
    public void PrototypeHandlersPrintAndToggleTheRoomFlags()
    {
        // AddUiEvent goes on the Events child of a root built by Engine.Root. One frame lets it
        // hook UI Root/Sprite before the click.
        Engine.Root("UI Root").transform.Find("Events").gameObject.AddComponent<AddUiEvent>();
        Engine.Frame();
        Assert.Contains("---------ok", Printed(() => UICamera.Click(Find("UI Root/Sprite"))));

        UICreateGameObject buttons = new GameObject("UICreateGameObject").AddComponent<UICreateGameObject>();
        // The two SSI flags always move in opposite directions. Closing gives touchRoom false and
        // buildCanMove true, and opening reverses both.
        buttons.CloseTouchRoom();
        Assert.Equal((false, true), (SSI.touchRoom, SSI.buildCanMove));
        buttons.OpenTouchRoom();
        Assert.Equal((true, false), (SSI.touchRoom, SSI.buildCanMove));
    }

    [Fact]
    public void CreatUIPosesThePlayerInTheDressingRoomAndBack()
    {
        // The dressing-room prototype held "player_Container" (CreatUI.ChangePlayerPosition finds it).
        Transform container = new GameObject("player_Container").transform;
        GameObject player = new GameObject("Player");
        new GameObject("hair").transform.parent = player.transform;
        GameObject[] cameras = Enumerable.Range(0, 4).Select(i => new GameObject("camera" + i)).ToArray();
        CreatUI posing = new GameObject("CreatUI").AddComponent<CreatUI>();
        // The player is moved under the object found by the name player_Container, scaled to 100
        // on x and y, and its child gets layer 8. The four cameras are bare objects.
        posing.ChangePlayerPosition(player, cameras[0], cameras[1], cameras[2], cameras[3]);
        Assert.Same(container, player.transform.parent);
        Assert.Equal(new Vector3(100, 100, 1), player.transform.localScale);
        Assert.Equal(8, player.transform.GetChild(0).gameObject.layer);

        // ChangePlayerPositionToMain takes no arguments, so CreatUI must remember the player from
        // the earlier call. The player is then detached, returned to unit scale, and its child
        // moved to layer 9.
        posing.ChangePlayerPositionToMain();
        Assert.Null(player.transform.parent);
        Assert.Equal(Vector3.one, player.transform.localScale);
        Assert.Equal(9, player.transform.GetChild(0).gameObject.layer);
    }
}
