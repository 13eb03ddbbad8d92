// The events and rewards jobs, and the rules and error paths they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Festival, gashapon, wheel, achievement and task tests. Each seeds demo1's server record through
/// Enter's callback, drives the UI or sends a service request directly, then compares the server
/// record (Me) with the client (P).
/// </summary>
public class RewardTests : GameTest
{
    private const string Menu = "UI Root/Right/Sprite/Container/Grid/";

    /// <summary>
    /// Me looks demo1 up on the server again at every access, so it always reads the current
    /// record.
    /// </summary>
    private GameServer.PlayerData Me => State.FindByCode("demo1");

    /// <summary>Signs in to World with the tutorial done, after giving the player on the server the state the test needs.</summary>
    private void Enter(System.Action<GameServer.PlayerData> state = null)
    {
        // Register must come first because Me needs the record to exist. The callback runs before
        // base.Enter, so the client loads the seeded state when it signs in.
        Register("demo1");
        state?.Invoke(Me);
        base.Enter();
    }

    /// <summary>The server's draws take the first row of a table.</summary>
    private class FirstRow : System.Random
    {
        /// <summary>
        /// Next(maxValue) always returns 0. Assigned to State.Random before Enter, it makes every
        /// prize and every wheel slot the first row of its table.
        /// </summary>
        public override int Next(int maxValue) => 0;
    }

    /// <summary>The festival icon's script in World (on Main/JinDan, which MainView hides).</summary>
    private static DoubleEggsManager Festival => Find("UI Root").transform.Find("Main/JinDan").GetComponent<DoubleEggsManager>();

    /// <summary>The gashapon screen (the menu's line1/Egg).</summary>
    private static GashaponManager Gashapon()
    {
        // The click opens the screen, and Settle lets it instantiate before FindObjectOfType looks
        // for it.
        UICamera.Click(Find(Menu + "line1/Egg"));
        Settle();
        return UnityEngine.Object.FindObjectOfType<GashaponManager>();
    }

    /// <summary>The machine's row dragged to the centre of the carousel (the third row's place: ScrollObject.State picks
    /// it there), then its prize panel.</summary>
    private static Transform Machine(GashaponManager gashapon, int eggId)
    {
        // The drag starts at the screen centre (640, 360) and moves by (eggId − 3) × 200 on y.
        // Machine 2 moves −200, one row into the third place; machine 1 moves −400.
        Program.Drag(gashapon.scrollView.GetChild(0).GetChild(eggId - 1).gameObject, new Vector2(640, 360), new Vector2(0, (eggId - 3) * 200));
        Settle();
        UICamera.Click(gashapon.gashaponsTarget.gameObject);
        Settle();
        // On the screen's child 3, the right panel's child 2 is the draw button and its child 3 is
        // the label counting down to the guaranteed three-star prize.
        return gashapon.transform.GetChild(3).Find("Gashapon_Right2");
    }

    /// <summary>The wheel (World's Main/Rotary).</summary>
    private static RotaryManager Wheel()
    {
        UICamera.Click(Find("UI Root/Main/Rotary"));
        Settle();
        return UnityEngine.Object.FindObjectOfType<RotaryManager>();
    }

    private static string Text(Transform t) => t.GetComponent<UILabel>().text;

    /// <summary>The achievement view (the menu's line4/Success), showing the achievement's levels (cell n of the first tab,
    /// then its gift button).</summary>
    private static Transform AchievementLevels(int cell)
    {
        // The grid's first tab is "0", and the cell is picked by its child name.
        UICamera.Click(Find(Menu + "line4/Success"));
        Settle();
        UICamera.Click(Find("SuccessView/Back/list/Scroll View/Grid/0/" + cell));
        UICamera.Click(Find("SuccessView/Back/detail/Labels/GiftButton"));
        Settle();
        // The gift button opens SuccessDialogView. Each child of Items_Container is one level,
        // with its Card label, its claim button "lingqu" and the "weidacheng" mark.
        return Find("SuccessDialogView/Container/Item/Items_Container").transform;
    }

