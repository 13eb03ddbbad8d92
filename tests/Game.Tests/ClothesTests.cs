// The clothes jobs: the clothes shop, the face shop and the wardrobe, and the rules and error
// paths they rest on. The player demo1 is role 1 (a boy) in the starting outfit, with 1000 gold; the server sells a
// dress for twice its DressSellPrice in gold.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test signs demo1 in, drives the game through clicks on named UI paths, and reads the result
/// twice: from the client's UserData and labels, and from the server's State. A purchase or a save
/// counts only when both sides agree.
/// </summary>
public class ClothesTests : GameTest
{
    /// <summary>
    /// This is the grid cell's name without its index. Callers append "0", "1" and so on, so
    /// ShopGrid + "1" is the second cell of the open tab.
    /// </summary>
    private const string ShopGrid = "UI Root/AttireShopPlayer/Container/Scroll View/NormalGrid/DressNormalLine(Clone)/cell";

    /// <summary>Signs in to World with the tutorial done, owning the extra dresses (not worn).</summary>
    private void Enter(params string[] dresses)
    {
        // The account must exist on the server before FindByCode can return it. The dresses must
        // be added before base.Enter so that sign-in loads them into the client.
        Register("demo1");
        foreach (string code in dresses) State.AddDress(State.FindByCode("demo1"), code);
        base.Enter();
    }

    /// <summary>World's shop chooser, then the shop picked there ("DressShop" or "FaceShop").</summary>
    private static void ChooseShop(string shop)
    {
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line3/Shop"));
        UICamera.Click(Find("UI Root/ChooseShopView/Background/Sprite/" + shop));
        // Settle runs the game after both clicks, so the shop's request and scene change have
        // happened before the caller looks.
        Settle();
    }

    private static void Click(string path) => Click(Find(path));

    private static void Click(GameObject go)
    {
        UICamera.Click(go);
        Settle();
    }

    /// <summary>The active grid cell below the panel that shows the dress.</summary>
    private static GameObject Cell(string panel, string code) => Find("UI Root/" + panel).GetComponentsInChildren<Param>()
        .First(p => (p.data as ShopInfo)?.ItemCode == code || (p.data as Dress)?.DressCode == code).gameObject;

    private GameServer.PlayerData Me => State.FindByCode("demo1");

    private void OpenShop()
    {
        Enter();
        ChooseShop("DressShop");
        EndTransition();
    }

    /// <summary>The socks (1_5_1) tab, and the white socks (30 gold) put in the cart.</summary>
    private static void CartSocks()
    {
        Click("UI Root/AttireShopPlayer/Container/Buttons/5");
        // A tap on a shop cell toggles it in the cart, so a second tap on ShopGrid + "0" takes the
        // socks out again.
        Click(ShopGrid + "0");
    }

    private void OpenFaceShop()
    {
        Enter();
        ChooseShop("FaceShop");
        EndTransition();
        Click("UI Root/AttireStart/Container/Button");
    }

    private void OpenWardrobe(params string[] dresses)
    {
        // The extra dresses are owned but not worn, so the wardrobe lists them while the model
        // keeps the starting outfit.
        Enter(dresses);
        Click("UI Root/Main/Clothes");
        EndTransition();
    }

