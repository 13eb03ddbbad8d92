// The prefabs of the area Diary (those its jobs open).
using System.Linq;
using UnityEngine;

public static partial class PrefabList
{
    private static void DiaryPrefabs()
    {
        // The diary window. Its DiaryManager's book template (diary, DiaryManager.CreateTargetDiary) is a prefab of its own;
        // wiring the field first left a blank child 0.
        Engine.AddPrefab("Prefab/UI/Diary/Diary", window =>
        {
            window.AddComponent<DiaryManager>().diary = Book(Resources.Load<GameObject>("DiaryBook"));
            // The book it opens with (child 1; DiaryManager.CreateTargetDiary, FriendDetail.FriendButtonClick).
            Book(window.transform.Find("Book").gameObject);
            // The Publish panel at child 2 (Diary.OpenPublish, ShotDialog.PublishDiary) with its script, its photo
            // (DiaryPublish.LoadLocalImage, ShotDialog.PublishDiary) and the input its publish button passes with the photo
            // (DiaryManager.DiaryPublish).
            Transform publish = window.transform.Find("Publish");
            publish.gameObject.AddComponent<DiaryPublish>();
            publish.GetChild(0).GetChild(1).gameObject.AddComponent<UITexture>();
            publish.Find("Input").gameObject.AddComponent<UIInput>();
            // The bottom buttons at child 4 (Diary.CloseBottomButtons, ShotDialog.PublishDiary, DiaryManager.PublishSuccess).
            window.transform.GetChild(3);
            window.transform.Find("BottomButtons");
        });

        // The confirm dialog, closed by its panel (DiaryItem.DeleteCommendDialogClick): its box (child 0) holds the message
        // and the buttons "1" (yes) and "2" (no) (DiaryItem.DiaryCommentItemClick, DeleteCommendDialogClick, ShotDialog.DeleteDialog).
        Engine.AddPrefab("Prefab/UI/ResetDialog", dialog =>
        {
            dialog.AddComponent<UIPanel>();
            Transform box = dialog.transform.GetChild(0);
            box.Find("Label").gameObject.AddComponent<UILabel>();
            box.Find("1");
            box.Find("2");
        });

        // The friend window.
        Engine.AddPrefab("Prefab/UI/Friend/Friend", view =>
        {
            FriendManager m = view.AddComponent<FriendManager>();
            // The three tabs, told apart by name (FriendManager.Click): a sprite over its title (child 0) and count
            // (child 1); navagations are the counts (Start, SetFriendInfoSum).
            m.navagations = new[] { "MyAttention", "AttentionBoth", "AttentMe" }.Select(tab =>
            {
                Transform t = view.transform.Find("Tabs/" + tab);
                t.Find("Title");
                return t.Find("Count").gameObject.AddComponent<UILabel>();
            }).ToArray();
            // The new-follower badges (SetFriendInfoSum).
            m.points = new[] { "NewBoth", "NewAttention" }.Select(p => view.transform.Find(p).gameObject.AddComponent<UISprite>()).ToArray();
            // The pages centre on the grid, in the window's panel (Start, PageHelpBack).
            view.AddComponent<UIPanel>();
            m.center = m.grid.gameObject.AddComponent<UICenterOnChild>();
            // A list page of 12 cards (GetFrientItemInfo): a sprite over its follow mark (child 0, its icon), face (with its round
            // mask), new-follower badge (child 2) and name. A card is written, not blank: FriendManager binds its click
            // only when it has no listener yet, which a blank object never lacks.
            m.item = Resources.Load<GameObject>("FriendPage");
            for (int i = 0; i < 12; i++)
            {
                Transform card = m.item.transform.Find("Card" + i);
                card.gameObject.AddComponent<UISprite>();
                card.Find("Mark/Icon");
                card.Find("Face").gameObject.AddComponent<UITexture>();
                card.Find("New");
                card.Find("Name").gameObject.AddComponent<UILabel>();
                card.gameObject.blank = false;
            }
            // The player card (FriendClick).
            m.friendInfo = Resources.Load<GameObject>("Prefab/UI/Friend/Friend_Dialog");
        });

        // The player card. By index (FriendDetail.LoadInfo): the model (playerGameObject) 0, the name and
        // motto 1, the buttons 2, the follow count 3, the follower count 4 ("Attented/sum", AttentionBack).
        Engine.AddPrefab("Prefab/UI/Friend/Friend_Dialog", card =>
        {
            card.AddComponent<FriendDetail>();
            foreach (string child in new[] { "Info", "Grid", "Attention", "Attented/sum" }) card.transform.Find(child);
            // The buttons "1" visit, "2" follow (its label, LoadInfo, AttentionBack), "3" diary, "4": sprites in the grid
            // (LoadInfo, LoadPlayer).
            Transform grid = card.transform.Find("Grid");
            grid.gameObject.AddComponent<UIGrid>();
            foreach (string button in new[] { "1", "2", "3", "4" }) grid.Find(button).gameObject.AddComponent<UISprite>();
            grid.Find("2/Label").gameObject.AddComponent<UILabel>();
        });
    }

    /// <summary>A diary book (Diary): the cover page, which its page list starts with (Diary.Start, DiaryItemInit) in the middle
    /// slot, as page index 0 holds it (Diary.DiaryTypeInit), a diary page and the last page, each a holder over the page
    /// (child 0) whose DiaryItem says what it is (DiaryItem.DiaryItemInit); and the comment inbox.</summary>
    private static GameObject Book(GameObject book)
    {
        Diary diary = book.AddComponent<Diary>();
        DiaryItem cover = diary.Cover.transform.GetChild(0).GetComponent<DiaryItem>();
        cover.diary = DiaryPos.middle;
        diary.diaryItems.Add(cover);
        Page(diary.Context.transform.GetChild(0).GetComponent<DiaryItem>());
        diary.LastPage.transform.GetChild(0).GetComponent<DiaryItem>().diaryType = DiaryItem.DiaryType.LastPage;
        // The inbox hides itself and shows the commented diary on a page of its own (DiaryComment.CommentClick), the page
        // (child 0) of its single diary, which is moved out of it onto the book.
        DiaryComment inbox = book.transform.Find("Comments").gameObject.AddComponent<DiaryComment>();
        inbox.singleDiary.parent = book.transform;
        inbox.diaryItem = inbox.singleDiary.GetChild(0).GetComponent<DiaryItem>();
        Page(inbox.diaryItem);
        return book;
    }

    /// <summary>A diary page: its like count sits in its own button (DiaryItem.ZanFaceInit, ZanFace), a liker's face is
    /// a prefab of its own, not a child of the page whose face row it is copied into (ZanFaceInit, ZanSumClick), and it
    /// has the input its comment button passes (DiaryItem.CommentDiary).</summary>
    private static void Page(DiaryItem page)
    {
        page.diaryType = DiaryItem.DiaryType.Context;
        page.zanItem = Resources.Load<GameObject>("ZanFace");
        page.zanNum = page.transform.Find("ZanSum/Label").GetComponent<UILabel>();
        page.transform.Find("Input").gameObject.AddComponent<UIInput>();
    }
}