    /// <summary>The task view (World's Main/Task).</summary>
    private static Transform Tasks()
    {
        // The task view opens through a click, and Settle lets it instantiate before TaskView is
        // found by name.
        UICamera.Click(Find("UI Root/Main/Task"));
        Settle();
        return Find("TaskView").transform;
    }

    private static List<Success> TaskList()
    {
        List<Success> tasks = null;
        // The answer arrives through the callback. Settle runs frames until it has fired; if no
        // reply comes, tasks stays null.
        TaskService.CtosAction(1, string.Empty, o => tasks = ((TaskService.TaskListResponse)o).Body);
        Settle();
        return tasks;
    }

    [Fact]
    public void TheGoldenEggGiftIsClaimed()
    {
        Enter();
        DoubleEggsManager festival = Festival;
        // Opening the panel spawns SpringEgg, and clicking it claims 10 diamonds. The festival
        // icon's sprite is then disabled and the egg is removed.
        festival.OpenJinDanPanel();
        UICamera.Click(Find("UI Root/SpringEgg(Clone)"));
        Settle();
        Assert.Equal(100 + 10, P.PlayerMoney);
        Assert.Equal(P.PlayerMoney, Me.Player.PlayerMoney);
        Assert.False(festival.GetComponent<UISprite>().enabled);
        Assert.Null(Find("SpringEgg(Clone)"));
    }

    [Fact]
    public void AClaimedGoldenEggStaysClaimed()
    {
        // Because GoldenEgg is already set, the panel does not open. A direct request 2 is also
        // refused, and the diamonds stay at 100.
        Enter(m => m.GoldenEgg = true);
        Festival.OpenJinDanPanel();
        Assert.Equal("您已经领取了新春大礼包", FloatAlert);
        Assert.Null(Find("SpringEgg(Clone)"));

        DoubleEggsService.CtosAction(2);
        Settle();
        Assert.Equal("您已经领取了新春大礼包", FloatAlert);
        Assert.Equal(100, Me.Player.PlayerMoney);
    }

    [Fact]
    public void SigningTodayInTheFestivalCalendar()
    {
        Enter();
        Festival.OpenChristmasPanel();
        Settle();
        // Grid child 3 is day 4, today's cell, drawn yellow and worth 400. Signing it adds 400
        // gold, records day 4 and adds the Sign mark.
        Transform today = Find("UI Root/SpringSign(Clone)/Grid").transform.GetChild(3);
        Assert.Equal(("4", "SpringFestival_YellowBack"), (today.name, today.GetComponent<UISprite>().spriteName));
        Assert.Equal("×400", Text(today.Find("Num")));
        UICamera.Click(today.gameObject);
        Settle();
        Assert.Equal(1000 + 400, P.PlayerGold);
        Assert.Equal(new[] { 4 }, Me.SignedDays);
        Assert.NotNull(today.Find("Sign(Clone)"));
    }

    [Fact]
    public void AMissedDayIsSignedForDiamondsAndASignedDayStaysSigned()
    {
        Enter();
        Festival.OpenChristmasPanel();
        Settle();
        Transform grid = Find("UI Root/SpringSign(Clone)/Grid").transform;
        // Day 1 was missed, so its Middle mark shows. Signing it needs the Ok confirm and trades
        // 10 diamonds for 100 gold.
        Assert.True(grid.GetChild(0).Find("Middle").gameObject.activeSelf);
        UICamera.Click(grid.GetChild(0).gameObject);
        UICamera.Click(Find(Ok));
        Settle();
        Assert.Equal((1000 + 100, 100 - 10), (Me.Player.PlayerGold, Me.Player.PlayerMoney));
        Assert.Equal(1000 + 100, P.PlayerGold);

        foreach (int signedOrToCome in new[] { 1, 5 })
        {
            // Request 4 is refused both for day 1, which is already signed, and for day 5, which
            // has not come yet. The signed days stay [1].
            DoubleEggsService.CtosAction(4, signedOrToCome);
            Settle();
            Assert.Equal("不能签到", FloatAlert);
        }
        Assert.Equal(new[] { 1 }, Me.SignedDays);
        // The panel is destroyed and reopened so the signed icon comes from the server's state and
        // not from the old panel. MakeUps then counts the one paid day.
        UnityEngine.Object.Destroy(Find("UI Root/SpringSign(Clone)"));
        Settle();
        Festival.OpenChristmasPanel();
        Settle();
        Transform signed = Find("UI Root/SpringSign(Clone)/Grid").transform.GetChild(0);
        Assert.Equal("DoubleEggs_SignIconFore", signed.Find("Middle").GetComponent<UISprite>().spriteName);
        Assert.Equal(1, Me.MakeUps);
    }

