// The shop and pay jobs, and the rules and error paths they rest on.
using UnityEngine;
using Xunit;

/// <summary>
/// Shop, top-up, gold and activation-code tests against the GameTest server. The sums start from
/// demo1's 1000 gold and 100 diamonds and check the server record as well as the client's P
/// wherever the server decides.
/// </summary>
public class PayTests : GameTest
{
    /// <summary>A World button's charge view.</summary>
    private static GameObject Open(string button, string view)
    {
        // Settle lets the view finish instantiating before Find looks for it by name.
        UICamera.Click(Find(button));
        Settle();
        return Find(view);
    }

    /// <summary>The buy button of the n-th pack of a charge view (three packs a page, in rule order).</summary>
    private static GameObject Pack(GameObject view, int n) =>
        view.transform.Find("Top/Down/Scroll View/Grid").GetChild(n / 3).GetChild(n % 3).Find("Button").gameObject;

    /// <summary>
    /// The title label is a sibling of the pack's button, under the same parent.
    /// </summary>
    private static string Title(GameObject pack) => pack.transform.parent.Find("TopTitle/Label").GetComponent<UILabel>().text;

    private static GameObject DiamondShop() => Open("UI Root/Main/Diamond/Pay", "BuyDiamondView");

    private static GameObject GoldShop() => Open("UI Root/Main/Coins/Pay", "BuyGoldView");

    /// <summary>Buys the n-th pack of the gold shop, confirming the price.</summary>
    private static void Buy(GameObject goldShop, int n)
    {
        UICamera.Click(Pack(goldShop, n));
        // The price alert's shared Ok button is clicked before Settle, so the purchase request is
        // actually sent.
        UICamera.Click(Find(Ok));
        Settle();
    }

    /// <summary>The activation code typed into the code view (the menu's line2/active) and sent as its button does
    /// (the view's BuildClickFunc.ActiveReward).</summary>
    private static void Redeem(string code)
    {
        // The menu entry opens the view. The input's value is then set and ActiveReward is called
        // directly with that input.
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line2/active"));
        UIInput input = Find("ActiveCodeView/Input").GetComponent<UIInput>();
        input.value = code;
        Find("ActiveCodeView").GetComponent<BuildClickFunc>().ActiveReward(input);
        Settle();
    }

    [Fact]
    public void APaidTopUpCreditsTheDiamondsOfRuleMoneyMitemex()
    {
        Enter();
        GameObject view = DiamondShop();
        Assert.Equal("60", Title(Pack(view, 0)));
        // Only the next charge is made to succeed. Without this call the charge ends as cancelled,
        // as the next test shows.
        BillingStandIn.SucceedNextPayment();
        UICamera.Click(Pack(view, 0));
        Settle();
        // The expected balance is 100 at the start, plus 60, plus a further 60: 220 after one
        // purchase of the 60 pack.
        Assert.Equal(100 + 60 + 60, P.PlayerMoney);
        Assert.Equal("购买成功", FloatAlert);
        Assert.Null(Find("BuyDiamondView"));
    }

    [Fact]
    public void AnUnpaidTopUpCreditsNothing()
    {
        Enter();
        // No successful payment is armed here, so the charge is cancelled, the balance stays at
        // 100 and the cancel alert shows.
        UICamera.Click(Pack(DiamondShop(), 0));
        Settle();
        Assert.Equal(100, P.PlayerMoney);
        Assert.Equal("已取消购买", FloatAlert);
    }

    [Fact]
    public void AnUnlimitedPackIsBoughtInTheAmountPicked()
    {
        Enter();
        UICamera.Click(Pack(DiamondShop(), 1));
        Settle();
        Transform picker = Find("InputView").transform;
        // Clicking buy while the amount box is empty only shows the prompt to enter an amount.
        UICamera.Click(picker.Find("BackGround/Button").gameObject);
        Assert.Equal("请输入要购买的数量", FloatAlert);

        picker.Find("BackGround/Content/middle").GetComponent<UIInput>().value = "2";
        // After "2" is typed, the right arrow raises the amount to 3. The button then shows the
        // price 90, which is 30 each.
        UICamera.Click(picker.Find("BackGround/Content/right").gameObject);
        Assert.Equal("90", picker.Find("BackGround/Button/Sprite/Label").GetComponent<UILabel>().text);
        BillingStandIn.SucceedNextPayment();
        UICamera.Click(picker.Find("BackGround/Button").gameObject);
        Settle();
        // Three packs of 300 + 30: 100 + 330 × 3 = 1090.
        Assert.Equal(100 + (300 + 30) * 3, P.PlayerMoney);
        Assert.Null(Find("InputView"));
    }

