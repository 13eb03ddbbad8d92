// The diary jobs E1-E6 (shared/JOBS.md), and the rules and error paths they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class DiaryTests : GameTest
{
    /// <summary>A diary book as its prefab holds it: a Diary whose page list starts with its cover page, and page
    /// templates whose DiaryItem says what they are, the diary page's like count inside its own button (prefab
    /// content is not written).</summary>
    private static GameObject Book(GameObject go)
    {
        Diary book = go.AddComponent<Diary>();
        DiaryItem page = book.Context.transform.GetChild(0).GetComponent<DiaryItem>();
        page.diaryType = DiaryItem.DiaryType.Context;
        page.zanNum = page.transform.Find("ZanSum/Label").GetComponent<UILabel>();
        book.LastPage.transform.GetChild(0).GetComponent<DiaryItem>().diaryType = DiaryItem.DiaryType.LastPage;
        book.diaryItems.Add(book.Cover.transform.GetChild(0).GetComponent<DiaryItem>());
        return go;
    }

    /// <summary>The diary window's prefab: DiaryManager with its book template, the book it opens with (method 4),
    /// the Publish panel at child 2 and the bottom buttons at child 4, where the code reaches them by index; and the
    /// confirm dialog, whose buttons are named "1" (yes) and "2" (no).</summary>
    private static void Prefabs()
    {
        GameObject view = Resources.Load<GameObject>("Prefab/UI/Diary/Diary");
        view.AddComponent<DiaryManager>().diary = Book(Resources.Load<GameObject>("Prefab/UI/Diary/Book"));
        Book(view.transform.Find("Book").gameObject);
        foreach (string child in new[] { "Publish", "Child3", "BottomButtons" }) view.transform.Find(child);
        GameObject confirm = Resources.Load<GameObject>("Prefab/UI/ResetDialog");
        confirm.AddComponent<UIPanel>();
        confirm.transform.GetChild(0).GetChild(2).name = "2";
        confirm.transform.GetChild(0).GetChild(1).name = "1";
    }

    /// <summary>A diary on the server, as a publish leaves it.</summary>
    private GameServer.DiaryInfo Write(string account, string text)
    {
        Register(account);
        var d = new GameServer.DiaryInfo { DiaryId = State.NextId(), PlayerId = State.FindByCode(account).Player.PlayerId, Content = text };
        State.Diaries.Add(d);
        return d;
    }

    /// <summary>Opens the diary window as World's Diary button does; its book loads.</summary>
    private static Diary OpenDiary()
    {
        Prefabs();
        new GameObject("Buttons").AddComponent<BuildClickFunc>().OpenDiaryWin();
        Settle();
        return Find("UI Root/DiaryView/Book").GetComponent<Diary>();
    }

    private static UIInput Input(string text)
    {
        UIInput input = new GameObject("Input").AddComponent<UIInput>();
        input.value = text;
        return input;
    }

    private static string[] Rows(DiaryItem page) =>
        page.CommentTrans.Cast<Transform>().Select(r => r.GetChild(1).GetComponent<UILabel>().text + r.GetChild(2).GetComponent<UILabel>().text).ToArray();

    [Fact]
    public void E1_ReadOwnDiaries()
    {
        foreach (string text in new[] { "one", "two", "three", "four" }) Write("demo1", text);
        SignIn();
        Diary book = OpenDiary();
        Assert.Equal(new[] { "four", "three", "two" }, book.diaryInfo.Select(d => d.Content));
        Assert.Equal("four", book.diaryItems[1].context.text);
    }

    [Fact]
    public void E2_LikeAndUnlike()
    {
        GameServer.DiaryInfo d = Write("demo1", "one");
        SignIn();
        DiaryItem page = OpenDiary().diaryItems[1];
        page.ZanDiary();
        Settle();
        Assert.Equal("1", page.attentedNum.text);
        Assert.Equal(P.PlayerId, d.ZanInfos.Single().PlayerId);

        page.ZanDiary();
        Settle();
        Assert.Equal("0", page.attentedNum.text);
        Assert.Empty(d.ZanInfos);
    }

    [Fact]
    public void E3_CommentReplyAndDeleteOwnComment()
    {
        GameServer.DiaryInfo d = Write("demo1", "one");
        Register("ann");
        d.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), DiaryId = d.DiaryId, NickName = "ann", Content = "hi" });
        SignIn();
        DiaryItem page = OpenDiary().diaryItems[1];
        page.CommentDiary(Input("nice"));
        Settle();
        UICamera.Click(page.CommentTrans.GetChild(0).gameObject);
        Assert.Equal("回复 ann:", page.commentTip.text);
        page.CommentDiary(Input("thanks"));
        Settle();
        Assert.Equal(new[] { "annhi", "demo1nice", "demo1 回复 ann:thanks" }, Rows(page));
        Assert.Equal("ann", d.CommentInfos.Last().DNickName);

        UICamera.Click(page.CommentTrans.GetChild(1).gameObject);
        UICamera.Click(Find("UI Root/ResetDialog(Clone)/Child0/1"));
        Settle();
        Assert.Equal(new[] { "annhi", "demo1 回复 ann:thanks" }, Rows(page));
        Assert.Equal(new[] { "hi", "thanks" }, d.CommentInfos.Select(c => c.Content));
        Assert.Equal("2", page.attentionNum.text);
    }

    [Fact]
    public void E4_DeleteOwnDiaryBringsTheNextOne()
    {
        foreach (string text in new[] { "one", "two", "three", "four" }) Write("demo1", text);
        SignIn();
        Diary book = OpenDiary();
        book.diaryItems[1].DeleteDiary();
        Assert.True(RunUntil(() => book.diaryInfo.Count == 3 && book.diaryInfo[0].Content == "three"));
        Settle();
        Assert.Equal(new[] { "one", "two", "three" }, State.Diaries.Select(x => x.Content));
        Assert.Equal(new[] { "three", "two", "one" }, book.diaryInfo.Select(x => x.Content));
    }

    [Fact]
    public void E5_CommentInboxOpensTheDiary()
    {
        GameServer.DiaryInfo d = Write("demo1", "mine");
        Write("demo1", "newer");
        Register("ann");
        d.CommentInfos.Add(new GameServer.CommentInfo { CommentId = State.NextId(), DiaryId = d.DiaryId, PlayerId = State.FindByCode("ann").Player.PlayerId, NickName = "ann", Content = "hi" });
        SignIn();
        Diary book = OpenDiary();
        DiaryComment inbox = book.transform.parent.Find("Comments").gameObject.AddComponent<DiaryComment>();
        inbox.diaryItem = book.diaryItems[1];
        inbox.PostComments();
        Settle();
        Transform row = inbox.grid.transform.GetChild(0).GetChild(0);
        Assert.Equal("hi", row.GetChild(2).GetComponent<UILabel>().text);

        UICamera.Click(row.gameObject);
        Settle();
        Assert.Equal("mine", inbox.diaryItem.context.text);
        Assert.Equal(new[] { "annhi" }, Rows(inbox.diaryItem));
    }

    [Fact]
    public void E6_PublishTheBoothPhotoWithText()
    {
        SignIn();
        Prefabs();
        SSI.screenShot = new Texture2D(640, 480, TextureFormat.RGB24, false);
        SSI.imageBytes = SSI.screenShot.EncodeToJPG();
        Find("UI Root/ShotDialog").AddComponent<ShotDialog>().PublishDiary();
        Settle();
        GameObject view = Find("UI Root/Diary(Clone)");
        UITexture photo = view.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UITexture>();
        view.GetComponent<DiaryManager>().DiaryPublish(Input("my room"), photo);
        Settle();
        GameServer.DiaryInfo d = State.Diaries.Single();
        Assert.Equal("my room", d.Content);
        Assert.Equal(SSI.imageBytes, State.Images[int.Parse(d.ImageUrl.Split('/').Last().Split('.')[0])]);
        Assert.False(view.transform.Find("Publish").gameObject.activeSelf);
    }

    [Fact]
    public void E6_TheRoomPhotoButtonOpensThePhotoPanelInMain()
    {
        SignIn();
        // Only Main's UI Root and its first panel matter here; the house in Main is another area's.
        Engine.AddScene("Main", () => Engine.Root("UI Root").transform.Find("main_buttons"));
        Find("UI Root/DiaryView/Publish").AddComponent<DiaryPublish>().TurnRoomScene();
        EndTransition();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(Find("PhotoShot(Clone)"));
        Assert.Null(Find("main_buttons"));
    }
}