    [Fact]
    public void AReachedTopUpTierIsClaimedOnce()
    {
        // Having topped up 300 reaches tier 60 but not tier 980, which shows the unreachable
        // button.
        Enter(m => m.ToppedUp = 300);
        Festival.OpenNewYearPanel();
        Settle();
        Transform panel = Find("UI Root/SpringBuy(Clone)").transform;
        Assert.Equal("300", Text(panel.Find("Main/Girl/Circle/num")));
        Transform first = panel.Find("Grid/60/Sprite");
        Assert.Equal("DoubleEggs_NoSignButton", panel.Find("Grid/980/Sprite").GetComponent<UISprite>().spriteName);
        UICamera.Click(first.gameObject);
        Settle();
        // Tier 60 pays 600 gold and switches its button to the signed sprite.
        Assert.Equal(1000 + 600, P.PlayerGold);
        Assert.Equal("DoubleEggs_SignedButton", first.GetComponent<UISprite>().spriteName);

        foreach (int claimedOrNotReached in new[] { 60, 980 })
        {
            // Request 6 is refused for the tier already claimed (60) and for the unreached one
            // (980), and the gold stays at 1600.
            DoubleEggsService.CtosAction(6, claimedOrNotReached);
            Settle();
            Assert.Equal("不能领取", FloatAlert);
        }
        Assert.Equal(1000 + 600, Me.Player.PlayerGold);
    }

    [Fact]
    public void ADrawPaysAPrizeOfTheMachineAndChargesItsPrice()
    {
        State.Random = new FirstRow();
        Enter();
        GashaponManager gashapon = Gashapon();
        // The carousel lists the first three egg rules in order.
        Assert.Equal(new[] { "EGG001", "EGG002", "EGG003" }, gashapon.GetComponentsInChildren<ScrollObject>().Take(3).Select(s => s.ruleEgg.ECode));
        Transform panel = Machine(gashapon, 2);
        // The label counts draws left to the guaranteed three-star prize: 10 before this draw, 9
        // after it.
        Assert.Equal("再抽10必获得3星道具", Text(panel.GetChild(3)));
        UICamera.Click(panel.GetChild(2).gameObject);
        Settle();
        // Machine 2 costs 20 diamonds, and FirstRow's prize pays 5, so the balance is 100 − 20 + 5
        // = 85.
        Assert.Equal(100 - 20 + 5, P.PlayerMoney);
        Assert.Equal(P.PlayerMoney, Me.Player.PlayerMoney);

        // The machine's animation ends on its event: the prize dialog.
        GashaponMachines machine = gashapon.GetComponentInChildren<GashaponMachines>();
        // MachinesResponse is the animation's end event. Calling it directly opens the prize
        // dialog without playing the animation.
        machine.MachinesResponse();
        Settle();
        Transform dialog = machine.transform.parent.Find("singleDialog(Clone)").GetChild(2);
        Assert.Equal("再抽9必获得3星道具", Text(dialog.GetChild(3)));
    }

