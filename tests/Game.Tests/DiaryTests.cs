// The diary and friend jobs, and the rules and error paths they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its case straight into the server's State (diaries, comments, likes, follows)
/// and signs demo1 in. It then calls the view components' methods or clicks their UI, and checks
/// both the labels and the State.
/// </summary>
public class DiaryTests : GameTest
{
    /// <summary>None of these is about the tutorial: it is done.</summary>
    public DiaryTests() => PlayerPrefs.SetInt("Teach", 1);

    /// <summary>A diary on the server, as a publish leaves it.</summary>
    private GameServer.DiaryInfo Write(string account, string text)
    {
        // Register runs first so FindByCode can find the author. The diary is added to
        // State.Diaries directly, with no request from the client.
        Register(account);
        var d = new GameServer.DiaryInfo { DiaryId = State.NextId(), PlayerId = State.FindByCode(account).Player.PlayerId, Content = text };
        State.Diaries.Add(d);
        return d;
    }

    /// <summary>Opens the diary window with World's Diary button; its book loads.</summary>
    private static Diary OpenDiary()
    {
        // Settle after the click lets the book's first request finish, so the returned Diary
        // already holds its pages.
        UICamera.Click(Find("UI Root/Right/Sprite/Container/Grid/line3/Diary"));
        Settle();
        return Find("UI Root/DiaryView/Book").GetComponent<Diary>();
    }

    /// <summary>The input, with the text typed into it.</summary>
    private static UIInput Typed(Component input, string text)
    {
        UIInput field = input.GetComponent<UIInput>();
        field.value = text;
        return field;
    }

    /// <summary>
    /// This gives one string per comment row: the name label (child 1) joined to the content label
    /// (child 2), so ann's "hi" reads "annhi".
    /// </summary>
    private static string[] Rows(DiaryItem page) =>
        page.CommentTrans.Cast<Transform>().Select(r => r.GetChild(1).GetComponent<UILabel>().text + r.GetChild(2).GetComponent<UILabel>().text).ToArray();

    /// <summary>
    /// Four diaries exist, but the book preloads only three, newest first. diaryItems[0] is the
    /// cover, so the first diary page is diaryItems[1] and shows "four".
    /// </summary>
    [Fact]
    public void ReadOwnDiaries()
    {
        foreach (string text in new[] { "one", "two", "three", "four" }) Write("demo1", text);
        SignIn();
        Diary book = OpenDiary();
        Assert.Equal(new[] { "four", "three", "two" }, book.diaryInfo.Select(d => d.Content));
        Assert.Equal("four", book.diaryItems[1].context.text);
    }

    [Fact]
    public void LikeAndUnlike()
    {
        GameServer.DiaryInfo d = Write("demo1", "one");
        SignIn();
        DiaryItem page = OpenDiary().diaryItems[1];
        // ZanDiary toggles. The first call adds demo1's like on the server and shows 1; the second
        // removes it and shows 0.
        page.ZanDiary();
        Settle();
        Assert.Equal("1", page.attentedNum.text);
        Assert.Equal(P.PlayerId, d.ZanInfos.Single().PlayerId);

        page.ZanDiary();
        Settle();
        Assert.Equal("0", page.attentedNum.text);
        Assert.Empty(d.ZanInfos);

        // Seven likers with faces: the count button opens the whole list, and each face in it loads its picture.
        State.Images[1] = new byte[] { 1 };
        // Each of seven fans gets a SmallFace pointing at image 1 in State.Images, and their likes
        // go straight into ZanInfos.
        for (int i = 0; i < 7; i++)
        {
            Register("fan" + i);
            State.FindByCode("fan" + i).Player.SmallFace = Server.BaseUrl + "images/1.jpg";
            d.ZanInfos.Add(new GameServer.ZanInfo { PlayerId = State.FindByCode("fan" + i).Player.PlayerId });
        }
        // The likes were added on the server only, so the book is rebuilt through Shelf with
        // method 4 to load them. The old page is replaced and is not used again.
        page = Shelf(page.GetComponentInParent<Diary>(), 4).diaryItems[1];
        page.ZanSumClick();
        Settle();
        UITexture[] faces = page.transform.GetChild(1).GetChild(1).GetComponentsInChildren<UITexture>();
        Assert.Equal(7, faces.Length);
        Assert.All(faces, face => Assert.NotNull(face.mainTexture));
    }

