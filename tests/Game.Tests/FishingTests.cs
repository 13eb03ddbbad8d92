// The fishing jobs H1-H9 (shared/JOBS.md), and the rules and error paths they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FishingTests : GameTest
{
    /// <summary>The server's dice, fixed: every roll of Next(max) answers the value.</summary>
    private class Roll : System.Random
    {
        private readonly int value;
        public Roll(int value) { this.value = value; }
        public override int Next(int maxValue) => value;
    }

    /// <summary>The player's own fishing info (FishingView works on the same object).</summary>
    private static FishInfo Owner => UserData.Instance().FishInfos.First(f => f.Player.PlayerId == P.PlayerId);

    private GameServer.PlayerData Data(string account) => State.FindByCode(account);

    private GameServer.Fisher Fisher(string account) => State.FishScenes.SelectMany(s => s.Fishers).First(f => f.Data == Data(account));

    private static string Label(string path) => Find(path).GetComponent<UILabel>().text;

    /// <summary>Another player's client: a fishHandler request of the account (registered first if unknown).</summary>
    private GameServer.Reply Act(string account, int method, string scene = "", string site = "", string bait = "", int seat = 0)
    {
        Register(account);
        var request = new GameServer.Request { Action = "fishHandler", Caller = Data(account) };
        request.Params.AddRange(new[] { method.ToString(), scene, site, bait, seat.ToString(), "0" });
        lock (State) return GameServer.FishHandler.Handle(State, request);
    }

    /// <summary>Signs in (the tutorials done, unless the fishing one is left open) and opens World's fishing window.</summary>
    private void OpenLobby(bool fishTaught = true)
    {
        PlayerPrefs.SetInt("Teach", 1);
        PlayerPrefs.SetInt("TeachFish", fishTaught ? 1 : 0);
        SignIn();
        OpenView<JoinFishing>("Prefab/UI/Fishing/FishingStart", "FishingView");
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
        Assert.True(RunUntil(() => Find("FishPanel") != null));
        Settle();
        UICamera.Click(Find("UI Root/FishPanel/Down/Fishing_Button"));
        Settle();
    }

    /// <summary>Casts, answers the bite when its warning shows, and reels in with the arrow in the perfect zone or
    /// in the good one before it (the zone is centred where the bar's left part ends).</summary>
    private static void Cast(bool perfect)
    {
        UICamera.Click(Find("FishingWorld/OperBtns/Start"));
        Settle();
        GameObject cue = Find("FishingWorld/OperBtns/Cue");
        Assert.True(RunUntil(() => cue.transform.Find("Warning").gameObject.activeSelf, 15));
        UICamera.Click(cue);
        Transform bar = Find("FishingWorld/ProgressBar").transform;
        int centre = (int)bar.Find("Left").localPosition.x + bar.Find("Left").GetComponent<UISprite>().width / 2;
        Assert.True(RunUntil(() =>
        {
            int x = (int)bar.Find("arrow").localPosition.x;
            return perfect ? Math.Abs(x - centre) <= 20 : x >= centre - 73 && x < centre - 20;
        }));
        UICamera.Click(Find("FishingWorld/OperBtns/shougan"));
        Settle();
    }

    /// <summary>Clicks the lobby's search, opens its number pad (keys labelled with their digits, as the prefab's
    /// were), types the code and submits it.</summary>
    private static void JoinByCode(string code)
    {
        UICamera.Click(Find("UI Root/FishingView/JoinSearch"));
        GameObject pad = Find("UI Root/SelectNumView");
        pad.AddComponent<SelectNumView>();
        for (int key = 1; key <= 10; key++)
            pad.transform.Find((key < 6 ? "Down/Line1/" : "Down/Line2/") + key).GetComponentInChildren<UILabel>().text = (key % 10).ToString();
        Settle();
        foreach (char digit in code)
        {
            int key = digit == '0' ? 10 : digit - '0';
            UICamera.Click(pad.transform.Find((key < 6 ? "Down/Line1/" : "Down/Line2/") + key).gameObject);
        }
        UICamera.Click(pad.transform.Find("Down/Submit").gameObject);
        Settle();
    }

    [Fact]
    public void H1_QuickJoinListsThePlayerAndGoesFishing()
    {
        OpenLobby();
        UICamera.Click(Find("UI Root/FishingView/JoinFastly"));
        Settle();

        Assert.Equal(State.FishScenes.Single().Code, UserData.Instance().FishSceneCode);
        Assert.Equal(4, UserData.Instance().FishSceneCode.Length);
        Assert.Equal(P.PlayerId, UserData.Instance().FishInfos.Single().Player.PlayerId);
        Assert.Equal("Fishing", SSI.SceneName);
        EndTransition();
        Assert.Equal("Fishing", Application.loadedLevelName);
    }

    [Fact]
    public void H1_JoinByTheSceneCode()
    {
        Act("ann", 1);
        string code = State.FishScenes.Single().Code;
        OpenLobby();
        JoinByCode(code);

        Assert.Equal(code, UserData.Instance().FishSceneCode);
        Assert.Equal(2, UserData.Instance().FishInfos.Count);
        Assert.Null(Find("SelectNumView"));
        Assert.Equal("Fishing", SSI.SceneName);
    }

    [Fact]
    public void H1_AnUnknownOrShortCodeJoinsNothing()
    {
        OpenLobby();
        JoinByCode("12");
        Assert.Equal("请输入4位场景编号", FloatAlert);
        Assert.Equal(0, Requests("demo1", "fishHandler", 1));

        Find("FloatAlertView").name = "old alert";
        UICamera.Click(Find("UI Root/SelectNumView/Down/Clear"));
        JoinByCode("0000");
        Assert.Equal("钓鱼场不存在", FloatAlert);
        Assert.Null(UserData.Instance().FishSceneCode);
        Assert.Empty(State.FishScenes);
        Assert.NotNull(Find("SelectNumView"));
        Assert.NotEqual("Fishing", SSI.SceneName);
    }

    [Fact]
    public void H2_TheSceneShowsEveryFisherAndTheFirstTimeTutorial()
    {
        Act("ann", 1);
        Act("ann", 2, "", "DY001", "YE001", 4);
        Join(fishTaught: false);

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
    public void H3_TakeAPlatform()
    {
        Join();
        Sit(3);

        Assert.Equal(3, Owner.SiteNum);
        Assert.Equal((3, "DY001", "YE001"), (Fisher("demo1").SiteNum, Fisher("demo1").SiteCode, Fisher("demo1").BaitCode));
        Assert.Equal(-9, Find("Player_" + P.PlayerId).transform.position.x, 3);
        Assert.NotNull(Find("FishingWorld/OperBtns/Start"));
        Assert.Null(Find("FishPanel"));
    }

    [Fact]
    public void H3_ATakenPlatformIsRefused()
    {
        Act("ann", 1);
        Act("ann", 2, "", "DY001", "YE001", 4);
        Join();
        UICamera.Click(Find("FishingWorld/sites/site_4"));
        Assert.Equal("已经有人在钓鱼台上了哦,换个吧", FloatAlert);
        Assert.Null(Find("FishPanel"));

        // Taken after the scene was listed: the server refuses it.
        Find("FloatAlertView").name = "old alert";
        Act("ann", 2, "", "DY001", "YE001", 5);
        Sit(5);
        Assert.Equal("已经有人在钓鱼台上了哦,换个吧", FloatAlert);
        Assert.Equal(0, Owner.SiteNum);
        Assert.Equal(0, Fisher("demo1").SiteNum);
    }

    [Fact]
    public void H4_ChooseBaitAndSite()
    {
        Register("demo1");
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
        Assert.Equal("DY002", Find("UI Root/FishPanel/Down/left/img").GetComponent<UISprite>().spriteName);
        UICamera.Click(Find("UI Root/FishPanel/Down/Fishing_Button"));
        Settle();

        Assert.Equal(("YE002", "DY002", 2), (Owner.BaitCode, Owner.SiteCode, Owner.SiteNum));
        Assert.Equal(("YE002", "DY002", 2), (Fisher("demo1").BaitCode, Fisher("demo1").SiteCode, Fisher("demo1").SiteNum));
    }
}