    [Fact]
    public void ADrawAgainOnOfferPaysTheOfferPriceTheButtonShows()
    {
        State.Random = new FirstRow();
        Enter(m => m.Player.PlayerGold = 200);
        // The gold machine is on offer from yesterday to tomorrow: 150 gold instead of 200.
        string from = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
        // The offer window is written both to the client's RuleEgg and to the server's rule row,
        // so the price the button shows and the price charged agree.
        RuleEgg egg = RuleData.GetInstance().GetEggs(1)[0];
        (egg.IsSpecial, egg.SpecialStart, egg.SpecialEnd) = (1, from, to);
        Newtonsoft.Json.Linq.JToken row = State.Rules.Row("RuleEgg", "ECode", egg.ECode);
        (row["IsSpecial"], row["SpecialStart"], row["SpecialEnd"]) = (1, from, to);
        GashaponManager gashapon = Gashapon();
        UICamera.Click(Machine(gashapon, 1).GetChild(2).gameObject);
        Settle();
        GashaponMachines machine = gashapon.GetComponentInChildren<GashaponMachines>();
        machine.MachinesResponse();
        Settle();
        // 200 - 150 + the first prize's 100 gold, and the dialog's button offers the next draw at 150.
        Transform more = machine.transform.parent.Find("singleDialog(Clone)").GetChild(2).GetChild(2);
        // The first draw leaves 200 − 150 + 100 = 150 gold, and the button for the next draw shows
        // 150.
        Assert.Equal((150, "150"), (P.PlayerGold, Text(more.GetChild(1).GetChild(0))));
        UICamera.Click(more.gameObject);
        Settle();
        // The second draw gives 150 − 150 + 100 = 100, on the client and on the server.
        Assert.Equal((100, 100), (P.PlayerGold, Me.Player.PlayerGold));
    }

    [Fact]
    public void TheTenthDiamondDrawGivesAThreeStarPrize()
    {
        State.Random = new FirstRow();
        // With 9 draws recorded, this is the tenth. It must add the build JJ1003, flag
        // BuildChange, and reset the machine's count to 0.
        Enter(m => m.EggDraws["EGG002"] = 9);
        Transform panel = Machine(Gashapon(), 2);
        Assert.Equal("再抽1必获得3星道具", Text(panel.GetChild(3)));
        UICamera.Click(panel.GetChild(2).gameObject);
        Settle();
        Assert.Contains(Me.Builds, b => b.BuildCode == "JJ1003");
        Assert.True(UIStatus.BuildChange);
        Assert.Equal(0, Me.EggDraws["EGG002"]);
    }

    [Fact]
    public void ShortOfTheMachinesCurrencyOffersTheShop()
    {
        // 100 gold is below machine 1's price of 200. Confirming opens the gold shop, the gold
        // stays at 100 and no draw is recorded.
        Enter(m => m.Player.PlayerGold = 100);
        Transform panel = Machine(Gashapon(), 1);
        UICamera.Click(panel.GetChild(2).gameObject);
        UICamera.Click(Find(Ok));
        Settle();
        Assert.NotNull(Find("BuyGoldView"));
        Assert.Equal(100, Me.Player.PlayerGold);
        Assert.Empty(Me.EggDraws);
    }

    [Fact]
    public void RuleRowsForEitherSexLoad()
    {
        // Sex 255 marks a prize or a dress for either sex.
        Assert.Equal(255, RuleData.GetInstance().DeserializeJson<RuleEggReward>("[{\"Code\":\"EGG001\",\"Sex\":255}]")[0].Sex);
        // Both row types must keep 255 when it is deserialized through DeserializeJson.
        Assert.Equal(255, RuleData.GetInstance().DeserializeJson<RuleDressBase>("[{\"DressCode\":\"SZ1003\",\"Sex\":255}]")[0].Sex);
    }

    [Fact]
    public void ASpinPaysTheSlotTheWheelStopsAt()
    {
        State.Random = new FirstRow();
        Enter();
        RotaryManager wheel = Wheel();
        // The free-spin marker shows first. A spin uses it, leaves 4 of 5, and with FirstRow pays
        // 50 diamonds.
        Assert.True(wheel.rotaryFree.gameObject.activeSelf);
        UICamera.Click(wheel.transform.GetChild(0).Find("Center").gameObject);
        Settle();
        Assert.Equal("今日剩余次数 4/5", Text(wheel.rotaryStart.GetChild(0)));
        Assert.Equal(100 + 50, P.PlayerMoney);

        // The wheel's animation events: the prize turns to the pointer, then the wheel stops.
        RotaryResponse events = UnityEngine.Object.FindObjectOfType<RotaryResponse>();
        // The two events are called in the animation's order. The dialog then shows 50, and the
        // collider mask is disabled so the wheel takes clicks again.
        events.RotaryAnimaResponse();
        events.RotaryStopAnimaResponse();
        Transform dialog = Find("UI Root/rotaryDialog(Clone)").transform;
        Assert.Equal("50", Text(dialog.GetChild(2).GetChild(0).GetChild(0).GetChild(0)));
        Assert.False(wheel.colliderMask.enabled);
    }