    [Fact]
    public void CommentReplyAndDeleteOwnComment()
    {
        GameServer.DiaryInfo d = Write("demo1", "one");
        Register("ann");
        d.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), DiaryId = d.DiaryId, NickName = "ann", Content = "hi" });
        SignIn();
        DiaryItem page = OpenDiary().diaryItems[1];
        page.CommentDiary(Typed(page.transform.Find("Input"), "nice"));
        Settle();
        // Tapping ann's row, the first child, turns the next comment into a reply to ann, as the
        // commentTip shows.
        UICamera.Click(page.CommentTrans.GetChild(0).gameObject);
        Assert.Equal("回复 ann:", page.commentTip.text);
        page.CommentDiary(Typed(page.transform.Find("Input"), "thanks"));
        Settle();
        // The rows show the seeded comment, the plain comment and the reply, whose name label
        // carries the reply prefix before the text. The server stores the reply with DNickName
        // "ann".
        Assert.Equal(new[] { "annhi", "demo1nice", "demo1 回复 ann:thanks" }, Rows(page));
        Assert.Equal("ann", d.CommentInfos.Last().DNickName);

        // Row 1 is demo1's own "nice". Tapping it opens the ResetDialog, and Child0/1 confirms the
        // delete.
        UICamera.Click(page.CommentTrans.GetChild(1).gameObject);
        UICamera.Click(Find("UI Root/ResetDialog(Clone)/Child0/1"));
        Settle();
        Assert.Equal(new[] { "annhi", "demo1 回复 ann:thanks" }, Rows(page));
        Assert.Equal(new[] { "hi", "thanks" }, d.CommentInfos.Select(c => c.Content));
        Assert.Equal("2", page.attentionNum.text);
    }

    /// <summary>
    /// Deleting the newest of four leaves three on the server. The book held four, three and two,
    /// and it loads a replacement so it again holds three, newest first.
    /// </summary>
    [Fact]
    public void DeleteOwnDiaryBringsTheNextOne()
    {
        foreach (string text in new[] { "one", "two", "three", "four" }) Write("demo1", text);
        SignIn();
        Diary book = OpenDiary();
        book.diaryItems[1].DeleteDiary();
        // RunUntil waits for the refilled list, three entries headed by "three", before the state
        // is checked.
        Assert.True(RunUntil(() => book.diaryInfo.Count == 3 && book.diaryInfo[0].Content == "three"));
        Settle();
        Assert.Equal(new[] { "one", "two", "three" }, State.Diaries.Select(x => x.Content));
        Assert.Equal(new[] { "three", "two", "one" }, book.diaryInfo.Select(x => x.Content));
    }

    /// <summary>
    /// Only ann's comment, on the older diary, is in the inbox. Tapping its row opens that diary,
    /// not the newer one the book starts on, and its comment row is shown.
    /// </summary>
    [Fact]
    public void CommentInboxOpensTheDiary()
    {
        GameServer.DiaryInfo d = Write("demo1", "mine");
        Write("demo1", "newer");
        Register("ann");
        d.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), DiaryId = d.DiaryId, PlayerId = State.FindByCode("ann").Player.PlayerId, NickName = "ann", Content = "hi" });
        SignIn();
        Diary book = OpenDiary();
        DiaryComment inbox = book.GetComponentInChildren<DiaryComment>();
        inbox.PostComments();
        Settle();
        Transform row = inbox.grid.transform.GetChild(0).GetChild(0);
        Assert.Equal("hi", row.GetChild(2).GetComponent<UILabel>().text);

        UICamera.Click(row.gameObject);
        Settle();
        Assert.Equal("mine", inbox.diaryItem.context.text);
        Assert.Equal(new[] { "annhi" }, Rows(inbox.diaryItem));
    }

    /// <summary>
    /// demo1 follows ann and bob and is followed by carl, so the cover shows the name, 2 followed
    /// and 1 follower. Opening a diary from the inbox must leave the cover unchanged.
    /// </summary>
    [Fact]
    public void TheCoverShowsTheOwnerAndTheInboxOpensADiaryOnItsOwnPage()
    {
        GameServer.DiaryInfo d = Write("demo1", "mine");
        Follow("demo1", "ann");
        Follow("demo1", "bob");
        Follow("carl", "demo1");
        d.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), DiaryId = d.DiaryId, PlayerId = State.FindByCode("ann").Player.PlayerId, NickName = "ann", Content = "hi" });
        SignIn();
        Diary book = OpenDiary();
        DiaryItem cover = book.diaryItems[0];
        string[] Cover() => new[] { cover.playerName.text, cover.attentionNum.text, cover.attentedNum.text };
        Assert.Equal(new[] { "demo1", "2", "1" }, Cover());

        DiaryComment inbox = book.GetComponentInChildren<DiaryComment>();
        inbox.PostComments();
        Settle();
        UICamera.Click(inbox.grid.transform.GetChild(0).GetChild(0).gameObject);
        Settle();
        Assert.Equal("mine", inbox.diaryItem.context.text);
        Assert.Equal(new[] { "demo1", "2", "1" }, Cover());

        // The cover is the middle page: a swipe left slides it off to the left, a swipe back brings it to the middle.
        GameObject black = book.black.gameObject;
        // A 300-pixel drag left from x 900 moves the cover from 0 to −450, and RunFor gives the
        // slide time to finish.
        Program.Drag(black, new Vector2(900, 360), new Vector2(-300, 0));
        Engine.RunFor(1.5f);
        Assert.Equal(-450, cover.transform.localPosition.x);
        Program.Drag(black, new Vector2(400, 360), new Vector2(300, 0));
        Engine.RunFor(1.5f);
        Assert.Equal(0, cover.transform.localPosition.x);
    }

    /// <summary>
    /// The test goes through the role scene's screenshot dialog to the diary view, publishes "my
    /// room" with the shot, and checks the stored image against SSI.imageBytes.
    /// </summary>
    [Fact]
    public void PublishTheBoothPhotoWithText()
    {
        SignIn();
        OpenDiary().transform.parent.Find("Publish").GetComponent<DiaryPublish>().TurnRoleScene();
        EndTransition();
        Find("UI Root").GetComponent<RoleScreenShot>().StartShot();
        Assert.True(RunUntil(() => GameObject.Find("dialog(Clone)") != null));
        Find("dialog(Clone)").GetComponent<ShotDialog>().PublishDiary();
        Settle();
        GameObject view = Find("UI Root/Diary(Clone)");
        UITexture photo = view.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UITexture>();
        view.GetComponent<DiaryManager>().DiaryPublish(Typed(view.transform.Find("Publish/Input"), "my room"), photo);
        Settle();
        GameServer.DiaryInfo d = State.Diaries.Single();
        Assert.Equal("my room", d.Content);
        // The image id is the last path segment of ImageUrl before the dot, so a URL ending
        // "/7.jpg" gives key 7 in State.Images.
        Assert.Equal(SSI.imageBytes, State.Images[int.Parse(d.ImageUrl.Split('/').Last().Split('.')[0])]);
        Assert.False(view.transform.Find("Publish").gameObject.activeSelf);
        // The book is built again as the player's own diary, the new page first.
        Settle();
        // A second Settle is needed for the rebuilt book, whose first diary page is the new one.
        Assert.Equal("my room", view.GetComponentInChildren<Diary>().diaryItems[1].context.text);
    }

    /// <summary>
    /// TurnRoomScene loads Main with the PhotoShot panel and hides the first child under UI Root.
    /// </summary>
    [Fact]
    public void TheRoomPhotoButtonOpensThePhotoPanelInMain()
    {
        SignIn();
        OpenDiary().transform.parent.Find("Publish").GetComponent<DiaryPublish>().TurnRoomScene();
        EndTransition();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(Find("PhotoShot(Clone)"));
        Assert.False(Find("UI Root").transform.GetChild(0).gameObject.activeSelf);
    }

    // ---- friends ----

    private static readonly string[] Tabs = { "MyAttention", "AttentionBoth", "AttentMe" };

    /// <summary>The player card of the account, opened from the friend window's search.</summary>
    private static Transform Card(string account)
    {
        // The search uses the account name and taps the first cell of the first page, so that
        // account must come first among the results.
        FriendManager m = OpenFriends();
        m.SearchFriends(Typed(m.nameInput, account));
        Settle();
        UICamera.Click(m.FriendLists[0].transform.GetChild(0).gameObject);
        Settle();
        return Find("UI Root/Friend_Dialog(Clone)").transform;
    }

    /// <summary>Opens the friend window with World's Friend button; its list loads.</summary>
    private static FriendManager OpenFriends()
    {
        UICamera.Click(Find("UI Root/Main/Friend"));
        Settle();
        return Find("UI Root/FriendView").GetComponent<FriendManager>();
    }

    private void Follow(string from, string to)
    {
        Register(from);
        Register(to);
        // Both accounts are registered first. The follow goes straight into State.Follows, from
        // the first player to the second.
        State.Follows.Add(new GameServer.Follow { From = State.FindByCode(from).Player.PlayerId, To = State.FindByCode(to).Player.PlayerId });
    }

    /// <summary>
    /// Reads the label beside each face texture and drops empty ones, so slots without a player are
    /// not counted.
    /// </summary>
    private static string[] Names(FriendManager m, int page = 0) =>
        m.FriendLists[page].GetComponentsInChildren<UITexture>().Select(t => t.parent.GetComponentInChildren<UILabel>().text).Where(n => n != "").ToArray();

    private static string[] Counts(FriendManager m) => m.navagations.Select(l => l.text).ToArray();

    /// <summary>
    /// demo1 follows ann and bob, and bob and carl follow demo1. That gives 2 followed, 1 mutual
    /// (bob) and 2 followers, and the third tab lists bob and carl.
    /// </summary>
    [Fact]
    public void FriendListTabsAndCounts()
    {
        Follow("demo1", "ann");
        Follow("demo1", "bob");
        Follow("bob", "demo1");
        Follow("carl", "demo1");
        SignIn();
        FriendManager m = OpenFriends();
        Assert.Equal(new[] { "ann", "bob" }, Names(m));
        Assert.Equal(new[] { "2", "1", "2" }, Counts(m));

        UICamera.Click(m.navagations[2].transform.parent.gameObject);
        Settle();
        Assert.Equal(new[] { "bob", "carl" }, Names(m));
    }

    /// <summary>
    /// "ANN" finds Anna and joanne but not bob, so the match is on any part of the nickname,
    /// whatever its case.
    /// </summary>
    [Fact]
    public void SearchFindsPlayersByNickname()
    {
        Register("Anna");
        Register("joanne");
        Register("bob");
        SignIn();
        FriendManager m = OpenFriends();
        m.SearchFriends(Typed(m.nameInput, "ANN"));
        Settle();
        Assert.Equal(new[] { "Anna", "joanne" }, Names(m));

        // Thirteen finds make two pages of twelve; the second fills when centred.
        for (int i = 0; i < 13; i++) Register("p" + i.ToString("00"));
        m.SearchFriends(Typed(m.nameInput, "p"));
        Settle();
        // None of the other accounts holds a "p", so the thirteen finds make one full page of
        // twelve and a second page with one.
        Assert.Equal(2, m.FriendLists.Count);
        // Moving the grid to minus the second page's position and recentring does what a drag
        // would. The page fills only then, with p12.
        m.grid.transform.localPosition = -m.FriendLists[1].transform.localPosition;
        m.center.Recenter();
        Settle();
        Assert.Equal(new[] { "p12" }, Names(m, 1));
    }

    /// <summary>
    /// ann is followed, so her card opens from the friend list with her name, her motto and the
    /// button that unfollows.
    /// </summary>
    [Fact]
    public void CardShowsThePlayer()
    {
        Follow("demo1", "ann");
        State.FindByCode("ann").Player.Motto = "hello";
        SignIn();
        FriendManager m = OpenFriends();
        UICamera.Click(m.FriendLists[0].transform.GetChild(0).gameObject);
        Settle();
        Transform card = Find("UI Root/Friend_Dialog(Clone)").transform;
        Assert.Equal("ann", card.GetChild(1).GetChild(1).GetChild(0).GetComponent<UILabel>().text);
        Assert.Equal("个性签名: hello", card.GetChild(1).GetChild(1).GetChild(1).GetComponent<UILabel>().text);
        Assert.Equal("取消关注", card.Find("Grid/2/Label").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// The card's Grid/2 button toggles the follow. Following ann makes her follower count 1 on the
    /// card and on the server, and makes demo1's FriendCount 1. A second tap restores the label and
    /// empties State.Follows.
    /// </summary>
    [Fact]
    public void FollowAndUnfollowFromTheCard()
    {
        Register("ann");
        SignIn();
        Transform card = Card("ann");
        UICamera.Click(card.Find("Grid/2").gameObject);
        Settle();
        Assert.Equal("取消关注", card.Find("Grid/2/Label").GetComponent<UILabel>().text);
        Assert.Equal("1", card.Find("Attented/sum").GetComponent<UILabel>().text);
        Assert.Equal(1, State.View(State.FindByCode("ann"), null).AttentionCount);
        Assert.Equal(1, State.View(State.FindByCode("demo1"), null).FriendCount);

        UICamera.Click(card.Find("Grid/2").gameObject);
        Settle();
        Assert.Equal("关注", card.Find("Grid/2/Label").GetComponent<UILabel>().text);
        Assert.Equal("0", card.Find("Attented/sum").GetComponent<UILabel>().text);
        Assert.Empty(State.Follows);
    }

    /// <summary>A visit to the friend's house from the card of their figure in World: the friend's figure there.</summary>
    private PlayerMove House(string friend)
    {
        // Tapping the friend's figure, named Player_ with the player id, opens the card, and
        // Grid/1 visits the house.
        UICamera.Click(Find("Player_" + State.FindByCode(friend).Player.PlayerId));
        UICamera.Click(Find("UI Root/Friend_Dialog(Clone)/Grid/1"));
        EndTransition();
        return GameSingleInstance.GetInstance().friend;
    }

    /// <summary>The help bubble over the friend (GenerateRoom shows it when FriendInfo.SendHelp), tapped.</summary>
    private static void Help(PlayerMove friend)
    {
        UICamera.Click(friend.transform.Find("qipao").GetComponentInChildren<CircleCollider2D>().gameObject);
        Settle();
    }

    /// <summary>
    /// A first visit offers help. One tap counts 1 help for demo1, in the friend info and in ann's
    /// TotalHelp, and shows the aixin object.
    /// </summary>
    [Fact]
    public void HelpBubbleInAFriendsHouse()
    {
        Register("ann");
        SignIn();
        PlayerMove friend = House("ann");
        Assert.True(UserData.Instance().FriendInfo.SendHelp);
        Help(friend);
        Assert.Equal(1, P.Help);
        Assert.Equal(1, UserData.Instance().FriendInfo.Player.Help);
        Assert.Equal(1, State.FindByCode("ann").Player.TotalHelp);
        Assert.True(friend.transform.Find("aixin").gameObject.activeSelf);
    }

    // ---- the rules and error paths the jobs rest on ----

    /// <summary>A tab of the diary window (its button calls DiaryManager.CreateDiary and CreateTargetDiary): a new book
    /// of that method in place of the old one.</summary>
    private static Diary Shelf(Diary book, int method)
    {
        // CreateDiary takes the method and CreateTargetDiary builds the book. The old Diary is
        // replaced, so callers must use the returned one. Method 6 gives followed players'
        // diaries, as FollowedPlayersDiaries shows.
        DiaryManager window = book.GetComponentInParent<DiaryManager>();
        window.CreateDiary(method);
        window.CreateTargetDiary();
        Settle();
        return window.GetComponentInChildren<Diary>();
    }

    /// <summary>
    /// Reads the text of the end page from a label under the last item's parent. It is empty in
    /// FollowedPlayersDiaries, where the list has a diary.
    /// </summary>
    private static string LastPageText(Diary book) => book.diaryItems.Last().transform.parent.GetComponentInChildren<UILabel>().text;

    /// <summary>Swipes across the book (left: the next page, right: back), one second's slide each.</summary>
    private static void Swipe(Diary book, params int[] moves)
    {
        foreach (int dx in moves)
        {
            // Left swipes start at x 900 and right ones at x 400. RunFor(1.5f) outlasts the
            // one-second slide before Settle.
            Program.Drag(book.black.gameObject, new Vector2(dx < 0 ? 900 : 400, 360), new Vector2(dx, 0));
            Engine.RunFor(1.5f);
            Settle();
        }
    }

    /// <summary>
    /// One own diary leaves the last item as the end page, indexNum −1, with no alert. Method 6
    /// with no follows gives an empty list and the end-page tip.
    /// </summary>
    [Fact]
    public void TheEndOfAListIsTheLastPage()
    {
        Write("demo1", "one");
        SignIn();
        Diary book = OpenDiary();
        Assert.Equal(new[] { "one" }, book.diaryInfo.Select(d => d.Content));
        Assert.Equal(-1, book.diaryItems.Last().indexNum);
        Assert.Null(FloatAlert);

        book = Shelf(book, 6);
        Assert.Empty(book.diaryInfo);
        Assert.Equal("你还没有关注任何玩家\n赶快去交朋友吧", LastPageText(book));

        // Back from near the end and on again: the end page, still the book's last page, comes to the middle.
        foreach (string text in new[] { "two", "three", "four", "five", "six" }) Write("demo1", text);
        book = Shelf(book, 4);
        // With six diaries, five left, one right and three left make a net seven moves left. They
        // go from the cover through diaries one to six and on to the end page, so currentIndex is
        // −1.
        Swipe(book, -300, -300, -300, -300, -300, 300, -300, -300, -300);
        Assert.Equal(-1, book.currentIndex);
    }

    /// <summary>
    /// Only ann is followed, so bob's diary is left out, and the end page of a list that has
    /// diaries shows no text.
    /// </summary>
    [Fact]
    public void FollowedPlayersDiaries()
    {
        Write("ann", "from ann");
        Write("bob", "from bob");
        Follow("demo1", "ann");
        SignIn();
        Diary book = Shelf(OpenDiary(), 6);
        Assert.Equal(new[] { "from ann" }, book.diaryInfo.Select(d => d.Content));
        Assert.Equal("", LastPageText(book));
    }

    /// <summary>
    /// The card's Grid/3 opens ann's diaries in the diary view and closes the card. Three are
    /// preloaded, newest first, and one swipe asks for a1.
    /// </summary>
    [Fact]
    public void TheDiaryButtonPagesThatPlayersDiaries()
    {
        foreach (string text in new[] { "a1", "a2", "a3" }) Write("ann", text);
        GameServer.DiaryInfo a4 = Write("ann", "a4");
        a4.ZanInfos.Add(new GameServer.ZanInfo { PlayerId = a4.PlayerId });
        Write("demo1", "mine");
        SignIn();
        UICamera.Click(Card("ann").Find("Grid/3").gameObject);
        Settle();
        Diary book = Find("UI Root/DiaryView").GetComponentInChildren<Diary>();
        Assert.Equal(new[] { "a4", "a3", "a2" }, book.diaryInfo.Select(d => d.Content));
        Assert.Null(Find("Friend_Dialog(Clone)"));
        // A swipe past the preloaded pages asks for that player's next diary.
        Swipe(book, -300);
        Assert.Equal(new[] { "a4", "a3", "a2", "a1" }, book.diaryInfo.Select(d => d.Content));

        // A like there is the player's own, beside the author's, and so is the unlike.
        DiaryItem page = book.diaryItems[1];
        // a4 already holds ann's own like, so demo1's like is added after it for a count of 2, and
        // the unlike removes only demo1's, back to 1.
        page.ZanDiary();
        Settle();
        Assert.Equal("2", page.attentedNum.text);
        Assert.Equal(new[] { a4.PlayerId, P.PlayerId }, a4.ZanInfos.Select(z => z.PlayerId));
        page.ZanDiary();
        Settle();
        Assert.Equal("1", page.attentedNum.text);
        Assert.Equal(new[] { a4.PlayerId }, a4.ZanInfos.Select(z => z.PlayerId));
    }

    /// <summary>
    /// The diary is removed from the server after the page has loaded. The like then fails with the
    /// alert the test expects, and the count stays 0.
    /// </summary>
    [Fact]
    public void ALikeOnADeletedDiaryFails()
    {
        GameServer.DiaryInfo d = Write("demo1", "one");
        SignIn();
        DiaryItem page = OpenDiary().diaryItems[1];
        State.Diaries.Remove(d);
        page.ZanDiary();
        Settle();
        Assert.Equal("日记不存在", FloatAlert);
        Assert.Equal("0", page.attentedNum.text);
    }

    /// <summary>
    /// Only other players' comments on demo1's diaries count, so demo1's own comment and bob's on
    /// his own diary are left out. Of the eight kept, seven fill the first page and c0 stands alone
    /// on the second, so rows run newest first.
    /// </summary>
    [Fact]
    public void TheInboxPagesBySevenOthersCommentsOnMyDiaries()
    {
        GameServer.DiaryInfo mine = Write("demo1", "mine");
        GameServer.DiaryInfo bobs = Write("bob", "bob's");
        SignIn();
        DiaryComment inbox = OpenDiary().GetComponentInChildren<DiaryComment>();
        inbox.PostComments();
        Settle();
        Assert.Equal(0, inbox.grid.transform.childCount);

        int bob = State.FindByCode("bob").Player.PlayerId;
        mine.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), PlayerId = P.PlayerId, Content = "own" });
        bobs.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), PlayerId = bob, Content = "not mine" });
        for (int i = 0; i < 8; i++) mine.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), PlayerId = bob, Content = "c" + i });
        inbox.PostComments();
        Settle();
        Assert.Equal(new[] { 7, 1 }, inbox.grid.transform.Cast<Transform>().Select(page => page.childCount));
        Assert.Equal("c0", inbox.grid.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Empty text with no photo fails with the alert and stores nothing. Text with a photo whose
    /// upload fails still publishes, as text only with an empty ImageUrl.
    /// </summary>
    [Fact]
    public void NothingToPublishAndAFailedUpload()
    {
        SignIn();
        DiaryManager window = OpenDiary().GetComponentInParent<DiaryManager>();
        UITexture photo = window.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UITexture>();
        UIInput input = window.transform.Find("Publish/Input").GetComponent<UIInput>();
        window.DiaryPublish(input, photo);
        Settle();
        Assert.Equal("日记内容错误", FloatAlert);
        Assert.Empty(State.Diaries);

        photo.mainTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
        window.SetByteImage(new byte[] { 1, 2, 3 });
        // The upload is pointed at a local address where it fails, so only the text reaches the
        // server.
        GlobalVariable.UploadImageUrl = "http://127.0.0.1:1/upload.ashx";
        window.DiaryPublish(Typed(input, "text only"), photo);
        Settle();
        Assert.Equal(("text only", ""), State.Diaries.Select(d => (d.Content, d.ImageUrl)).Single());
    }

    /// <summary>
    /// demo1 follows no one, so the first tab shows the empty tip, and the badge on the followers
    /// tab counts 2 new followers. Opening that tab marks both, and leaving it hides the badge.
    /// </summary>
    [Fact]
    public void NewFollowersAreMarkedUntilSeen()
    {
        Follow("bob", "demo1");
        Follow("carl", "demo1");
        SignIn();
        FriendManager m = OpenFriends();
        Assert.Equal("您还未关注任何好友~", m.tips.text);
        Assert.Equal("2", m.points[1].GetComponentInChildren<UILabel>().text);

        UICamera.Click(m.navagations[2].transform.parent.gameObject);
        Settle();
        Assert.All(m.FriendLists[0].GetComponentsInChildren<UITexture>().Take(2), face => Assert.True(face.parent.transform.GetChild(2).gameObject.activeSelf));
        UICamera.Click(m.navagations[0].transform.parent.gameObject);
        Settle();
        Assert.False(m.points[1].gameObject.activeSelf);
    }

    /// <summary>
    /// Thirteen follows give two pages: the first fills at once with twelve, the second only when
    /// centred. After a search and a tap back on the first tab, a new list is built, and its second
    /// page fills the same way without the search term.
    /// </summary>
    [Fact]
    public void PagesOfTwelveFillWhenCentred()
    {
        for (int i = 0; i < 13; i++) Follow("demo1", "p" + i.ToString("00"));
        SignIn();
        FriendManager m = OpenFriends();
        Assert.Equal(2, m.FriendLists.Count);
        Assert.Equal(12, Names(m).Length);

        // What a drag of the list does: the second page comes to the centre.
        m.grid.transform.localPosition = -m.FriendLists[1].transform.localPosition;
        m.center.Recenter();
        Settle();
        Assert.Equal(new[] { "p12" }, Names(m, 1));

        // After a search and back to the tab, the new list's second page fills again, with no search term.
        m.SearchFriends(Typed(m.nameInput, "p1"));
        Settle();
        UICamera.Click(m.navagations[0].transform.parent.gameObject);
        Settle();
        m.grid.transform.localPosition = -m.FriendLists[1].transform.localPosition;
        m.center.Recenter();
        Settle();
        Assert.Equal(new[] { "p12" }, Names(m, 1));
    }

    /// <summary>
    /// A search with no match leaves no pages and shows a tip that names the term.
    /// </summary>
    [Fact]
    public void ASearchThatFindsNobody()
    {
        Register("ann");
        SignIn();
        FriendManager m = OpenFriends();
        m.SearchFriends(Typed(m.nameInput, "zed"));
        Settle();
        Assert.Equal("未找到任何与 zed 相关的用户~", m.tips.text);
        Assert.Empty(m.FriendLists);
    }

    /// <summary>
    /// After one help, the friend info fetched again with CtosAction(1, ann) no longer offers help.
    /// With State.Clock moved on one day, the same call offers it again.
    /// </summary>
    [Fact]
    public void HelpOncePerDay()
    {
        Register("ann");
        SignIn();
        Help(House("ann"));
        int ann = State.FindByCode("ann").Player.PlayerId;
        FriendService.CtosAction(1, ann);
        Settle();
        Assert.False(UserData.Instance().FriendInfo.SendHelp);

        State.Clock = () => System.DateTime.UtcNow.AddDays(1);
        FriendService.CtosAction(1, ann);
        Settle();
        Assert.True(UserData.Instance().FriendInfo.SendHelp);
    }
}
