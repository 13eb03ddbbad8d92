// The start and account jobs, and the error paths they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>Boots with the server's version newer than the game's: Start waits at the update question, before the
    /// channel sign-in, with the login panels of UI Root (the inputs of the login methods bound in the inspector) at hand.</summary>
    private void AtUpdateQuestion()
    {
        // The default platform reports version 1.0 (see
        // VersionCheckKeepsThePlatformAndShowsTheVersion), so these two values make the server's
        // side newer.
        State.Platform.IsUpdate = 1;
        State.Platform.VersionCode = "2.0";
        Boot();
        // The update question is detected by an AlertView object appearing anywhere in the scene.
        Assert.True(RunUntil(() => Find("AlertView") != null));
        Settle();
    }

    /// <summary>An input of a login panel (a UIPanel under UI Root), holding the value.</summary>
    private static UIInput Input(string panel, string name, string value)
    {
        Transform p = Find("UI Root/" + panel).transform;
        p.GetComponent<UIPanel>();
        // name is a path below the panel, such as "pwd" under Login.
        UIInput input = p.Find(name).GetComponent<UIInput>();
        // The value is set before the input is handed to a login method, which reads it from the
        // input.
        input.value = value;
        return input;
    }

    /// <summary>The new player's form in CreatePlayer, saved as its Save button does (UICreateGameObject.SavePlayer).</summary>
    private static void SavePlayer(string nick)
    {
        UIInput nickName = Find("UI Root/NickName").GetComponent<UIInput>();
        nickName.value = nick;
        // Every argument is taken from the live CreatePlayer scene, so any clicks on roles or
        // skins made before this call are what gets saved.
        Find("UICreateGameObject").GetComponent<UICreateGameObject>().SavePlayer(
            Find("CreatePlayerInfo").GetComponent<CreatePlayerInfo>().RoleId,
            Find("AttireButtons/itemController").GetComponent<ItemController>(), nickName,
            Find("Birthday/Main/Input/Input_yue/Label_yue").GetComponent<UILabel>(),
            Find("Birthday/Main/Input/Input_ri/Label_ri").GetComponent<UILabel>(),
            Find("SkinAspecter").GetComponent<SkinAspecter>().fs);
        Settle();
    }

    private void BootToCreatePlayer(string account)
    {
        // An account without a player takes the boot to CreatePlayer, as
        // AFailedLoginReplyLeadsToCreatePlayerWithTheCode asserts.
        Boot(account);
        Assert.True(RunUntil(() => Application.loadedLevelName == "CreatePlayer"));
        Settle();
    }

    [Fact]
    public void BootSceneForwardsToStart()
    {
        Boot();
        Assert.True(RunUntil(() => Application.loadedLevelName == "Start"));
    }

    [Fact]
    public void VersionCheckKeepsThePlatformAndShowsTheVersion()
    {
        Boot();
        Assert.True(RunUntil(() => UserData.Instance().PlatformInfo != null));
        Assert.Equal("1.0", UserData.Instance().PlatformInfo.VersionCode);
        Assert.Equal("VER 1.0", Find("UI Root/Version/Ver").GetComponent<UILabel>().text);
        // With the default platform the versions match, so no update question is shown.
        Assert.Null(Find("AlertView"));
    }

    [Fact]
    public void AnOutdatedVersionAsksBeforeSigningIn()
    {
        AtUpdateQuestion();
        Assert.Equal("Start", Application.loadedLevelName);
        // While the question is open, no account code has been stored yet.
        Assert.Equal("", PlayerPrefs.GetString("PlayerCode", ""));

        // Declining the update with cancelBtn lets the sign-in go on, after which PlayerCode holds
        // demo1.
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/cancelBtn"));
        Assert.True(RunUntil(() => Application.loadedLevelName == "CreatePlayer"));
        Assert.Equal("demo1", PlayerPrefs.GetString("PlayerCode", ""));
    }

    [Fact]
    public void ChannelSignInOfAKnownAccountGoesToWorld()
    {
        SignIn("demo1");
        // The server's player id must come back both as the client's PlayerId and, in text form,
        // as HttpHelper.GameCode.
        int id = State.FindByCode("demo1").Player.PlayerId;
        Assert.Equal("demo1", PlayerPrefs.GetString("PlayerCode", ""));
        Assert.Equal(id, P.PlayerId);
        Assert.Equal(id.ToString(), HttpHelper.GameCode);
    }

    [Fact]
    public void AFailedLoginReplyLeadsToCreatePlayerWithTheCode()
    {
        BootToCreatePlayer("newbie");
        // The code is kept under the "pc" key, and no owner is set because there is no player to
        // load.
        Assert.Equal("newbie", PlayerPrefs.GetString("pc", ""));
        Assert.Null(UserData.Instance().OwnerInfo);
    }

    [Fact]
    public void LoginByCode()
    {
        Register("code7");
        AtUpdateQuestion();
        // The account is registered before boot, and the login runs while the update question is
        // still open.
        Login.GetInstance().PlayerLogin(Input("CodeLogin", "code", "code7"));
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"));
        Assert.Equal("code7", P.PlayerCode);
    }

    [Fact]
    public void LoginWithPassword()
    {
        // The server's account table holds the lower-cased GetMD5 of the password, so only
        // "secret1" matches below.
        State.Accounts["ann"] = CommandFunc.GetMD5("secret1").ToLower();
        Register("ann");
        AtUpdateQuestion();
        Login.GetInstance().PlayerLoginNew(Input("Login", "user", "ann"), Input("Login", "pwd", "wrong1"));
        Settle();
        // A wrong password leaves the test in Start, with the refusal shown as the floating alert.
        Assert.Equal("用户名或密码不正确", FloatAlert);

        Login.GetInstance().PlayerLoginNew(Input("Login", "user", "ann"), Input("Login", "pwd", "secret1"));
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"));
        Assert.Equal("ann", PlayerPrefs.GetString("PlayerCode", ""));
        Assert.Equal("ann", P.PlayerCode);
    }

    [Fact]
    public void Login360TheSignNamesTheAccount()
    {
        Register("qihoo_s1");
        AtUpdateQuestion();
        // The sign "s1" is expected to select the account registered under that sign with a fixed
        // prefix in front.
        Login.GetInstance().Login360("s1");
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"));
        Assert.Equal("qihoo_s1", P.PlayerCode);
    }

    [Fact]
    public void RegisterAnAccount()
    {
        // "taken" already exists, so the first registration must be refused with the floating
        // alert.
        State.Accounts["taken"] = CommandFunc.GetMD5("secret1").ToLower();
        AtUpdateQuestion();
        Login.GetInstance().Register(Input("Register", "code", "taken"), Input("Register", "pwd", "secret1"), Input("Register", "pwd2", "secret1"));
        Settle();
        Assert.Equal("账号已存在", FloatAlert);

        // A new account has no player yet, so a successful registration lands in CreatePlayer and
        // stores the code under both prefs keys.
        Login.GetInstance().Register(Input("Register", "code", "fresh"), Input("Register", "pwd", "secret1"), Input("Register", "pwd2", "secret1"));
        Assert.True(RunUntil(() => Application.loadedLevelName == "CreatePlayer"));
        Assert.True(State.Accounts.ContainsKey("fresh"));
        Assert.Equal("fresh", PlayerPrefs.GetString("PlayerCode", ""));
        Assert.Equal("fresh", PlayerPrefs.GetString("pc", ""));
    }

    [Fact]
    public void ServerSwitchTakesTheServerTheLoginSiteNames()
    {
        Register("demo1");
        AtUpdateQuestion();
        // A different API address is set first, so the assertion can only pass if Banshu replaces
        // it with the server's own.
        GlobalVariable.ApiUrl = "http://127.0.0.1:1/api/";
        Login.GetInstance().Banshu();
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"));
        Assert.Equal(Server.ApiUrl, GlobalVariable.ApiUrl);
    }

    [Fact]
    public void CreatePlayer()
    {
        BootToCreatePlayer("newbie");
        // Circle_2 picks the role saved as 2, and SkinAspecter/05 the skin saved as FS005; the
        // birthday is left untouched and saves as "1_1".
        UICamera.Click(Find("CreatePlayerInfo/Container/Circle_2"));
        UICamera.Click(Find("CreatePlayerInfo/Container/Next"));
        UICamera.Click(Find("SkinAspecter/05"));
        SavePlayer("Alice");

        GameServer.Player saved = State.FindByCode("newbie").Player;
        Assert.Equal("Alice", P.NickName);
        Assert.Equal(saved.PlayerId, P.PlayerId);
        Assert.Equal(2, saved.PlayerRole);
        Assert.Equal("FS005", saved.PlayerFs);
        Assert.Equal("1_1", saved.Birthday);
        // Both dress lists are sorted before comparing, so only the set of codes matters, not
        // their order.
        Assert.Equal(RuleData.GetInstance().GetInitAllDress(2).Select(d => d.DressCode).OrderBy(c => c),
            State.FindByCode("newbie").Dresses.Select(d => d.DressCode).OrderBy(c => c));
        // The scene change is only requested through SSI here; the loaded level becomes World
        // after EndTransition.
        Assert.Equal("World", SSI.SceneName);
        EndTransition();
        Assert.Equal("World", Application.loadedLevelName);
    }

    [Fact]
    public void ARefusedRegistrationShowsItsMessage()
    {
        BootToCreatePlayer("newbie");
        // The code is put on the server after boot, so the save that follows is refused as a
        // duplicate.
        Register("newbie");
        SavePlayer("Alice");
        Assert.Equal("账号已注册", FloatAlert);
        // After the refusal, no owner is set and the scene stays CreatePlayer.
        Assert.Null(UserData.Instance().OwnerInfo);
        Assert.Equal("CreatePlayer", Application.loadedLevelName);
    }

    [Fact]
    public void FaceUpload()
    {
        SignIn();
        Engine.Root("Player");
        UserFaceService.CtosAction(0);
        Settle();
        // The new face must point under the server's images path, and the server's record of the
        // player must hold the same value.
        Assert.StartsWith(Server.BaseUrl + "images/", P.SmallFace);
        Assert.Equal(P.SmallFace, State.FindByCode("demo1").Player.SmallFace);
    }

    /// <summary>World's menu line1/UserInfo: the profile view.</summary>
    private static Transform Profile()
    {
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line1/UserInfo"));
        Settle();
        return Find("UI Root/UserInfoView").transform;
    }

    [Fact]
    public void ProfileView()
    {
        SignIn();
        Transform view = Profile();
        Assert.Equal(P.NickName, view.Find("Items/Properties/nickname").GetComponent<UILabel>().text);
        // The default birthday is shown as a date line followed by a second line.
        Assert.Equal("1月1日\n摩羯座", view.Find("Items/Information/birthdayLabel/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ProfileEdit()
    {
        SignIn();
        UICamera.Click(Profile().Find("Items/Information/singLabel").gameObject);
        Settle();
        Transform edit = Find("UI Root/UserInfoEditView").transform;
        edit.Find("BackGround/UpSide/NickName").GetComponent<UIInput>().value = "Bella";
        edit.Find("BackGround/DownSide/motto").GetComponent<UIInput>().value = "hello";
        // Day 31, then April: the day falls back to 1.
        Transform down = edit.Find("BackGround/DownSide");
        UICamera.Click(down.Find("day/Sprite").gameObject);
        // The GetChild indices are zero-based: 30 is the 31st day and 3 is the fourth month, which
        // has 30 days, so the day cannot stay 31.
        UICamera.Click(down.Find("Date_ri/Scroll View/Grid").GetChild(30).gameObject);
        UICamera.Click(down.Find("month/Sprite").gameObject);
        UICamera.Click(down.Find("Date_yue/Scroll View/Grid").GetChild(3).gameObject);
        Assert.Equal("1", down.Find("day/Label_ri").GetComponent<UILabel>().text);
        UICamera.Click(down.Find("okBtn").gameObject);
        Settle();
        Assert.Equal("Bella", P.NickName);
        Assert.Equal("hello", P.Motto);
        // The birthday is saved as month, underscore, day, on the client and on the server alike.
        Assert.Equal("4_1", P.Birthday);
        Assert.Equal("4_1", State.FindByCode("demo1").Player.Birthday);
        Assert.Equal("hello", State.FindByCode("demo1").Player.Motto);
        // okBtn is expected to close the edit view as well as save.
        Assert.Null(Find("UserInfoEditView"));
    }

    [Fact]
    public void MusicAndSoundSwitches()
    {
        SignIn();
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line4/SysConfig"));
        Settle();
        Transform view = Find("UI Root/SettingView").transform;
        // button1 switches music and button2 sound, and each click is given one second of engine
        // time to take effect.
        UICamera.Click(view.Find("button1").gameObject);
        Engine.RunFor(1);
        UICamera.Click(view.Find("button2").gameObject);
        Engine.RunFor(1);
        // The defaults passed here are the opposite of the expected values, so a missing write
        // would fail the assertion.
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));

        // A second click on button1 turns music back on, in the prefs and in SSI.Music alike.
        UICamera.Click(view.Find("button1").gameObject);
        Engine.RunFor(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
        Assert.Equal(1, SSI.Music);
    }

    [Fact]
    public void LogOutReturnsToStart()
    {
        SignIn();
        // LoginOut is called on a fresh BuildClickFunc; the owner must be cleared at once, before
        // the Start scene loads.
        new GameObject("Menu").AddComponent<BuildClickFunc>().LoginOut();
        Assert.Null(UserData.Instance().OwnerInfo);
        Assert.Equal("Start", SSI.SceneName);
        EndTransition();
        // Start signs in again by itself, so the test ends back in World.
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"));
        // Start's SoundManager came again: one is kept, so the back key opens one dialog.
        Assert.Single(GameObject.FindObjectsOfType<SoundManager>());
    }

    [Fact]
    public void QuitTellsTheServer()
    {
        SignIn();
        // OnKeyDown(null) stands for the back key, which opens the confirm dialog whose okBtn
        // quits.
        SoundManager.GetInstance().OnKeyDown(null);
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        // Exactly one quit request of kind 6 to userHandler must reach the server.
        Assert.Equal(1, Requests("demo1", "userHandler", 6));
    }

    [Fact]
    public void HeartbeatEvery180Seconds()
    {
        SignIn();
        // After 180 seconds of engine time, exactly one heartbeat request of kind 7 must have been
        // sent.
        Engine.RunFor(180);
        Settle();
        Assert.Equal(1, Requests("demo1", "userHandler", 7));
    }

    [Fact]
    public void TutorialStartsOnTheServersWord()
    {
        SignIn();
        Assert.Equal(1, PlayerPrefs.GetInt("Teach", 0));
        // The tutorial flag is set both in the local prefs and on the server's record of the
        // account.
        Assert.True(State.FindByCode("demo1").LeadDone);
    }

    [Fact]
    public void TheTutorialsWardrobeStepChoosesPS1004AndSaves()
    {
        SignIn();
        UICamera.Click(Find("UI Root/Main/Clothes"));
        Settle();
        EndTransition();
        Engine.RunFor(2);
        // The two clicks on Child0 advance the tutorial to its wardrobe step.
        UICamera.Click(Find("UI Root/teach(Clone)/Child0"));
        UICamera.Click(Find("UI Root/teach(Clone)/Child0"));
        // The copy of the wardrobe cell that the hand points at.
        UI2DSprite icon = Find("UI Root/teach(Clone)").GetComponentInChildren<UI2DSprite>();
        // The tutorial shows its own copy of the wardrobe cell, found as the first UI2DSprite
        // under teach(Clone).
        Assert.Equal("PS1004", icon.sprite2D.name);
        // The click goes to the icon's parent, the cell itself, not to the sprite.
        UICamera.Click(icon.transform.parent.gameObject);
        UICamera.Click(Find("UI Root/teach(Clone)/Child0"));
        UICamera.Click(Find("UI Root/teach(Clone)/Sure(Clone)"));
        Settle();
        // Confirming with Sure(Clone) must send exactly one dressHandler request of kind 4.
        Assert.Equal(1, Requests("demo1", "dressHandler", 4));
    }
}
