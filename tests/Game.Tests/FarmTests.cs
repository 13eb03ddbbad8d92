// The farm jobs, and the rules and error paths they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests : GameTest
{
    /// <summary>
    /// Looks the room up again on every use, so a test still reaches the current FarmRoom after a
    /// transition has loaded the Farm scene again.
    /// </summary>
    private static FarmRoom Room => Find("FarmRoom").GetComponent<FarmRoom>();

    /// <summary>Signs in and enters the farm of UIStatus.FriendId (0: the own one) as CreatUI's farm button does.</summary>
    private void EnterFarm(string account = "demo1")
    {
        // Enter signs the account in first; the farm load below then reads UIStatus.FriendId,
        // which tests set beforehand to visit another player's farm.
        Enter(account);
        Find("UI Root/CreatUI").AddComponent<CreatUI>().ffffff();
        // Settle runs the load request to its reply, and EndTransition finishes the scene change,
        // so the asserts that follow see the Farm scene and its objects.
        Settle();
        EndTransition();
    }

    private static void Click(string path)
    {
        // Settles after every click, so the request a click sends has been answered before the
        // next step reads any state.
        UICamera.Click(Find(path));
        Settle();
    }

    /// <summary>The names of the children of the object at the path (looking creates nothing).</summary>
    private static string[] Children(string path) => Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();

    /// <summary>The account's starting land plot, placed on the farm on the server.</summary>
    private GameServer.Build Plot(string account = "demo1")
    {
        Register(account);
        // The first build of type 6001 is the account's starting plot; flag 2 is the placed state
        // that PlaceTheLandAndSave also asserts, and cells 10,12 give it a position on the farm.
        GameServer.Build plot = State.FindByCode(account).Builds.First(b => b.BuildType == 6001);
        plot.BuildFlag = 2;
        plot.StartX = 10;
        plot.StartY = 12;
        return plot;
    }

    /// <summary>A seed on the account's placed plot, watered the given seconds ago (null: not yet watered).</summary>
    private GameServer.Seed Sow(string code, int? wateredAgo, string account = "demo1")
    {
        // Registers the account and places its plot through Plot, so the seed always has a land to
        // sit on.
        GameServer.Build plot = Plot(account);
        GameServer.PlayerData owner = State.FindByCode(account);
        var seed = new GameServer.Seed { SId = State.NextId(), OwnerId = owner.Player.PlayerId, SeedCode = code, LandId = plot.BuildId };
        // With a value, the seed counts as growing and its start and last watering are both that
        // many seconds back: Sow("ZZ1001", 120) is already ripe on entry, since ZZ1001 plants with
        // 120 s remaining. With null, the fields keep their defaults and the seed waits for water.
        if (wateredAgo.HasValue)
        {
            seed.Growing = true;
            seed.StartedAt = seed.LastWatered = State.Now.AddSeconds(-wateredAgo.Value);
        }
        owner.Seeds.Add(seed);
        return seed;
    }

    /// <summary>
    /// The seed's object lives under its land's front child, named by SId: land 7 and seed 9 give
    /// "7/front/9".
    /// </summary>
    private static string SeedPath(GameServer.Seed seed) => seed.LandId + "/front/" + seed.SId;

    /// <summary>
    /// Single throws unless exactly one shown seed has this SId, so a missing or doubled seed also
    /// fails the test.
    /// </summary>
    private static SeedInfo Shown(GameServer.Seed seed) => SSI.farmInfo.SeedInfos.Single(s => s.SId == seed.SId);

    [Fact]
    public void EnterFarmShowsTheObstaclesNotYetCleared()
    {
        // OB002 is marked cleared on the server before entering: the farm info lists only cleared
        // codes, and the scene builds only the remaining OB001 and OB003.
        Register("demo1");
        State.FindByCode("demo1").ClearedObstacles.Add("OB002");
        EnterFarm();
        Assert.Equal("Farm", SSI.SceneName);
        Assert.Equal("Farm", Application.loadedLevelName);
        Assert.Equal(new[] { "OB002" }, SSI.farmInfo.ObstacleCodes);
        Assert.Equal(new[] { "OB001", "OB003" }, Children("FarmRoom/obstacles"));
    }

    [Fact]
    public void ClearAnObstacle()
    {
        EnterFarm();
        // The first click brings up the obstacle's bubble, and clicking the bubble opens the
        // removal window with its price.
        Click("FarmRoom/obstacles/OB001/Child0/Child0");
        Click("FarmRoom/obstacles/OB001/Child0/Child0/paopao");
        Assert.Equal("50", Find("UI Root/RemoveInformation(Clone)/Child0/Require/2/Coin").GetComponent<UILabel>().text);
        Click("UI Root/RemoveInformation(Clone)/Child0/Sure");
        Assert.Equal(new[] { "OB002", "OB003" }, Children("FarmRoom/obstacles"));
        Assert.Equal(new[] { "OB001" }, State.FindByCode("demo1").ClearedObstacles);
        // 50 paid, and OB001's RuleObstacleReward, 20 gold, given.
        Assert.Equal(1000 - 50 + 20, State.FindByCode("demo1").Player.PlayerGold);
    }

    [Fact]
    public void PlantASeed()
    {
        // The plot is placed before entering, so its front is there to click.
        GameServer.Build plot = Plot();
        EnterFarm();
        Click(plot.BuildId + "/front");
        Assert.Equal(new[] { "ZZ1001", "ZZ1002", "ZZ1003" }, Children("UI Root/PlantManage/Scroll View/Grid"));
        // ZZ1003 (level 5, magic 100) is beyond the new player: offered as a preview, with its Lock marker.
        Assert.Equal(new[] { false, false, true }, Find("UI Root/PlantManage/Scroll View/Grid").transform.Cast<Transform>().Select(t => t.Find("Lock").gameObject.activeSelf));
        Click("UI Root/PlantManage/Scroll View/Grid/ZZ1001");
        SeedInfo seed = Assert.Single(SSI.farmInfo.SeedInfos);
        // A new seed has its full 120 s remaining and Growing 0 until it is watered, so its water
        // bubble shows. Gold goes from 1000 to 990.
        Assert.Equal(("ZZ1001", 120, 0), (seed.SeedCode, seed.Remain, seed.Growing));
        Assert.NotNull(Find(plot.BuildId + "/front/" + seed.SId + "/" + seed.SId + "_Water"));
        Assert.Equal(990, State.FindByCode("demo1").Player.PlayerGold);
    }

    [Fact]
    public void WaterTakesOffTheSecondsTheServerSays()
    {
        GameServer.Seed seed = Sow("ZZ1001", null);
        EnterFarm();
        // CancelInvoke stops only the repeating call in this room; the seeds then change only when
        // a reply arrives.
        Room.CancelInvoke("SeedSetRepeat"); // the farm's 1 s countdown, held still to see the reply's seconds alone
        Click(SeedPath(seed) + "/" + seed.SId + "_Water");
        // 108 = 120 - 12: watering takes off a tenth of ZZ1001's 120 s, RemainWater counts those
        // 12 s, and the server keeps the same 12 in Bonus.
        Assert.Equal((108, 12, 1), (Shown(seed).Remain, Shown(seed).RemainWater, Shown(seed).Growing));
        Assert.Equal(12, seed.Bonus);
    }

    [Fact]
    public void Fertilise()
    {
        GameServer.Seed seed = Sow("ZZ1002", 0);
        EnterFarm();
        Room.CancelInvoke("SeedSetRepeat");
        // Read after the countdown is stopped, so the only change to Remain is the fertiliser's
        // 300 s.
        int before = Shown(seed).Remain;
        Click(SeedPath(seed));
        Click("UI Root/SeedInformation(Clone)/1/manure");
        Click("UI Root/PlantManage/Scroll View/Grid/FL1001");
        Assert.Equal((before - 300, 300), (Shown(seed).Remain, seed.Bonus));
        // The fertiliser is paid from PlayerMoney, not gold, which leaves 98.
        Assert.Equal(98, State.FindByCode("demo1").Player.PlayerMoney);
    }

    [Fact]
    public void FinishNow()
    {
        GameServer.Seed seed = Sow("ZZ1002", 0);
        EnterFarm();
        Click(SeedPath(seed));
        // Accelerate drops both Remain and RemainWater to 0, so the pick bubble replaces the water
        // one, and PlayerMoney is left at 99.
        Click("UI Root/SeedInformation(Clone)/1/accelerate");
        Assert.Equal((0, 0), (Shown(seed).Remain, Shown(seed).RemainWater));
        Assert.NotNull(Find(SeedPath(seed) + "/" + seed.SId + "_Pick"));
        Assert.Equal(99, State.FindByCode("demo1").Player.PlayerMoney);
    }

    [Fact]
    public void HarvestFillsTheBarn()
    {
        // Watered 120 s ago, the ZZ1001 seed is ripe on entry, so its pick bubble is there at
        // once.
        GameServer.Seed seed = Sow("ZZ1001", 120);
        EnterFarm();
        Click(SeedPath(seed) + "/" + seed.SId + "_Pick");
        Assert.Empty(SSI.farmInfo.SeedInfos);
        // The seed is gone from the client's list and from the land's children; the server adds 5
        // of its produce, NC1001, to the barn.
        Assert.DoesNotContain(seed.SId.ToString(), Children(seed.LandId + "/front"));
        Assert.Equal(5, State.FindByCode("demo1").Barn["NC1001"]);
    }

    [Fact]
    public void SellFromTheBarn()
    {
        Register("demo1");
        State.FindByCode("demo1").Barn["NC1002"] = 4;
        EnterFarm();
        Room.OpenStoreHouse();
        Settle();
        // The first cell of the grid shows the produce code as its first child and the barn's
        // count, 4, in its Count label.
        Assert.Equal(("NC1002", "4"), (Children("UI Root/StoreHouse(Clone)/Scroll View/Grid/0")[0], Find("UI Root/StoreHouse(Clone)/Scroll View/Grid/0/Count").GetComponent<UILabel>().text));
        Click("UI Root/StoreHouse(Clone)/Scroll View/Grid/0");
        Click("UI Root/PlantDeal(Clone)/Content/Middle/Increase");
        // One Increase sets 2 items, and the label shows their total, 24: 12 gold each. The sale
        // leaves 4 - 2 = 2 in the barn and lifts gold from 1000 to 1024.
        Assert.Equal("24", Find("UI Root/PlantDeal(Clone)/Content/Middle/Label").GetComponent<UILabel>().text);
        Click("UI Root/PlantDeal(Clone)/Content/Sell");
        Assert.Equal("出售成功！", FloatAlert);
        Assert.Equal(2, State.FindByCode("demo1").Barn["NC1002"]);
        Assert.Equal(1024, State.FindByCode("demo1").Player.PlayerGold);
    }

    [Fact]
    public void VisitAFriendsFarm()
    {
        GameServer.Seed seed = Sow("ZZ1001", 0, "demo2");
        Register("demo1");
        // demo1 is made to follow demo2 on the server, so the friend list shows demo2's id after
        // the random item.
        State.Follows.Add(new GameServer.Follow { From = State.FindByCode("demo1").Player.PlayerId, To = seed.OwnerId });
        EnterFarm();
        Room.FarmFriendButtonClick();
        Settle();
        Assert.Equal(new[] { "random", seed.OwnerId.ToString() }, Children("UI Root/PlantManage/Scroll View/Grid"));
        Click("UI Root/PlantManage/Scroll View/Grid/" + seed.OwnerId);
        EndTransition();
        Assert.Equal(seed.OwnerId, UIStatus.FriendId);
        Assert.NotNull(Find(SeedPath(seed)));
        Assert.Equal("demo2", Find("UI Root/SubView/Player/RightBack/Label").GetComponent<UILabel>().text);
        // transform.Find also reaches inactive objects, which GameObject lookups by path skip;
        // MakeFriends is hidden because demo1 already follows the owner.
        Assert.False(Find("UI Root").transform.Find("SubView/MakeFriends").gameObject.activeSelf);
        // The visit is written to the owner's farm log as one entry of type 1 under the visitor's
        // name.
        Assert.Equal(("demo1", 1), (State.FindByCode("demo2").FarmLog.Single().Name, State.FindByCode("demo2").FarmLog.Single().MessageType));
    }

    /// <summary>Visits the farm of another player at random (the random item of the friend list).</summary>
    private void VisitAtRandom()
    {
        // demo2 is registered before demo1 signs in through EnterFarm, so the random pick has
        // exactly one other player to land on.
        Register("demo2");
        EnterFarm();
        Room.FarmFriendButtonClick();
        Settle();
        Click("UI Root/PlantManage/Scroll View/Grid/random");
        EndTransition();
    }

    [Fact]
    public void BefriendTheOwner()
    {
        VisitAtRandom();
        // The only other player is demo2, so the random visit always lands on demo2's farm.
        Assert.Equal(State.FindByCode("demo2").Player.PlayerId, UIStatus.FriendId);
        Assert.NotNull(Find("UI Root/SubView/MakeFriends"));
        Room.MakeFriendsButton();
        Settle();
        Assert.False(Find("UI Root").transform.Find("SubView/MakeFriends").gameObject.activeSelf);
        Assert.True(State.IsFollowing(State.FindByCode("demo1").Player.PlayerId, UIStatus.FriendId));
    }

    [Fact]
    public void LeaveTheFarm()
    {
        VisitAtRandom();
        // GoHome loads demo1's own farm: FriendId goes back to 0, the farm info is demo1's, and
        // the visitor's SubView is gone.
        Room.GoHomeButton();
        Settle();
        EndTransition();
        Assert.Equal(0, UIStatus.FriendId);
        Assert.Equal(State.FindByCode("demo1").Player.PlayerId, SSI.farmInfo.Player.PlayerId);
        Assert.Null(Find("UI Root/SubView"));
        Room.GoFriendHouseButton();
        // Read with no Settle between: GoFriendHouseButton sets the scene name and LoadOwner at
        // once.
        Assert.Equal(("Main", false), (SSI.SceneName, UIStatus.LoadOwner));
        Room.BackToWorld();
        Assert.Equal("World", SSI.SceneName);
        // BackToWorld drops the farm info as soon as it is called, before the transition to World
        // has finished.
        Assert.Null(SSI.farmInfo);
        EndTransition();
        Assert.Equal("World", Application.loadedLevelName);
    }

    [Fact]
    public void FarmLogListsTheVisits()
    {
        Register("demo1");
        // Eve's type-2 entry is the later one, and the list shows the newest entry first; the type
        // decides the wording of each line.
        State.FindByCode("demo1").FarmLog.Add(new GameServer.MessageInfo { MessageType = 1, CreateTime = "05-01 10:00", Name = "Bob" });
        State.FindByCode("demo1").FarmLog.Add(new GameServer.MessageInfo { MessageType = 2, CreateTime = "05-01 11:00", Name = "Eve" });
        EnterFarm();
        Room.FarmDiaryButton();
        Settle();
        UITextList log = Find("UI Root/ComContent/TextList").GetComponent<UITextList>();
        string[] lines = log.textLabel.text.Split('\n');
        Assert.Equal(2, lines.Length);
        Assert.Contains("Eve", lines[0]);
        Assert.Contains("浇水", lines[0]);
        Assert.Contains("Bob", lines[1]);
        Assert.Contains("来你的庄园参观", lines[1]);
        // Closing the log empties its label's text.
        Room.CloseTextList(log);
        Assert.Equal("", log.textLabel.text);
    }

    [Fact]
    public void PlaceTheLandAndSave()
    {
        EnterFarm();
        // Opens the farm's edit mode; tab 6 of the bottom buttons lists lands, with two enabled
        // category labels.
        Find("UI Root/Edit").AddComponent<Command>().FarmEditModel();
        Click("UI Root/Edit/BottomButtons/6");
        Assert.Equal(new[] { "土地", "地面装饰" }, Find("UI Root/Edit/Button_Tec/Labels").GetComponentsInChildren<UILabel>().Where(l => l.enabled).Select(l => l.text));
        // Clicking the idle land cell places the starting plot: flag 2, with a child named after
        // SSI.circle under it.
        Click("UI Root/Edit/Button_Tec/FurnitureScrollView/Scroll View/Grid/landIdleCell(Clone)");
        Build land = SSI.farmInfo.Builds.Single(b => b.BuildType == 6001);
        Assert.Equal(2, land.BuildFlag);
        Assert.NotNull(Find(land.BuildId + "/" + SSI.circle));
        // A second plot, bought, goes where it does not overlap the first (both take 2 by 2 cells).
        Click("UI Root/Edit/Button_Tec/Labels/0");
        Click("UI Root/Edit/Button_Tec/FurnitureScrollView/Scroll View/Grid/landIdleCell(Clone)");
        Build second = SSI.farmInfo.Builds.Last();
        // The plots take 2 by 2 cells, so two placed plots are apart by 2 or more cells on at
        // least one axis.
        Assert.True(Math.Abs(second.StartX - land.StartX) >= 2 || Math.Abs(second.StartY - land.StartY) >= 2);
        // The save sends the placements: the server's copy of the first plot ends up with the
        // client's flag and cells, and buildInfos is emptied.
        Room.SaveBuilding();
        Settle();
        GameServer.Build saved = State.FindByCode("demo1").Builds.Single(b => b.BuildId == land.BuildId);
        Assert.Equal((2, land.StartX, land.StartY), (saved.BuildFlag, saved.StartX, saved.StartY));
        Assert.Empty(GameSingleInstance.GetInstance().buildInfos);
    }

    [Fact]
    public void AFailedFarmLoadStaysWhereItWas()
    {
        Enter();
        // 99999 is a FriendId that no registered player has, so the farm load fails.
        UIStatus.FriendId = 99999;
        Find("UI Root/CreatUI").AddComponent<CreatUI>().ffffff();
        Settle();
        Assert.Null(SSI.farmInfo);
        Assert.NotEqual("Farm", SSI.SceneName);
        // The failed load leaves the scene and farm info as they were and shows no floating alert.
        Assert.Null(FloatAlert);
    }

    [Fact]
    public void ObstaclesAreClearedOnlyWhenPaidAndKnown()
    {
        Register("demo1");
        // 40 gold is below the 50 the obstacle asks.
        State.FindByCode("demo1").Player.PlayerGold = 40;
        EnterFarm();
        Click("FarmRoom/obstacles/OB001/Child0/Child0");
        Click("FarmRoom/obstacles/OB001/Child0/Child0/paopao");
        // 50 gold asked, 40 held: the cost shows red and Sure does nothing.
        Assert.Equal(new Color(236 / 255f, 28 / 255f, 27 / 255f, 1), Find("UI Root/RemoveInformation(Clone)/Child0/Require/2/Coin").GetComponent<UILabel>().color);
        Click("UI Root/RemoveInformation(Clone)/Child0/Sure");
        // Counts demo1's farmHandler requests with method 2: none were sent, so the refusal
        // happens on the client.
        Assert.Equal(0, Requests("demo1", "farmHandler", 2));
        Assert.Contains("OB001", Children("FarmRoom/obstacles"));

        // Sends the clearing request by hand for a code the farm does not have, so the server's
        // own check answers with its alert.
        FarmService.CtosAction(2, 0, "OB999");
        Settle();
        Assert.Equal("障碍物不存在", FloatAlert);
    }

    [Fact]
    public void PlantingWithoutTheSeedsPriceIsRefused()
    {
        GameServer.Build plot = Plot();
        // 5 gold is below the 10 that planting ZZ1001 costs in PlantASeed.
        State.FindByCode("demo1").Player.PlayerGold = 5;
        EnterFarm();
        Click(plot.BuildId + "/front");
        Click("UI Root/PlantManage/Scroll View/Grid/ZZ1001");
        Assert.Equal("金币不足", FloatAlert);
        Assert.Empty(SSI.farmInfo.SeedInfos);
        // Nothing is planted on either side: no seed in the farm info, none on the server.
        Assert.Empty(State.FindByCode("demo1").Seeds);
    }

    [Fact]
    public void ALockedSeedIsRefused()
    {
        GameServer.Build plot = Plot();
        EnterFarm();
        Click(plot.BuildId + "/front");
        // ZZ1003 is the locked preview: clicking it is refused, and gold stays at 1000.
        Click("UI Root/PlantManage/Scroll View/Grid/ZZ1003");
        Assert.Equal("等级不足", FloatAlert);
        Assert.Empty(State.FindByCode("demo1").Seeds);
        Assert.Equal(1000, State.FindByCode("demo1").Player.PlayerGold);
    }

    [Fact]
    public void AnUnripeSeedIsDugUpWithoutProduce()
    {
        GameServer.Seed seed = Sow("ZZ1002", 0);
        EnterFarm();
        // Watered just now, ZZ1002 is far from ripe, so it has no pick bubble.
        Assert.Null(Find(SeedPath(seed) + "/" + seed.SId + "_Pick"));
        Click(SeedPath(seed));
        Click("UI Root/SeedInformation(Clone)/1/remove");
        Assert.Empty(SSI.farmInfo.SeedInfos);
        Assert.Empty(State.FindByCode("demo1").Seeds);
        // Removing an unripe seed deletes it on both sides and adds nothing to the barn.
        Assert.Empty(State.FindByCode("demo1").Barn);
    }

    [Fact]
    public void AWateredSeedRipensAfterItsRuleTime()
    {
        DateTime start = State.Now;
        // The server's clock is frozen at the start, so the client's seconds can run on while the
        // server's time stands still.
        State.Clock = () => start;
        GameServer.Seed seed = Sow("ZZ1001", 0);
        EnterFarm();
        // The water lasts a tenth of the 120 s: then the bubble asks again.
        Engine.RunFor(13);
        Assert.NotNull(Find(SeedPath(seed) + "/" + seed.SId + "_Water"));
        // 13 + 110 = 123 s, past the seed's 120 s, so the countdown shows the pick bubble.
        Engine.RunFor(110);
        Assert.NotNull(Find(SeedPath(seed) + "/" + seed.SId + "_Pick"));
        // The server time is then moved to the ripe moment, so the harvest is accepted.
        State.Clock = () => start.AddSeconds(120);
        Click(SeedPath(seed) + "/" + seed.SId + "_Pick");
        Assert.Equal(5, State.FindByCode("demo1").Barn["NC1001"]);
    }

    [Fact]
    public void AVisitorMayWaterButNotPlant()
    {
        GameServer.Seed seed = Sow("ZZ1001", null, "demo2");
        GameServer.PlayerData owner = State.FindByCode("demo2");
        // A second, empty plot is added to the owner's farm, to check that the visitor cannot
        // plant on it.
        owner.Builds.Add(new GameServer.Build { BuildId = State.NextId(), BuildCode = "TD6001", BuildType = 6001, BuildFlag = 2, StartX = 20, StartY = 10 });
        VisitAtRandom();
        Click(owner.Builds.Last().BuildId + "/front");
        // The planting window stays inactive for a visitor.
        Assert.False(Find("UI Root").transform.Find("PlantManage").gameObject.activeSelf);
        Click(SeedPath(seed) + "/" + seed.SId + "_Water");
        Assert.Equal(12, seed.Bonus);
        // The owner's log holds the visit (type 1), then the watering (type 2).
        Assert.Equal(new[] { 1, 2 }, owner.FarmLog.Select(m => m.MessageType));
    }

    [Fact]
    public void VisitingAtRandomWithNoOtherPlayerIsRefused()
    {
        EnterFarm();
        Room.FarmFriendButtonClick();
        Settle();
        // With no other player registered, the list holds only the random item, and choosing it
        // shows an alert and leaves FriendId at 0.
        Assert.Equal(new[] { "random" }, Children("UI Root/PlantManage/Scroll View/Grid"));
        Click("UI Root/PlantManage/Scroll View/Grid/random");
        Assert.Equal("还没有其他玩家", FloatAlert);
        Assert.Equal(0, UIStatus.FriendId);
    }

    [Fact]
    public void LandIsSoldByTheTierTheMagicValueReaches()
    {
        Plot();
        EnterFarm();
        Find("UI Root/Edit").AddComponent<Command>().FarmEditModel();
        Click("UI Root/Edit/BottomButtons/6");
        // Magic value 18 (the starting outfit) reaches the first tier (4 plots, magic 0) but not the second (magic 50),
        // whose price a plot costs.
        Transform cell = Find("UI Root/Edit/Button_Tec/FurnitureScrollView/Scroll View/Grid/landIdleCell(Clone)").transform;
        Assert.Equal(("1/4", "300"), (cell.Find("Sprite/sum").GetComponent<UILabel>().text, cell.Find("Sprite/cost/label").GetComponent<UILabel>().text));
        Click("UI Root/Edit/Button_Tec/FurnitureScrollView/Scroll View/Grid/landIdleCell(Clone)");
        Assert.Equal(2, SSI.farmInfo.Builds.Count(b => b.BuildType == 6001 && b.BuildFlag == 2));
        // The plot is bought at the tier's 300: 1000 - 300 = 700, and two placed plots now exist.
        Assert.Equal(700, State.FindByCode("demo1").Player.PlayerGold);

        // Two more plots on the server bring the total to 4, the tier's limit, so the next
        // purchase (request 3) is refused.
        for (int i = 0; i < 2; i++) State.AddBuild(State.FindByCode("demo1"), "TD6001");
        FarmService.CtosAction(3);
        Settle();
        Assert.Equal("土地已达上限", FloatAlert);
    }

    [Fact]
    public void ResetBuildingsUndoesWhatWasNotSaved()
    {
        EnterFarm();
        Find("UI Root/Edit").AddComponent<Command>().FarmEditModel();
        Click("UI Root/Edit/BottomButtons/6");
        Click("UI Root/Edit/Button_Tec/FurnitureScrollView/Scroll View/Grid/landIdleCell(Clone)");
        int land = SSI.farmInfo.Builds.Single(b => b.BuildType == 6001).BuildId;
        Assert.NotNull(Find(land.ToString()));
        // Resetting reloads the Farm scene from the server; the unsaved placement is gone there,
        // and the server's plot keeps flag 0.
        Room.ResetBuildings();
        Settle();
        Assert.Equal("Farm", Application.loadedLevelName);
        Assert.Null(Find(land.ToString()));
        Assert.Equal(0, State.FindByCode("demo1").Builds.Single(b => b.BuildId == land).BuildFlag);
    }
}