    [Fact]
    public void GoldBoughtWithDiamondsTakesTheServersTotals()
    {
        Enter();
        GameObject view = GoldShop();
        Buy(view, 1);
        // Pack 1 trades 10 diamonds for 1000 gold. The server ends at 2000 gold and 90 diamonds,
        // and the client must show those same totals, not figures it worked out itself.
        GameServer.Player saved = State.FindByCode("demo1").Player;
        Assert.Equal((1000 + 1000, 100 - 10), (saved.PlayerGold, saved.PlayerMoney));
        Assert.Equal((saved.PlayerGold, saved.PlayerMoney), (P.PlayerGold, P.PlayerMoney));
        Assert.Equal("2000", view.transform.Find("Top/Down/coin/Label").GetComponent<UILabel>().text);
        Assert.Equal("购买金币成功", FloatAlert);
    }

    [Fact]
    public void AGoldPackAsksItsPriceFirst()
    {
        Enter();
        UICamera.Click(Pack(GoldShop(), 1));
        // Nothing is confirmed here, so the alert text with the price is the only effect.
        Assert.Equal("您是否要花费10钻石购买金币吗？", Find("UI Root/AlertView/alertText").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ALimitedPackIsSoldOnce()
    {
        Enter();
        GameObject view = GoldShop();
        // Pack 0 gives 3000 gold. Afterwards its title reads "1000", and it still does after the
        // view is destroyed and reopened.
        Buy(view, 0);
        Assert.Equal(1000 + 3000, P.PlayerGold);
        Assert.Equal("1000", Title(Pack(view, 0)));

        UnityEngine.Object.Destroy(view);
        Settle();
        Assert.Equal("1000", Title(Pack(GoldShop(), 0)));
        // The request goes straight to PayService because the view no longer offers the pack. The
        // server refuses with the limit alert, and the diamonds stay at 90 from the first
        // purchase.
        PayService.CtosAction(2, 0, 1);
        Settle();
        Assert.Equal("已达购买上限", FloatAlert);
        Assert.Equal(90, State.FindByCode("demo1").Player.PlayerMoney);
    }

    [Fact]
    public void ShortOfDiamondsOffersTheDiamondShop()
    {
        Register("demo1");
        // The server balance is set before Enter so the client signs in with it. 5 is below pack
        // 1's price of 10.
        State.FindByCode("demo1").Player.PlayerMoney = 5;
        Enter();
        Buy(GoldShop(), 1);
        // Being short closes the gold shop and opens the diamond shop, and neither server total
        // changes.
        Assert.Null(Find("BuyGoldView"));
        Assert.NotNull(Find("BuyDiamondView"));
        Assert.Equal((1000, 5), (State.FindByCode("demo1").Player.PlayerGold, State.FindByCode("demo1").Player.PlayerMoney));
    }

    [Fact]
    public void AnActivationCodePaysItsRewards()
    {
        Enter();
        Redeem("GIFT2015");
        // The code's rewards are 1000 gold and 20 diamonds. The server's gold must match the
        // client's.
        Assert.Equal((1000 + 1000, 100 + 20), (P.PlayerGold, P.PlayerMoney));
        Assert.Equal(P.PlayerGold, State.FindByCode("demo1").Player.PlayerGold);
        Assert.Equal("激活码奖励领取成功！", FloatAlert);
        // Success closes the code view. The failing cases below leave it open.
        Assert.Null(Find("ActiveCodeView"));
    }

    [Theory]
    [InlineData("WELCOME", "激活码已被使用")]
    [InlineData("NOSUCHCODE", "激活码无效")]
    [InlineData("", "请输入激活码")]
    public void AUsedUnknownOrEmptyCodePaysNothing(string code, string alert)
    {
        // WELCOME is marked used before sign-in. All three cases must leave 1000 gold, 100
        // diamonds and the open view.
        State.UsedCodes.Add("WELCOME");
        Enter();
        Redeem(code);
        Assert.Equal(alert, FloatAlert);
        Assert.Equal((1000, 100), (P.PlayerGold, P.PlayerMoney));
        Assert.NotNull(Find("ActiveCodeView"));
    }
}
