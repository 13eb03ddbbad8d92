// The travel jobs, and the rules and error paths they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TravelTests : GameTest
{
    private const string Panel = "UI Root/mapGameObject(Clone)";
    /// <summary>
    /// Server time is read from this field through the lambda below. Moving it forward, as the last
    /// test does, moves the server's clock without waiting.
    /// </summary>
    private DateTime now = DateTime.UtcNow;

    public TravelTests()
    {
        // The lambda captures the field, not its current value, so later changes to now reach
        // every server check.
        State.Clock = () => now;
        // Set before every test, so each one starts with this preference already at 1.
        PlayerPrefs.SetInt("Teach", 1);
    }

    /// <summary>
    /// Looked up on each use, so it always shows the server's current record for demo1 and not a
    /// copy from the start of the test.
    /// </summary>
    private GameServer.PlayerData Me => State.FindByCode("demo1");

    /// <summary>Signed in, CreatUI's travel button pressed (CreatUI sits in Main; here on an object of its own), the
    /// cloud transition ended: Travel is loaded.</summary>
    private void OpenTravel()
    {
        // The order matters: the player must be signed in before the button's request, and Settle
        // lets the replies arrive before the transition ends and Travel loads.
        SignIn();
        new GameObject("CreatUI").AddComponent<CreatUI>().TravelButtonTest();
        Settle();
        EndTransition();
    }

    /// <summary>Travel with the first map's detail panel open.</summary>
    private void OpenMap()
    {
        OpenTravel();
        Click("Map/MAP001");
    }

    private static void Click(string path) => Click(Find(path));

    private static void Click(GameObject go)
    {
        // Settle after every click, so the server's reply has been handled before the next line
        // asserts on the UI or on the money.
        UICamera.Click(go);
        Settle();
    }

    private static string Text(string path) => Find(path).GetComponent<UILabel>().text;

    /// <summary>
    /// Read again on each use because hand-in, delete and reward rebuild the grid, and an object
    /// kept from earlier would be stale.
    /// </summary>
    private static GameObject FirstOrder => Find(Panel + "/left/Scroll View/Grid").transform.GetChild(0).gameObject;

    /// <summary>Hands in the first order (its items missing): the order's Submit, then the missing items' Submit (m14).
    /// Returns the diamond price the panel showed.</summary>
    private static int HandInFirstOrder()
    {
        Click(FirstOrder);
        Click("UI Root/OrderReward/main/Submit");
        // The price is read before Submit is pressed, while the OrderRequire panel is still
        // showing it.
        int price = int.Parse(Text("UI Root/OrderRequire(Clone)/main/Submit/diamond/sum"));
        Click("UI Root/OrderRequire(Clone)/main/Submit");
        return price;
    }

    [Fact]
    public void TravelButtonKeepsTheMapsAndOpensTravel()
    {
        OpenTravel();
        Assert.Equal("Travel", Application.loadedLevelName);
        // The three map codes must still be there, in this order, after the scene change.
        Assert.Equal(new[] { "MAP001", "MAP002", "MAP003" }, SSI.playerMapInfo.Select(m => m.MapCode));
        Assert.Equal("阳光海滩", Text("UI Root/MAP001Tip"));
    }

    [Fact]
    public void MapPressShowsItsDetailWithAStarALevel()
    {
        Register("demo1");
        // Prestige 100 on the server must show as two stars in the detail panel, and the grid must
        // hold four orders.
        Me.Maps["MAP001"] = new GameServer.MapState { Prestige = 100 };
        OpenMap();
        Assert.Equal("阳光海滩", Text(Panel + "/TopContainer/Label"));
        Assert.Equal(2, Find(Panel + "/TopContainer/Stars").transform.childCount);
        Assert.Equal(4, Find(Panel + "/left/Scroll View/Grid").transform.childCount);
    }

    [Fact]
    public void MissionRunsIsSpedUpAndPaysItsGold()
    {
        OpenMap();
        int gold = P.PlayerGold, diamonds = P.PlayerMoney;
        // The first press starts the mission and a countdown appears. The second press offers the
        // speed-up, and its diamond price is read from the wait panel.
        Click(Panel + "/Right/Sliders");
        Assert.NotNull(GameObject.Find("CountDown"));
        Click(Panel + "/Right/Sliders");
        int price = int.Parse(Text("UI Root/waitTimePanel(Clone)/WaitTime/Button/Sprite/Label"));
        Click("UI Root/waitTimePanel(Clone)/WaitTime/Button");
        Assert.Equal(diamonds - price, P.PlayerMoney);
        Assert.NotNull(GameObject.Find("Completed"));

        // Once the mission is Completed, a third press collects it: gold rises by 100 and the
        // completion message floats.
        Click(Panel + "/Right/Sliders");
        Assert.Equal(gold + 100, P.PlayerGold);
        Assert.Equal("任务完成，获得奖励！", FloatAlert);
        // The client's gold and diamonds must match the server's record after both payments.
        Assert.Equal((P.PlayerGold, P.PlayerMoney), (Me.Player.PlayerGold, Me.Player.PlayerMoney));
    }

    [Fact]
    public void AnOrderHandedInIsRewardedAndRaisesTheMapLevel()
    {
        Register("demo1");
        // Prestige 99, one below the 100 that the previous test shows as two stars, so the reward
        // for this order has to push the map to two stars.
        Me.Maps["MAP001"] = new GameServer.MapState { Prestige = 99 };
        OpenMap();
        // The map's mission runs meanwhile, 100 of its 600 s gone.
        Click(Panel + "/Right/Sliders");
        // 100 of the 600 s pass, so 500 s are left when the panel is rebuilt. 500 / 60 is 8 whole
        // minutes, which is why the countdown label must start with 8.
        Engine.RunFor(100);
        int gold = P.PlayerGold, diamonds = P.PlayerMoney;
        int price = HandInFirstOrder();
        Assert.Equal(diamonds - price, P.PlayerMoney);

        // The order handed in is still first in the grid, and opening it again now offers its
        // reward. The coin figure is read before the reward is claimed.
        Click(FirstOrder);
        int reward = int.Parse(Text("UI Root/OrderReward/main/Reward/Coin/Child0"));
        Click("UI Root/OrderReward/main/Submit");
        Assert.Equal("订单完成，获得奖励！", FloatAlert);
        Assert.Equal(gold + reward, P.PlayerGold);
        Assert.Equal(2, Find(Panel + "/TopContainer/Stars").transform.childCount);
        Assert.Equal((P.PlayerGold, P.PlayerMoney), (Me.Player.PlayerGold, Me.Player.PlayerMoney));
        // The panel rebuilt by the reward goes on with the mission's time left.
        Assert.StartsWith("8 分钟", Text(Panel + "/Right/Sliders/CountDown/Label"));
    }

    [Fact]
    public void AHandedInOrderDeletedWaitsAndPayingRefreshesIt()
    {
        OpenMap();
        // The hand-in's price is not checked here. This test only needs the order to be in its
        // handed-in state.
        HandInFirstOrder();
        // The grid rebuilt after the delete comes from the list the hand-in replied (OrderItemClick keeps it in mapDetailInfo).
        Click(FirstOrder);
        Click("UI Root/OrderReward/main/Delete");
        Assert.Equal("订单已删除！", FloatAlert);
        // After the delete, the first cell shows a waiting time instead of the order. The expected
        // text ends with a space.
        Assert.Equal("15 分钟 ", FirstOrder.transform.Find("image/pic/Label/Label").GetComponent<UILabel>().text);

        int diamonds = P.PlayerMoney;
        // Pressing the waiting cell offers a diamond payment to refresh it. Once paid, the cell's
        // coin shows again and the server's diamonds match the client's.
        Click(FirstOrder);
        int price = int.Parse(Text("UI Root/waitTimePanel(Clone)/WaitTime/Button/Sprite/Label"));
        Click("UI Root/waitTimePanel(Clone)/WaitTime/Button");
        Assert.Equal(diamonds - price, P.PlayerMoney);
        Assert.True(FirstOrder.transform.Find("coin").gameObject.activeSelf);
        Assert.Equal(P.PlayerMoney, Me.Player.PlayerMoney);
    }

    [Fact]
    public void AGiftOfTheReachedLevelIsClaimed()
    {
        OpenMap();
        int gold = P.PlayerGold;
        Click(Panel + "/Gift");
        // The second gift's tip shows 100, and 100 is also the gold the first gift pays in this
        // test.
        Assert.Equal("100", Text("UI Root/MapGift(Clone)/main/Container/2/Tip/Star/1"));
        Click("UI Root/MapGift(Clone)/main/Container/1");
        Assert.Equal("领取成功", FloatAlert);
        Assert.Equal(gold + 100, P.PlayerGold);
        // The server records the claim under the gift's number 1, so it cannot be claimed twice.
        Assert.Equal(new[] { 1 }, Me.Maps["MAP001"].GiftsClaimed);
    }

    [Fact]
    public void MapShopSellsABuildAndADressIntoTheServersLists()
    {
        OpenMap();
        int gold = P.PlayerGold;
        Click(Panel + "/Shop");
        int price = int.Parse(Text("UI Root/Furniture(Clone)/JJ1002/Sprite/priceLab"));
        // The cell's picture must be the sprite named after the build code, which shows the shop
        // tied the right image to JJ1002.
        Assert.Equal("JJ1002", Find("UI Root/Furniture(Clone)/JJ1002/Sprite/img").GetComponent<UI2DSprite>().sprite2D.name);
        Click("UI Root/Furniture(Clone)/JJ1002");
        Click("UI Root/Furniture(Clone)/Display/Button");
        Assert.Equal("购买成功！", FloatAlert);
        Assert.Equal(gold - price, P.PlayerGold);
        Assert.Contains(Me.Builds, b => b.BuildCode == "JJ1002");

        Click("UI Root/Furniture(Clone)/Dress");
        GameObject cell = Find("UI Root/DressPanel(Clone)/Items/Scroll View/Grid").transform.GetChild(0).GetChild(0).gameObject;
        Click(cell);
        Click("UI Root/DressPanel(Clone)/Items/Button");
        // The dress bought is the first cell of the first row, matched on the server by the cell's
        // name.
        Assert.Contains(Me.Dresses, d => d.DressCode == cell.name);
        Assert.Equal(P.PlayerGold, Me.Player.PlayerGold);
        // The dress cost gold on top of the build's price, and the server agrees with the client's
        // total.
        Assert.True(P.PlayerGold < gold - price);

        // Back to the outfits through the buildings: only the dress chosen now is bought.
        int left = P.PlayerGold;
        Click("UI Root/DressPanel(Clone)/Build");
        Click("UI Root/Furniture(Clone)/Dress");
        GameObject other = Find("UI Root/DressPanel(Clone)/Items/Scroll View/Grid").transform.GetChild(0).GetChild(1).gameObject;
        Click(other);
        Click("UI Root/DressPanel(Clone)/Items/Button");
        // Only the second dress's price leaves the server's gold. If the earlier choice had been
        // kept through the visit to the buildings, it would be charged again.
        Assert.Equal(left - int.Parse(other.transform.Find("img1/icon/Label").GetComponent<UILabel>().text), Me.Player.PlayerGold);
    }

    [Fact]
    public void AMapAboveThePlayersLevelIsLockedAndNotOpened()
    {
        OpenTravel();
        // MAP002 carries a LockSprite child. Pressing it must send nothing that Requests counts,
        // and no detail panel must be created.
        Assert.NotNull(Find("Map/MAP002").transform.Find("LockSprite"));
        Click("Map/MAP002");
        Assert.Equal(0, Requests("demo1", "tradehandler", 2));
        Assert.Null(GameObject.Find("mapGameObject(Clone)"));
    }

    [Fact]
    public void AHandInShortOfDiamondsIsRefusedWithItsMessage()
    {
        Register("demo1");
        // The server's diamonds are set to 0 before Travel opens, so the client starts with 0 too.
        Me.Player.PlayerMoney = 0;
        OpenMap();
        HandInFirstOrder();
        Assert.Equal("钻石不足", FloatAlert);
        Assert.Equal(0, P.PlayerMoney);
        // The refusal leaves the client's diamonds at 0 and keeps the OrderRequire panel open.
        Assert.NotNull(Find("UI Root/OrderRequire(Clone)"));
    }

    [Fact]
    public void AMissionRewardRefusedBeforeTheServersTimeIsUpChangesNothing()
    {
        OpenMap();
        Click(Panel + "/Right/Sliders");
        // The game's countdown ends by itself (a little after its 600 s: it skips a frame's time each second).
        Assert.True(RunUntil(() => GameObject.Find("Completed") != null, 700));
        int gold = P.PlayerGold;
        Click(Panel + "/Right/Sliders");
        Assert.Equal(gold, P.PlayerGold);
        Assert.Null(FloatAlert);
        // The server's clock has not moved, so it refuses the reward: gold stays the same, no
        // message floats, and the map's TaskStatu stays 1.
        Assert.Equal(1, Me.Maps["MAP001"].TaskStatu);

        // Once the server's clock has moved 600 s forward, the same press is accepted and pays
        // 100.
        now = now.AddSeconds(600);
        Click(Panel + "/Right/Sliders");
        Assert.Equal(gold + 100, P.PlayerGold);
    }
}
