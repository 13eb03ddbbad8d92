// The fishing jobs, and the rules and error paths they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the fishing client through its lobby, scene and platform, and calls the server's fish
/// handler directly for other players.
/// </summary>
public class FishingTests : GameTest
{
    /// <summary>The server's dice, fixed: every roll of Next(max) answers the value.</summary>
    private class Roll : System.Random
    {
        /// <summary>
        /// Only the one-argument Next is overridden; the other overloads behave as System.Random's.
        /// </summary>
        private readonly int value;
        public Roll(int value) { this.value = value; }
        public override int Next(int maxValue) => value;
    }

    /// <summary>The player's own fishing info (FishingView works on the same object).</summary>
    private static FishInfo Owner => UserData.Instance().FishInfos.First(f => f.Player.PlayerId == P.PlayerId);

    private GameServer.PlayerData Data(string account) => State.FindByCode(account);

    /// <summary>
    /// Searches the fishers of every fishing scene; the account's PlayerData is compared by
    /// reference. First throws if the account is not fishing anywhere.
    /// </summary>
    private GameServer.Fisher Fisher(string account) => State.FishScenes.SelectMany(s => s.Fishers).First(f => f.Data == Data(account));

    private static string Label(string path) => Find(path).GetComponent<UILabel>().text;

    /// <summary>Another player's client: a fishHandler request of the account (registered first if unknown).</summary>
    private void Act(string account, int method, string site = "", string bait = "", int seat = 0)
    {
        Register(account);
        var request = new GameServer.Request { Action = "fishHandler", Caller = Data(account) };
        // The six parameters are, in order: the method number, an empty field, site code, bait
        // code, seat number and "0".
        request.Params.AddRange(new[] { method.ToString(), "", site, bait, seat.ToString(), "0" });
        // Holds a lock on State while the handler runs, so the handler cannot interleave with
        // other code that locks the same object.
        lock (State) GameServer.FishHandler.Handle(State, request);
    }

    /// <summary>Signs in (the tutorials done, unless the fishing one is left open) and opens the fishing window from
    /// World's menu.</summary>
    private void OpenLobby(bool fishTaught = true)
    {
        // Both flags are set before SignIn, so the sign-in reads them: Teach 1 skips the general
        // tutorial, and TeachFish 0 leaves the fishing one to show.
        PlayerPrefs.SetInt("Teach", 1);
        PlayerPrefs.SetInt("TeachFish", fishTaught ? 1 : 0);
        SignIn();
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line1/Fishing"));
        Settle();
    }

    /// <summary>Quick join from the window, through the transition into the Fishing scene.</summary>
    private void Join(bool fishTaught = true)
    {
        OpenLobby(fishTaught);
        UICamera.Click(Find("UI Root/FishingView/JoinFastly"));
        Settle();
        EndTransition();
    }

    /// <summary>Walks to the platform and, the bait window open, fishes with its preselected bait and site.</summary>
    private static void Sit(int site)
    {
        UICamera.Click(Find("FishingWorld/sites/site_" + site));
        // Walking to the platform takes frames, so the run goes on until the bait window exists,
        // then settles its loading.
        Assert.True(RunUntil(() => Find("FishPanel") != null));
        Settle();
        UICamera.Click(Find("UI Root/FishPanel/Down/Fishing_Button"));
        Settle();
    }

    /// <summary>Casts and answers the bite when its warning shows: the reel bar runs.</summary>
    private static Transform Bite()
    {
        UICamera.Click(Find("FishingWorld/OperBtns/Start"));
        Settle();
        GameObject cue = Find("FishingWorld/OperBtns/Cue");
        // The bite's warning comes after a wait, so the run goes on until Warning is active, then
        // the cue is clicked.
        Assert.True(RunUntil(() => cue.transform.Find("Warning").gameObject.activeSelf, 15));
        UICamera.Click(cue);
        return Find("FishingWorld/ProgressBar").transform;
    }