    [Fact]
    public void APaidSpinAndAMakeUpDayTakeTheirDiamondsOffTheLabel()
    {
        State.Random = new FirstRow();
        // With one spin already made today, this spin is paid: 100 − 10 + 50 = 140. The make-up
        // day then costs another 10, giving 130, and the Diamond label must follow both changes.
        Enter(m => (m.SpinDay, m.Spins) = (System.DateTime.UtcNow.Date, 1));
        UILabel diamonds = Find("UI Root/Main/Diamond").GetComponentInChildren<UILabel>();
        UICamera.Click(Wheel().transform.GetChild(0).Find("Center").gameObject);
        Settle();
        Assert.Equal(("140", 100 - 10 + 50), (diamonds.text, Me.Player.PlayerMoney));
        Festival.OpenChristmasPanel();
        Settle();
        UICamera.Click(Find("UI Root/SpringSign(Clone)/Grid").transform.GetChild(0).gameObject);
        UICamera.Click(Find(Ok));
        Settle();
        Assert.Equal(("130", 140 - 10), (diamonds.text, Me.Player.PlayerMoney));
    }

    [Fact]
    public void TheDaysSpinsRunOutAndComeBackTheNextDay()
    {
        Enter(m =>
        {
            // All five spins are used today, so the count reads 0/5 and a click only shows the
            // used-up alert.
            m.SpinDay = System.DateTime.UtcNow.Date;
            m.Spins = 5;
        });
        RotaryManager wheel = Wheel();
        Assert.Equal("今日剩余次数 0/5", Text(wheel.rotaryStart.GetChild(0)));
        UICamera.Click(wheel.transform.GetChild(0).Find("Center").gameObject);
        Settle();
        Assert.Equal("今日次数已用完", FloatAlert);

        // With a spin left but only 5 diamonds, request 2 is refused for lack of diamonds.
        Me.Spins = 1;
        Me.Player.PlayerMoney = 5;
        TurntableService.CtosAction(2);
        Settle();
        Assert.Equal("钻石不足", FloatAlert);

        UnityEngine.Object.Destroy(wheel.gameObject);
        // Moving the clock a day ahead resets the count, so the reopened wheel shows the free-spin
        // marker again.
        State.Clock = () => System.DateTime.UtcNow.AddDays(1);
        Assert.True(Wheel().rotaryFree.gameObject.activeSelf);
    }

    [Fact]
    public void ClaimingAnAchievementLevelRaisesThePoints()
    {
        // A count of 1 reaches cell 1's first level. Claiming it gives 10 points on both sides and
        // 100 gold, updates the Tip label and hides the cell's red dot.
        Enter(m => m.Counts["friendhandler_3"] = 1);
        Transform levels = AchievementLevels(1);
        Assert.Equal("第一级", Text(levels.GetChild(0).Find("Card")));
        UICamera.Click(levels.GetChild(0).Find("lingqu").gameObject);
        Settle();
        Assert.Equal(10, P.SuccessPoint);
        Assert.Equal(10, Me.Player.SuccessPoint);
        Assert.Equal(1000 + 100, P.PlayerGold);
        Assert.Equal("10", Find("SuccessView/Back/Tip").GetComponentInChildren<UILabel>().text);
        Assert.False(Find("SuccessView").transform.Find("Back/list/Scroll View/Grid/0/1/RedCircle").gameObject.activeSelf);
    }