    /// <summary>
    /// The list is compared with the server's before EndTransition, so it must arrive while the
    /// scene is still changing. After the transition only the shop panel stands, not the wardrobe.
    /// </summary>
    [Fact]
    public void TheClothesShopOpensWithTheServersList()
    {
        Enter();
        ChooseShop("DressShop");
        Assert.True(UIStatus.InDressShop);
        Assert.Equal(GameServer.ShopHandler.DressShop(State, Me).Select(s => s.ItemCode), UserData.Instance().DressShopInfos.Select(s => s.ItemCode));
        Assert.Equal("ClothesShop", SSI.SceneName);
        EndTransition();
        Assert.NotNull(Find("UI Root/AttireShopPlayer"));
        Assert.Null(Find("UI Root/AttirePlayer"));
        // It opens on the hair tab: the boy's short hair and the curls (40 gold to sell, 80 to buy).
        Assert.Equal("80", Find(ShopGrid + "1/singlePrice").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// The route is the face shop, back to World, the wardrobe, and then its Shop button. The hair
    /// tab still shows cell two at 80, the curls' sell price of 40 doubled, so the list kept from
    /// the face shop holds the clothes.
    /// </summary>
    [Fact]
    public void TheWardrobesShopAfterTheFaceShopListsTheClothes()
    {
        OpenFaceShop();
        Click("UI Root/FaceShopPlayer/Navigation_Buttons/Back");
        EndTransition();
        Click("UI Root/Main/Clothes");
        EndTransition();
        // The face shop's list is kept and reused: it holds the clothes as well.
        Click("UI Root/AttirePlayer/Container/Panel/Shop");
        Assert.Equal("80", Find(ShopGrid + "1/singlePrice").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// The red circle counts the cart. It shows 1 after the first tap, and once the same cell is
    /// tapped again it is hidden rather than showing zero.
    /// </summary>
    [Fact]
    public void ATappedDressGoesInTheCartAndOutAgain()
    {
        OpenShop();
        CartSocks();
        GameObject count = Find("UI Root/AttireShopPlayer/Container/Panel/ShoppingCart/RedCircle");
        Assert.Equal("1", count.GetComponentInChildren<UILabel>().text);
        Click(ShopGrid + "0");
        Assert.False(count.activeSelf);
    }

    /// <summary>
    /// The socks cost 30 gold, so the buy leaves 1000 − 30 = 970 on the client, on the server and
    /// on the coin label alike. The bought dress comes back with DressFlag 1, the flag a worn dress
    /// carries in DressUpAndSave.
    /// </summary>
    [Fact]
    public void BuyClothes()
    {
        OpenShop();
        CartSocks();
        Click("UI Root/AttireShopPlayer/Container/Panel/ShoppingCart");
        Click("UI Root/Cart/downDialog/Buy");
        Click(Ok);
        Assert.Equal(970, P.PlayerGold);
        Assert.Equal(970, Me.Player.PlayerGold);
        Assert.Contains(UserData.Instance().OwnerInfo.DresseList, d => d.DressCode == "WZ1001");
        Assert.Contains(Me.Dresses, d => d.DressCode == "WZ1001" && d.DressFlag == 1);
        Assert.Equal("970", Find("UI Root/AttireShopPlayer/Navigation_Buttons/Coin/goldLab").GetComponent<UILabel>().text);
        // The new look is the player's face (from the model Player/DR/...).
        Assert.StartsWith(Server.BaseUrl + "images/", Me.Player.SmallFace);
    }

    /// <summary>
    /// Tab 3 lists its three tops in server order. Buying SZ1003 at 80 and XZ1002 at 70 in one cart
    /// leaves 1000 − 80 − 70 = 850 gold, with both codes owned.
    /// </summary>
    [Fact]
    public void EveryTopAndShoeIsListedUnderItsTabAndBought()
    {
        OpenShop();
        Click("UI Root/AttireShopPlayer/Container/Buttons/3");
        Assert.Equal(new[] { "SZ1001", "SZ1002", "SZ1003" }, Find("UI Root/AttireShopPlayer/Container/Scroll View/NormalGrid")
            .GetComponentsInChildren<Param>().Select(p => ((ShopInfo)p.data).ItemCode));
        Click(Cell("AttireShopPlayer", "SZ1003"));
        Click("UI Root/AttireShopPlayer/Container/Buttons/5");
        Click(Cell("AttireShopPlayer", "XZ1002"));
        Click("UI Root/AttireShopPlayer/Container/Panel/ShoppingCart");
        Click("UI Root/Cart/downDialog/Buy");
        Click(Ok);
        Assert.Equal(1000 - 80 - 70, Me.Player.PlayerGold);
        Assert.Equal(2, Me.Dresses.Count(d => d.DressCode == "SZ1003" || d.DressCode == "XZ1002"));
    }

    /// <summary>
    /// The gold is lowered to 20 on the server after the shop has opened, below the 30 the socks
    /// cost. The buy raises the alert the test expects, and the server keeps its gold and its
    /// dresses unchanged.
    /// </summary>
    [Fact]
    public void APurchaseShortOfGoldIsRefused()
    {
        OpenShop();
        Me.Player.PlayerGold = 20;
        CartSocks();
        Click("UI Root/AttireShopPlayer/Container/Panel/ShoppingCart");
        Click("UI Root/Cart/downDialog/Buy");
        Click(Ok);
        Assert.Equal("金币不足", FloatAlert);
        Assert.Equal(20, Me.Player.PlayerGold);
        Assert.DoesNotContain(Me.Dresses, d => d.DressCode == "WZ1001");
    }

    /// <summary>
    /// With nothing in the cart, the cart button only raises an AlertView. The Cart dialog never
    /// opens, and no shopHandler request with 4 is counted for demo1.
    /// </summary>
    [Fact]
    public void AnEmptyCartBuysNothing()
    {
        OpenShop();
        Click("UI Root/AttireShopPlayer/Container/Panel/ShoppingCart");
        Assert.NotNull(Find("AlertView"));
        Assert.Null(Find("UI Root/Cart"));
        Assert.Equal(0, Requests("demo1", "shopHandler", 4));
    }

    /// <summary>
    /// UIStatus.InFaceShop and the ClothesShop scene are set before the transition ends. Past the
    /// start page, the coin label shows the untouched 1000.
    /// </summary>
    [Fact]
    public void TheFaceShopOpensOnItsStartPage()
    {
        Enter();
        ChooseShop("FaceShop");
        Assert.True(UIStatus.InFaceShop);
        Assert.Equal("ClothesShop", SSI.SceneName);
        EndTransition();
        Assert.NotNull(Find("UI Root/AttireStart"));
        Click("UI Root/AttireStart/Container/Button");
        Assert.Null(Find("UI Root/AttireStart"));
        Assert.Equal("1000", Find("UI Root/FaceShopPlayer/Navigation_Buttons/Coin/goldLab").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Colour item 05 sets PlayerFs to FS005 on both sides, and the confirm button shows only the
    /// face part's 60. Paying leaves 1000 − 60 = 940, and the game returns to World.
    /// </summary>
    [Fact]
    public void BuyAFacePartAndASkinColour()
    {
        OpenFaceShop();
        // The face tab (3_2_1): the oval face, 60 gold.
        Click(Cell("FaceShopPlayer", "LX1003"));
        Click("UI Root/FaceShopPlayer/SelectColor/Items/05");
        Click("UI Root/FaceShopPlayer/Container/Panel/ShoppingCart");
        Assert.Equal("60", Find("UI Root/FaceAlertView/AlertConfirm/submitBtn/numlText").GetComponent<UILabel>().text);
        Click("UI Root/FaceAlertView/AlertConfirm/submitBtn");
        Assert.Equal("FS005", P.PlayerFs);
        Assert.Equal("FS005", Me.Player.PlayerFs);
        Assert.Equal(940, P.PlayerGold);
        Assert.Contains(Me.Dresses, d => d.DressCode == "LX1003" && d.DressFlag == 1);
        Assert.Equal("World", SSI.SceneName);
    }

    /// <summary>
    /// Picking only colour 02 still goes through the cart and the confirm button. It sets FS002 and
    /// spends nothing, so the gold stays at 1000.
    /// </summary>
    [Fact]
    public void ASkinColourAloneNeedsNoFacePart()
    {
        OpenFaceShop();
        Click("UI Root/FaceShopPlayer/SelectColor/Items/02");
        Click("UI Root/FaceShopPlayer/Container/Panel/ShoppingCart");
        Click("UI Root/FaceAlertView/AlertConfirm/submitBtn");
        Assert.Equal("FS002", Me.Player.PlayerFs);
        Assert.Equal(1000, Me.Player.PlayerGold);
        Assert.Equal("World", SSI.SceneName);
    }

    [Fact]
    public void TheWardrobeOpensWithTheServersDresses()
    {
        Enter("SZ1003");
        // The client's list is emptied first, so the match with the server below proves that the
        // Clothes button fetches the dresses afresh.
        UserData.Instance().OwnerInfo.DresseList.Clear();
        Click("UI Root/Main/Clothes");
        Assert.True(UIStatus.InPlayerDress);
        Assert.Equal(Me.Dresses.Select(d => d.EquipId), UserData.Instance().OwnerInfo.DresseList.Select(d => d.EquipId));
        EndTransition();
        Assert.NotNull(Find("UI Root/AttirePlayer"));
        Assert.Equal(Me.Dresses.Select(d => d.EquipId), UserData.Instance().DressCloneData.Select(d => d.EquipId));
        Assert.NotNull(Cell("AttirePlayer", "SZ1003"));
        // The model's sprites come from the dress sheets loaded at start, the hair sheets toufa2-5 among them (here a
        // blank sprite named after each sheet).
        Assert.Contains(SSI.dressSprites, s => s.name == "toufa5");
    }

    /// <summary>
    /// SZ1003 is owned but unworn after OpenWardrobe. Wearing it and pressing Sure sets its flag to
    /// 1 and clears the flag on SZ1002, the shirt it replaces, on the server and in the client's
    /// list.
    /// </summary>
    [Fact]
    public void DressUpAndSave()
    {
        OpenWardrobe("SZ1003");
        // The striped jumper replaces the boy's checked shirt.
        Click(Cell("AttirePlayer", "SZ1003"));
        Click("UI Root/AttirePlayer/Container/Panel/Sure");
        Assert.Equal(1, Me.Dresses.Single(d => d.DressCode == "SZ1003").DressFlag);
        Assert.Equal(0, Me.Dresses.Single(d => d.DressCode == "SZ1002").DressFlag);
        Assert.Equal(1, UserData.Instance().OwnerInfo.DresseList.Single(d => d.DressCode == "SZ1003").DressFlag);
    }

    /// <summary>
    /// The Shop button asks first and leaves the wardrobe up until Ok. After that, the unsaved
    /// SZ1003 flag in DressCloneData is back to 0, and no dressHandler request with 4 was sent.
    /// </summary>
    [Fact]
    public void GoingToTheShopWithUnsavedChangesAsksAndUndoesThem()
    {
        OpenWardrobe("SZ1003");
        Click(Cell("AttirePlayer", "SZ1003"));
        Click("UI Root/AttirePlayer/Container/Panel/Shop");
        Assert.NotNull(Find("UI Root/AttirePlayer"));
        Click(Ok);
        Assert.NotNull(Find("UI Root/AttireShopPlayer"));
        Assert.Equal(0, UserData.Instance().DressCloneData.Single(d => d.DressCode == "SZ1003").DressFlag);
        Assert.Equal(0, Requests("demo1", "dressHandler", 4));
    }

    /// <summary>
    /// Tab 2 is hair. Tapping the worn FX1001 and pressing Sure sends no dressHandler request with
    /// 4, so the worn hair stays on.
    /// </summary>
    [Fact]
    public void WornHairCannotBeTakenOff()
    {
        OpenWardrobe();
        Click("UI Root/AttirePlayer/Container/Buttons/2");
        Click(Cell("AttirePlayer", "FX1001"));
        Click("UI Root/AttirePlayer/Container/Panel/Sure");
        Assert.Equal(0, Requests("demo1", "dressHandler", 4));
    }

    /// <summary>
    /// Recovery opens the Wardrobe panel. SZ1003 sells for 40, so the gold goes from 1000 to 1040,
    /// the dress leaves the server and DressCloneData, and the panel closes.
    /// </summary>
    [Fact]
    public void SellClothes()
    {
        OpenWardrobe("SZ1003");
        Click("UI Root/AttirePlayer/Navigation_Buttons/Recovery");
        Click(Cell("Wardrobe", "SZ1003"));
        Assert.Equal("40", Find("UI Root/Wardrobe/downDialog/Sum").GetComponentInChildren<UILabel>().text);
        Click("UI Root/Wardrobe/downDialog/Recover");
        Click(Ok);
        Assert.Equal(1040, P.PlayerGold);
        Assert.DoesNotContain(Me.Dresses, d => d.DressCode == "SZ1003");
        Assert.DoesNotContain(UserData.Instance().DressCloneData, d => d.DressCode == "SZ1003");
        Assert.Null(Find("UI Root/Wardrobe"));
        // Opened again, on the same first tab, the grid no longer holds the sold dress.
        Click("UI Root/AttirePlayer/Navigation_Buttons/Recovery");
        Assert.DoesNotContain(Find("UI Root/Wardrobe").GetComponentsInChildren<Param>(), p => (p.data as Dress)?.DressCode == "SZ1003");
    }

    /// <summary>
    /// Back from the wardrobe returns to World. A later OpenDressShopFromWorld, called on a new
    /// BuildClickFunc, must open the shop panel alone, which shows the wardrobe's mode was cleared
    /// on leaving.
    /// </summary>
    [Fact]
    public void LeavingTheWardrobeClearsItsMode()
    {
        OpenWardrobe();
        Click("UI Root/AttirePlayer/Navigation_Buttons/Back");
        Assert.Equal("World", SSI.SceneName);
        EndTransition();
        // The next visit, to the shop, shows the shop alone.
        new GameObject("Menu").AddComponent<BuildClickFunc>().OpenDressShopFromWorld();
        Settle();
        EndTransition();
        Assert.NotNull(Find("UI Root/AttireShopPlayer"));
        Assert.Null(Find("UI Root/AttirePlayer"));
    }

    /// <summary>
    /// With the socks in the cart, Back keeps the ClothesShop scene until the question is answered
    /// with Ok. Only then does the game return to World and clear InDressShop.
    /// </summary>
    [Fact]
    public void LeavingTheShopWithAFullCartAsksFirst()
    {
        OpenShop();
        CartSocks();
        Click("UI Root/AttireShopPlayer/Navigation_Buttons/Back");
        Assert.Equal("ClothesShop", SSI.SceneName);
        Click(Ok);
        Assert.Equal("World", SSI.SceneName);
        Assert.False(UIStatus.InDressShop);
    }
}