    /// <summary>Casts, answers the bite, and reels in with the arrow in the perfect zone or in the good one before it
    /// (the zone is centred where the bar's left part ends).</summary>
    private static void Cast(bool perfect)
    {
        Transform bar = Bite();
        // The zone's centre is the left part's x plus half its width.
        int centre = (int)bar.Find("Left").localPosition.x + bar.Find("Left").GetComponent<UISprite>().width / 2;
        Assert.True(RunUntil(() =>
        {
            int x = (int)bar.Find("arrow").localPosition.x;
            // Example with the centre at 100: perfect is x from 80 to 120, good is x from 27 to
            // 79, before the perfect zone.
            return perfect ? Math.Abs(x - centre) <= 20 : x >= centre - 73 && x < centre - 20;
        }));
        UICamera.Click(Find("FishingWorld/OperBtns/shougan"));
        Settle();
    }

    /// <summary>Back, and OK to the question: off the platform.</summary>
    private static void Leave()
    {
        UICamera.Click(Find("FishingWorld/Back"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
    }

    /// <summary>
    /// Keys 1 to 5 are on the pad's first line and 6 to 10 on the second.
    /// </summary>
    private static string Key(int n) => (n < 6 ? "Down/Line1/" : "Down/Line2/") + n;

    /// <summary>The lobby's search opens its number pad.</summary>
    private static Transform OpenPad()
    {
        UICamera.Click(Find("UI Root/FishingView/JoinSearch"));
        Settle();
        return Find("UI Root/SelectNumView").transform;
    }

    /// <summary>Types the code on the pad and submits it.</summary>
    private static void Submit(Transform pad, string code)
    {
        // Zero is key 10: the code "1207" clicks keys 1, 2, 10 and 7.
        foreach (char digit in code) UICamera.Click(pad.Find(Key(digit == '0' ? 10 : digit - '0')).gameObject);
        UICamera.Click(pad.Find("Down/Submit").gameObject);
        Settle();
    }

    [Fact]
    public void QuickJoinListsThePlayerAndGoesFishing()
    {
        OpenLobby();
        UICamera.Click(Find("UI Root/FishingView/JoinFastly"));
        Settle();

        Assert.Equal(State.FishScenes.Single().Code, UserData.Instance().FishSceneCode);
        // Quick join creates the only scene, whose code has 4 characters, and lists just this
        // player in it.
        Assert.Equal(4, UserData.Instance().FishSceneCode.Length);
        Assert.Equal(P.PlayerId, UserData.Instance().FishInfos.Single().Player.PlayerId);
        Assert.Equal("Fishing", SSI.SceneName);
        EndTransition();
        Assert.Equal("Fishing", Application.loadedLevelName);
    }

    [Fact]
    public void JoinByTheSceneCode()
    {
        // Method 1 from ann creates a scene for her, so a code exists to type.
        Act("ann", 1);
        string code = State.FishScenes.Single().Code;
        OpenLobby();
        Submit(OpenPad(), code);

        Assert.Equal(code, UserData.Instance().FishSceneCode);
        // Joining by the code lists ann as well as the player, and closes the pad.
        Assert.Equal(2, UserData.Instance().FishInfos.Count);
        Assert.Null(Find("SelectNumView"));
        Assert.Equal("Fishing", SSI.SceneName);
    }

    [Fact]
    public void AnUnknownOrShortCodeJoinsNothingAndTheRightOneThenJoins()
    {
        OpenLobby();
        Transform pad = OpenPad();
        Submit(pad, "12");
        Assert.Equal("请输入4位场景编号", FloatAlert);
        // A 2-digit code is refused on the client: no method-1 request is sent.
        Assert.Equal(0, Requests("demo1", "fishHandler", 1));

        // The old alert is renamed, so the next FloatAlert assert cannot pass on the earlier
        // message.
        Find("FloatAlertView").name = "old alert";
        UICamera.Click(pad.Find("Down/Clear").gameObject);
        Submit(pad, "0000");
        Assert.Equal("钓鱼场不存在", FloatAlert);
        Assert.Null(UserData.Instance().FishSceneCode);
        // An unknown code joins nothing and creates no scene, and the pad stays open for another
        // try.
        Assert.Empty(State.FishScenes);
        Assert.NotNull(Find("SelectNumView"));
        Assert.NotEqual("Fishing", SSI.SceneName);

        Act("ann", 1);
        UICamera.Click(pad.Find("Down/Clear").gameObject);
        Submit(pad, State.FishScenes.Single().Code);
        Assert.Equal(State.FishScenes.Single().Code, UserData.Instance().FishSceneCode);
        Assert.Equal("Fishing", SSI.SceneName);
    }

    [Fact]
    public void TheSceneShowsEveryFisherAndTheFirstTimeTutorial()
    {
        Act("ann", 1);
        // ann takes platform 4 with the default site and bait before demo1 joins, so the scene
        // lists her seated.
        Act("ann", 2, "DY001", "YE001", 4);
        Join(fishTaught: false);

        // Joining with the tutorial open sets TeachFish to 1, and the tutorial window appears a
        // second later.
        Assert.Equal(1, PlayerPrefs.GetInt("TeachFish", 0));
        Assert.NotNull(Find("Player_" + P.PlayerId));
        GameObject ann = Find("Player_" + Data("ann").Player.PlayerId);
        // Seated on platform 4: the cell of site_4 (column 12 of the last row).
        Assert.Equal(-6, ann.transform.position.x, 3);
        Assert.Equal(-4.7, ann.transform.position.y, 3);
        Assert.Equal("50/50", Label("FishingWorld/Energy/tl_lab"));
        Engine.RunFor(1);
        Assert.NotNull(Find("TeachFish(Clone)"));
    }

    [Fact]
    public void TakeAPlatform()
    {
        Join();
        Sit(3);

        Assert.Equal(3, Owner.SiteNum);
        Assert.Equal((3, "DY001", "YE001"), (Fisher("demo1").SiteNum, Fisher("demo1").SiteCode, Fisher("demo1").BaitCode));
        // Sites 3, 4 and 6 sit at x -9, -6 and 0, three units apart.
        Assert.Equal(-9, Find("Player_" + P.PlayerId).transform.position.x, 3);
        Assert.NotNull(Find("FishingWorld/OperBtns/Start"));
        Assert.Null(Find("FishPanel"));
    }

    [Fact]
    public void ATakenPlatformIsRefused()
    {
        Act("ann", 1);
        Act("ann", 2, "DY001", "YE001", 4);
        Join();
        UICamera.Click(Find("FishingWorld/sites/site_4"));
        // Platform 4 is marked as taken in the list the client got on joining, so the click is
        // refused before any request.
        Assert.Equal("已经有人在钓鱼台上了哦,换个吧", FloatAlert);
        Assert.Null(Find("FishPanel"));

        // Taken after the scene was listed: the server refuses it.
        Find("FloatAlertView").name = "old alert";
        Act("ann", 2, "DY001", "YE001", 5);
        // Platform 5 was taken on the server after the list was loaded, so only the server's reply
        // refuses it, and the player's SiteNum stays 0 on both sides.
        Sit(5);
        Assert.Equal("已经有人在钓鱼台上了哦,换个吧", FloatAlert);
        Assert.Equal(0, Owner.SiteNum);
        Assert.Equal(0, Fisher("demo1").SiteNum);
    }

    [Fact]
    public void ChooseBaitAndSite()
    {
        Register("demo1");
        // Skill 5 unlocks the second bait and the second site, which the panel's third cell and
        // the level list's second cell offer.
        Data("demo1").FishSkill = 5;
        Join();
        UICamera.Click(Find("FishingWorld/sites/site_2"));
        Assert.True(RunUntil(() => Find("FishPanel") != null));
        Settle();
        UICamera.Click(Find("UI Root/FishPanel/Top/Grid/2"));
        UICamera.Click(Find("UI Root/FishPanel/Down/change_Button"));
        Settle();
        Transform cells = Find("UI Root/FishingLevel/Container/Scroll View/Grid/Container").transform;
        UICamera.Click(cells.GetChild(1).gameObject);
        UICamera.Click(Find("UI Root/FishingLevel/Submit"));
        Settle();
        // The chosen site shows at once on the panel's left image, before fishing starts.
        Assert.Equal("DY002", Find("UI Root/FishPanel/Down/left/img").GetComponent<UISprite>().spriteName);
        UICamera.Click(Find("UI Root/FishPanel/Down/Fishing_Button"));
        Settle();

        Assert.Equal(("YE002", "DY002", 2), (Owner.BaitCode, Owner.SiteCode, Owner.SiteNum));
        Assert.Equal(("YE002", "DY002", 2), (Fisher("demo1").BaitCode, Fisher("demo1").SiteCode, Fisher("demo1").SiteNum));
    }

    [Fact]
    public void LockedBaitsAndSitesCannotBeChosen()
    {
        Join();
        UICamera.Click(Find("FishingWorld/sites/site_2"));
        Assert.True(RunUntil(() => Find("FishPanel") != null));
        Settle();
        // The third bait cell is locked for a new player: clicking it leaves YE001.
        Assert.Equal("3级开放", Label("UI Root/FishPanel/Top/Grid/2/Locked/Label"));
        UICamera.Click(Find("UI Root/FishPanel/Top/Grid/2"));
        Assert.Equal("YE001", Owner.BaitCode);

        UICamera.Click(Find("UI Root/FishPanel/Down/change_Button"));
        Settle();
        Transform cells = Find("UI Root/FishingLevel/Container/Scroll View/Grid/Container").transform;
        Assert.Equal("5", cells.GetChild(1).Find("LevelLab").GetComponent<UILabel>().text);
        // The second cell shows a level of 5 and the third an achievement condition; clicking the
        // third and submitting leaves DY001.
        Assert.Equal("成就点数达到20点", cells.GetChild(2).Find("LevelLab").GetComponent<UILabel>().text);
        UICamera.Click(cells.GetChild(2).gameObject);
        UICamera.Click(Find("UI Root/FishingLevel/Submit"));
        Settle();
        Assert.Equal("DY001", Owner.SiteCode);

        // The server refuses a locked site all the same.
        FishingService.CtosAction(2, "", "DY003", "YE001", 2, 0, null);
        Settle();
        Assert.Equal("尚未解锁", FloatAlert);
        Assert.Equal(0, Fisher("demo1").SiteNum);
    }

    [Fact]
    public void ALockedFirstSiteIsNotPreselected()
    {
        Join();
        // The first site needs fishing skill 1: locked for the new player, whose site is the first (ChooseBaitView.Init).
        RuleData.GetInstance().GetFishSites()[0].ActiveValue = 1;
        UICamera.Click(Find("FishingWorld/sites/site_2"));
        Assert.True(RunUntil(() => Find("FishPanel") != null));
        Settle();
        UICamera.Click(Find("UI Root/FishPanel/Down/change_Button"));
        Settle();
        Assert.Equal(3, Find("UI Root/FishingLevel/Container/Scroll View/Grid/Container").transform.childCount);
    }

    [Fact]
    public void CastAndReelInAPerfectCatch()
    {
        Join();
        Sit(1);
        // Every roll answers 0 from here on, so the catch is chosen from the first entries of the
        // bait's table.
        State.Random = new Roll(0);
        Cast(perfect: true);

        // Bait YE001's first kind (F01), at the first site one size more for a perfect reel-in; a new kind adds its shells twice.
        Assert.Equal("鲫鱼", Label("UI Root/FishReport/Bubbles/fishName"));
        Assert.Equal("2", Label("UI Root/FishReport/Obtain/Num"));
        // The report shows 2 fish; the new kind brings 4 shells, stamina drops by one cast to
        // 49/50, and FishSkill goes to 2.
        Assert.Equal(4, P.Beike);
        Assert.Equal("4", Label("FishingWorld/Beike/Label"));
        Assert.Equal("49/50", Label("FishingWorld/Energy/tl_lab"));
        Assert.Equal(2, Owner.FishSkill);
        Assert.Equal("FISH0102", Owner.PlayerFishs.Single().FishCode);
        Assert.Equal("demo1钓到了鲫鱼", Label("FishingWorld/Message/Label"));
    }

    [Fact]
    public void TheCatchFollowsBaitSiteAndReelIn()
    {
        Join();
        Sit(1);
        var catches = new List<(int roll, string name, int beike, int gold)>();
        foreach (int roll in new[] { 60, 60, 90, 99 })
        {
            State.Random = new Roll(roll);
            // Each cast is reeled in the good zone, and its report is closed before the next one.
            Cast(perfect: false);
            catches.Add((roll, Label("UI Root/FishReport/Bubbles/fishName"), P.Beike, P.PlayerGold));
            UICamera.Click(Find("UI Root/FishReport/Button"));
            Settle();
        }

        // YE001: F01 below 60, F02 below 85 (size 1 at the first site when good; shells twice the first time only),
        // rubbish (10 gold) below 95, then a chest (50 gold).
        Assert.Equal(new List<(int, string, int, int)> { (60, "小鲈鱼", 4, 1000), (60, "小鲈鱼", 6, 1000), (90, "垃圾", 6, 1010), (99, "宝箱", 6, 1060) }, catches);
        // Shells go 0 to 4 on the first F02, then 6 on the second; rubbish adds 10 gold and the
        // chest 50, so 1000 becomes 1060.
        Assert.Equal((6, 1060), (Data("demo1").Player.Beike, Data("demo1").Player.PlayerGold));
    }

    [Fact]
    public void AMissedBiteOrNoStaminaLandsNothing()
    {
        Register("demo1");
        // One stamina point left for today: one cast spends it.
        Data("demo1").Stamina = 1;
        Data("demo1").StaminaDay = State.Now.Date;
        Join();
        Sit(1);
        UICamera.Click(Find("FishingWorld/OperBtns/Start"));
        Settle();
        // The cue is clicked before the warning shows: a missed bite, which lands nothing, but
        // still spends the stamina.
        UICamera.Click(Find("FishingWorld/OperBtns/Cue"));
        Settle();
        Assert.NotNull(Find("FishingWorld/OperBtns/Start"));
        Assert.Equal("0/50", Label("FishingWorld/Energy/tl_lab"));

        UICamera.Click(Find("FishingWorld/OperBtns/Start"));
        Settle();
        Assert.Equal("没有足够的体力了，请够买体力或等待体力回复", FloatAlert);
        Assert.Equal(1, Requests("demo1", "fishHandler", 3));
        // With no stamina the second Start is refused on the client: one cast request (method 3)
        // was sent, and no reel-in (method 4) at all.
        Assert.Equal(0, Requests("demo1", "fishHandler", 4));
    }

    [Fact]
    public void LeaveThePlatformThenTheScene()
    {
        Join();
        Sit(3);
        UICamera.Click(Find("FishingWorld/Back"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        Assert.Equal(0, Owner.SiteNum);
        Assert.Equal(0, Fisher("demo1").SiteNum);
        // transform.Find reaches Start although it is inactive once off the platform; a second
        // Back then leaves the scene for World.
        Assert.False(Find("FishingWorld").transform.Find("OperBtns/Start").gameObject.activeSelf);

        UICamera.Click(Find("FishingWorld/Back"));
        Assert.Equal("World", SSI.SceneName);
        EndTransition();
        Assert.Equal("World", Application.loadedLevelName);
    }

    [Fact]
    public void AfterLeavingThePlatformTheNextOneIsTakenWithTheSameBait()
    {
        Join();
        Sit(3);
        UICamera.Click(Find("FishingWorld/Back"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        UICamera.Click(Find("FishingWorld/sites/site_6"));
        // With the bait window skipped, the run goes on until the player is seated on site 6 with
        // the bait kept from before.
        Assert.True(RunUntil(() => Owner.SiteNum == 6));
        Assert.Null(Find("FishPanel"));
        Assert.Equal((6, "YE001"), (Fisher("demo1").SiteNum, Fisher("demo1").BaitCode));
        // On the cell of site_6 (column 18).
        Assert.Equal(0, Find("Player_" + P.PlayerId).transform.position.x, 3);
    }

    [Fact]
    public void LeavingMidCastEndsItAndTheNextCastBites()
    {
        Join();
        Sit(3);
        // Left while the reel bar runs: the bar goes, its arrow stops.
        Transform bar = Bite();
        // Leaving while the bar runs hides the bar, and a further second of frames leaves its
        // arrow where it stopped.
        Leave();
        Vector3 arrow = bar.Find("arrow").localPosition;
        Engine.RunFor(1);
        Assert.Equal((false, arrow), (bar.gameObject.activeSelf, bar.Find("arrow").localPosition));

        // Left 14 s into the wait for a bite: back on the platform, the next cast counts from 0 and bites.
        UICamera.Click(Find("FishingWorld/sites/site_3"));
        Assert.True(RunUntil(() => Owner.SiteNum == 3));
        UICamera.Click(Find("FishingWorld/OperBtns/Start"));
        Settle();
        // 13.5 s into the wait for a bite, the player leaves, then sits down again; the next cast
        // counts from 0 and still bites.
        Engine.RunFor(13.5f);
        Leave();
        UICamera.Click(Find("FishingWorld/sites/site_3"));
        Assert.True(RunUntil(() => Owner.SiteNum == 3));
        Cast(perfect: true);
        Assert.NotNull(Find("UI Root/FishReport"));
    }

    [Fact]
    public void SyncShowsTheOthersMessagesAndDepartures()
    {
        Act("ann", 1);
        Act("ann", 2, "DY001", "YE001", 4);
        Join();
        int ann = Data("ann").Player.PlayerId;
        // Method 7 from ann leaves her platform: after the next sync her SiteNum is 0, and
        // LastMsgId is the newest message id.
        Act("ann", 7);
        Engine.RunFor(60);
        Settle();
        Assert.Equal("ann来钓鱼了", Label("FishingWorld/Message/Label"));
        Assert.Equal(State.FishScenes.Single().Messages.Max(m => m.MsgId), UserData.Instance().LastMsgId);
        Assert.Equal(0, UserData.Instance().FishInfos.Single(f => f.Player.PlayerId == ann).SiteNum);

        // Idle for 20 minutes, she is out of the scene: her figure goes.
        Fisher("ann").LastAction -= TimeSpan.FromMinutes(20);
        Engine.RunFor(60);
        Settle();
        Assert.Null(Find("Player_" + ann));
        Assert.Equal(P.PlayerId, UserData.Instance().FishInfos.Single().Player.PlayerId);
    }

    [Fact]
    public void AnIdlePlayerIsTakenOffThePlatformThenSentBackToWorld()
    {
        Join();
        Sit(3);
        // Ten minutes idle takes the player off the platform; twenty minutes more sends them back
        // to World.
        Fisher("demo1").LastAction -= TimeSpan.FromMinutes(10);
        Engine.RunFor(60);
        Settle();
        Assert.Equal("您长时间没有钓鱼，已人钓鱼台上下来", FloatAlert);
        Assert.Equal(0, Owner.SiteNum);

        Find("FloatAlertView").name = "old alert";
        Fisher("demo1").LastAction -= TimeSpan.FromMinutes(20);
        Engine.RunFor(60);
        Settle();
        Assert.Equal("您长时间没有钓鱼，先回去休息休息吧", FloatAlert);
        Assert.Equal("World", SSI.SceneName);
    }

    /// <summary>Joins with the stamina, gold and diamonds given, and buys stamina through the confirm dialog.</summary>
    private void BuyStamina(int stamina, int gold, int money)
    {
        Register("demo1");
        GameServer.PlayerData me = Data("demo1");
        (me.Stamina, me.StaminaDay, me.Player.PlayerGold, me.Player.PlayerMoney) = (stamina, State.Now.Date, gold, money);
        Join();
        UICamera.Click(Find("FishingWorld/Energy/tl_btn"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
    }

    [Fact]
    public void BuyStaminaWithGold()
    {
        BuyStamina(10, 1000, 100);
        Assert.Equal("50/50", Label("FishingWorld/Energy/tl_lab"));
        // Stamina goes from 10 to 50 for 100 gold, and diamonds are untouched.
        Assert.Equal((900, 100), (P.PlayerGold, P.PlayerMoney));
        Assert.Equal((50, 900), (Data("demo1").Stamina, Data("demo1").Player.PlayerGold));
    }

    [Fact]
    public void ShortOfGoldDiamondsPayAndShortOfBothNothing()
    {
        BuyStamina(10, 50, 15);
        Assert.Equal("50/50", Label("FishingWorld/Energy/tl_lab"));
        // With 50 gold and 15 diamonds the buy is paid with 10 diamonds. A second buy at 50 gold
        // and 5 diamonds is refused, and nothing changes.
        Assert.Equal((50, 5), (P.PlayerGold, P.PlayerMoney));

        UICamera.Click(Find("FishingWorld/Energy/tl_btn"));
        UICamera.Click(Find("UI Root/AlertView/AlertConfirm/okBtn"));
        Settle();
        Assert.Equal("金币和钻石都不足", FloatAlert);
        Assert.Equal((50, 5), (P.PlayerGold, P.PlayerMoney));
    }

    [Fact]
    public void TheCameraEasesToItsRestingZoomAndGgggLoadsGuochang()
    {
        Join();
        // No touches: the zoom eases to its resting size.
        Engine.RunFor(2);
        // Equal to 2 decimal places: after 2 seconds with no touches the camera's size rests at 7.
        Assert.Equal(7, Camera.main.orthographicSize, 2);

        Find("Main Camera").GetComponent<FishDrag>().gggg();
        Settle();
        Assert.Equal("guochang", Application.loadedLevelName);
    }
}