    [Fact]
    public void OnlyTheNextReachedLevelIsClaimed()
    {
        // A count of 5 reaches the first level but not the second. Both direct requests are
        // refused, and no points are granted.
        Enter(m => m.Counts["friendhandler_3"] = 5);
        Transform levels = AchievementLevels(1);
        Assert.False(levels.GetChild(0).Find("weidacheng").gameObject.activeSelf);
        Assert.True(levels.GetChild(1).Find("weidacheng").gameObject.activeSelf);

        SuccessService.CtosAction(3, "CJ002", 2);
        Settle();
        Assert.Equal("成就未达成", FloatAlert);
        SuccessService.CtosAction(3, "CJ001", 1);
        Settle();
        Assert.Equal("成就未达成", FloatAlert);
        Assert.Equal(0, Me.Player.SuccessPoint);
    }

    [Fact]
    public void ClaimingATaskLevelAddsAStar()
    {
        // A count of 1 for eventhandler_2_mc_1 completes RW001's first level. Claiming it gives 50
        // gold, the first big star and a total of 1, and opens the dialog.
        Enter(m => m.Counts["eventhandler_2_mc_1"] = 1);
        Transform view = Tasks();
        Transform sit = view.Find("Down/Scroll View/Grid").GetChild(0);
        UICamera.Click(sit.Find("rewardBtn").gameObject);
        Settle();
        Assert.Equal(1, Me.TaskLevels["RW001"]);
        Assert.Equal(1000 + 50, P.PlayerGold);
        Assert.Equal("Mission_StarBig", sit.Find("Stars_Container/star_1").GetComponent<UISprite>().spriteName);
        Assert.Equal("1", view.Find("Top/TopBack/DailyGains/Star").GetComponentInChildren<UILabel>().text);
        Assert.NotNull(Find("TaskView_Dialog"));
    }

    [Fact]
    public void AStarChestOpensOnceWhenTheStarsReachIt()
    {
        // Three task stars are enough for chest 1 but not chest 2, whose box shows Button_2.
        // Opening chest 1 pays 200 gold, records 3 and switches its sprite.
        Enter(m => m.TaskLevels["RW001"] = 3);
        Transform chests = Tasks().Find("Top/TopBack/GiftSlider");
        UICamera.Click(chests.Find("Gift_2").gameObject);
        Assert.True(Find("TaskBox/Back/Button_2").activeSelf);
        UnityEngine.Object.Destroy(Find("TaskBox"));
        Settle();

        UICamera.Click(chests.Find("Gift_1").gameObject);
        UICamera.Click(Find("TaskBox/Back/Button_1"));
        Settle();
        Assert.True(chests.Find("Gift_1/baoxiang1_2").gameObject.activeSelf);
        Assert.Equal(new[] { 3 }, Me.StarChests);
        Assert.Equal((1000 + 200, 1000 + 200, "1200"), (Me.Player.PlayerGold, P.PlayerGold, Text(Find("UI Root/Main/Coins").transform)));

        // Request 3 for chest "3" is refused once it has been claimed, and request 2 for RW002 is
        // refused while that task is unfinished.
        TaskService.CtosAction(3, "3");
        Settle();
        Assert.Equal("星级不足或已领取", FloatAlert);
        TaskService.CtosAction(2, "RW002");
        Settle();
        Assert.Equal("任务未完成", FloatAlert);
    }

    [Fact]
    public void WhatThePlayerDoesAtHomeAndForFriendsMakesItsTasksClaimable()
    {
        Register("friend");
        // Today's events of the house: sitting down (MC_1) and watering (MC_7).
        Enter(m => State.Events.AddRange(new[] { "MC_1", "MC_7" }.Select((code, i) =>
            new GameServer.RoomEvent { EventId = i + 1, EventCode = code, RoomId = m.Player.PlayerId, Day = System.DateTime.UtcNow.Date })));
        Assert.Equal(new[] { 0, 0, 0 }, TaskList().Select(t => t.EnableReward));
        foreach (int id in new[] { 1, 2 })
        {
            EventService.CtosAction(2, P.PlayerId, id);
            Settle();
        }
        FriendService.CtosAction(3, State.FindByCode("friend").Player.PlayerId);
        Settle();
        Assert.Equal(new[] { 1, 1, 1 }, TaskList().Select(t => t.EnableReward));
    }
}
