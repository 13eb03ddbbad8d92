/*
 * Drives one page of a diary book view: a cover, a content page or an empty last page, chosen by
 * diaryType. DiaryItemInit fills the labels from the parent Diary's player or from a DiaryInfo,
 * builds the comment list under CommentTrans and builds the row of like faces. The DiaryInfo it
 * receives is kept and edited in place as likes change. PlayDiaryAnimationToLeft moves the page
 * one slot at a time with position and scale tweens and adjusts panel depths; a page pushed past
 * either end is removed from the parent Diary's list and destroyed. Likes, comments, replies and
 * deletions go through DiaryService.CtosAction, and the labels and child objects are then updated
 * here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DiaryItem : MonoBehaviour
{
    public enum DiaryType
    {
        Cover,
        Context,
        LastPage
    }
    /// <summary>
    /// Current slot of this page. It is changed by adding ±1, so the transitions below need the
    /// slots to run in the order rightDes, rightOut, right, middle, left, leftOut, leftDes.
    /// </summary>
    public DiaryPos diary;
    public DiaryType diaryType;

    public GameObject diary_Item;
    public GameObject zanItem;
    public UILabel playerName;
    public UILabel attentionNum;
    public UILabel attentedNum;
    public UILabel context;
    public UILabel Motto;
    public UILabel date;
    public UILabel zanNum;
    public UILabel commentTip;
    public UITexture image;
    public UIPanel UIMeixing;
    /// <summary>
    /// Page index. It is written into Diary.currentIndex when this page tweens into the centre
    /// slot.
    /// </summary>
    public int indexNum;

    public Transform CommentTrans;
    public UIScrollView scrollView;
    public UIScrollView inputScrollView;
    public UITexture roleImage;

    private int diartID;
    /// <summary>
    /// Panel on the wrapper parent that holds this page. Its depth orders the page against its
    /// neighbours.
    /// </summary>
    private UIPanel panel;
    /// <summary>
    /// Set only for a move past leftDes or rightDes. PosFinished then removes and destroys the
    /// page.
    /// </summary>
    private bool shouldRomove;
    /// <summary>
    /// Scale saved by PressDown for PressUp. A single slot is shared, so presses must not overlap.
    /// </summary>
    private Vector3 oriV3;
    private bool zanMyself;
    private string playerNickName;
    private string commentValue;
    /// <summary>
    /// -1 means a new comment goes on the diary itself. Any other value is the comment being
    /// replied to.
    /// </summary>
    private int commentID = -1;
    /// <summary>
    /// Comment waiting for the delete confirmation dialog.
    /// </summary>
    private DiaryCommentItem _diaryCommentItemSave;

    /// <summary>
    /// The DiaryInfo shown on this page. Its ZanInfos list is edited in place by the like toggle
    /// and read by ZanSumClick.
    /// </summary>
    private DiaryInfo diaryInfo_temp;
    /// <summary>
    /// True while the full like grid is expanded.
    /// </summary>
    private bool zanOpen;

    private bool ownDiary;
    // Use this for initialization
    private void Start()
    {
        // Each page sits under its own parent carrying a UIPanel, so ChangePanel can reorder whole
        // pages.
        panel = transform.parent.GetComponent<UIPanel>();
    }

    private void PosFinished()
    {
        // When shouldRomove is set, ChangeDiaryPos was not called, so diary still reads leftDes or
        // rightDes here. That tells which end of the list holds this page.
        if (shouldRomove)
        {
            if (diary == DiaryPos.leftDes)
            {
                // A page leaving past the left edge is the first entry of diaryItems, and one
                // leaving past the right edge is the last.
                this.GetComponentInParent<Diary>().diaryItems.RemoveAt(0);
            }
            else if (diary == DiaryPos.rightDes)
            {
                Diary diary = this.GetComponentInParent<Diary>();
                diary.diaryItems.RemoveAt(diary.diaryItems.Count - 1);
            }
            Destroy(transform.parent.gameObject);
        }
        // The tween is destroyed after it finishes so the next TweemPos adds a fresh one.
        Destroy(GetComponent<TweenPosition>());
    }

    private void ScaleFinished()
    {
        Destroy(GetComponent<TweenScale>());
    }

    public void LoadDress(List<Dress> dresses, Player player, Transform playerGameObject)
    {
        // Only dresses with DressFlag 1 are applied. The others are skipped rather than taken off.
        List<Dress> effective_Dress = dresses.Where(c => c.DressFlag == 1).ToList();

        foreach (Dress d in effective_Dress)
        {
            CharaterHelper.ChangeDress(playerGameObject.gameObject, d.DressCode, d.DressFlag == 1, true, true);
        }
        // The skin code is the last two characters of PlayerFs, for example "ab07" gives "07", so
        // PlayerFs needs at least two characters.
        CharaterHelper.ChangePlayerSkin(playerGameObject.gameObject, player.PlayerFs.Substring(player.PlayerFs.Length - 2), true, true);
    }

    public void DiaryItemInit(DiaryInfo info = null)
    {
        diaryInfo_temp = info;
        if (diaryType == DiaryType.Cover)
        {
            // The parent Diary's friend is shown when one is set, otherwise the logged-in owner.
            Player p = this.GetComponentInParent<Diary>().friendPlayer;
            if (p == null)
            {
                p = UserData.Instance().OwnerInfo.Player;
            }
            List<Dress> dresses = this.GetComponentInParent<Diary>().dressInfo;
            if (dresses != null && dresses.Count != 0)
            {
                // The dress is applied to a model at a fixed child path under UIMeiXing.
                LoadDress(dresses, p, this.transform.Find("UIMeiXing").GetChild(0).GetChild(0));
            }


            playerName.text = p.PlayerName;
            attentionNum.text = p.FriendCount.ToString();
            attentedNum.text = p.AttentionCount.ToString();
            Motto.text = p.Motto;
        }
        else if (diaryType == DiaryType.Context)
        {
            // A content page with no info keeps its prefab contents.
            if (info != null)
            {
                Player p = this.GetComponentInParent<Diary>().friendPlayer;
                if (p == null)
                {
                    p = UserData.Instance().OwnerInfo.Player;
                }
                SceneSingleInstance.GetInstance().FaceRoundedSquare(p, roleImage, true, 110, 110, true);
                diartID = info.DiaryId;
                playerName.text = info.NickName;
                playerNickName = info.NickName;
                // On content pages these two labels are reused for the comment count and the like
                // count, which later callbacks increase and decrease by parsing the label text.
                attentionNum.text = info.CommentNum.ToString();
                attentedNum.text = info.ZanNum.ToString();
                context.text = info.Content;
                date.text = info.CreateTime;
                // The delete button is shown only when the parent Diary is in the
                // GetNextDiaryDetial mode.
                if (this.GetComponentInParent<Diary>().method != (int)DiaryMethodType.GetNextDiaryDetial)
                {
                    transform.GetChild(0).Find("delete").gameObject.SetActive(false);
                }
                //获取图片
                if (!string.IsNullOrEmpty(info.ImageUrl))
                {
                    StartCoroutine(DownloadImageNoSave(info.ImageUrl, image));
                    // Clicking the photo's parent opens the enlarged PhotoView.
                    UIEventListener.Get(image.transform.parent.gameObject).onClick = PhotoClick;
                }
                else
                {
                    UISprite sprite = transform.GetChild(1).GetChild(0).GetComponent<UISprite>();
                    // With no photo, the text label moves up to y = -20.
                    context.transform.localPosition = new Vector3(context.transform.localPosition.x, -20, 0);
                }
                ZanFaceInit(info);
                //初始化评论
                Vector3 v3_pos = Vector3.zero;
                if (info.CommentInfos != null && info.CommentInfos.Count != 0)
                {
                    foreach (CommentInfo item in info.CommentInfos)
                    {
                        GameObject commentItem = NGUITools.AddChild(CommentTrans.gameObject, diary_Item);
                        commentItem.GetComponent<DiaryCommentItem>().commentInfo = item;

                        if (string.IsNullOrEmpty(item.DNickName))
                        {
                            commentItem.transform.GetChild(1).GetComponent<UILabel>().text = item.NickName;
                        }
                        else
                        {
                            commentItem.transform.GetChild(1).GetComponent<UILabel>().text = item.NickName + " 回复 " + item.DNickName+":";
                        }
                        commentItem.transform.GetChild(2).GetComponent<UILabel>().text = item.Content;
                        UIEventListener.Get(commentItem).onClick = DiaryCommentItemClick;
                        // y is 0 only before the first comment, because every placed item leaves
                        // it at -5 or lower.
                        if (v3_pos.y == 0)
                        {
                            v3_pos.y = -5;
                            commentItem.transform.localPosition = v3_pos;
                        }
                        else
                        {
                            // Each later comment goes below the previous one by its own sprite
                            // height plus a 5 unit gap. With heights 60 then 80, the first sits at
                            // -5 and the second at -5 - 80 - 5 = -90.
                            v3_pos.y = -commentItem.GetComponent<UISprite>().height + v3_pos.y - 5;
                            commentItem.transform.localPosition = v3_pos;
                        }
                    }
                }
            }
        }
        else if (diaryType == DiaryType.LastPage)
        {
        }
    }

    /// <summary>
    /// Rebuilds the collapsed like row. Old face textures are destroyed first, and up to five faces
    /// are shown, or four plus the expand toggle when there are more than five likes.
    /// </summary>
    private void ZanFaceInit(DiaryInfo info)
    { 
        //清除旧的头像
        UITexture[] uitextures = transform.GetChild(1).Find("ButtonContainer").GetComponentsInChildren<UITexture>();
        for (int i = 0; i < uitextures.Length; i++)
        {
            Destroy(uitextures[i].gameObject);
        }
        if (info.ZanInfos != null && info.ZanInfos.Count != 0)
        {
            // The total count goes on the toggle. The toggle is hidden when all likes fit in the
            // row.
            zanNum.text = info.ZanInfos.Count.ToString();
            Transform t = transform.GetChild(1).GetChild(1);
            int count = 0;
            if (info.ZanInfos.Count <= 5)
            {
                zanNum.transform.parent.gameObject.SetActive(false);
                count = 5;
            }
            else
            {
                zanNum.transform.parent.gameObject.SetActive(true);
                count = 4;
            }
            for (int i = 0; i < count; i++)
            {
                if (i + 1 > info.ZanInfos.Count)
                {
                    break;
                }
                // Marks the owner as a liker when the owner's entry is among the faces shown.
                if (info.ZanInfos[i].PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                {
                    zanMyself = true;
                }
                GameObject target = NGUITools.AddChild(t.gameObject, zanItem);
                if (!string.IsNullOrEmpty(info.ZanInfos[i].PlayerFace))
                {

                    // A face with no picture URL keeps the prefab texture, and its child stays
                    // inactive.
                    SceneSingleInstance.GetInstance().FaceRoundedSquareURL(info.ZanInfos[i].PlayerFace, target.GetComponent<UITexture>(), false, 0, 0);
                    SceneSingleInstance.GetInstance().SetPictureWh(target.GetComponent<UITexture>(), 80, 76);
                    target.transform.GetChild(0).gameObject.SetActive(true);
                }
                // Faces sit 92 units apart from x = -140, so the fifth slot is at 228. ZanSumClick
                // puts the toggle back there when it collapses the list.
                target.transform.localPosition = new Vector3(-140 + i * 92, -45, 0);
            }
        }
        else
        {
            zanNum.transform.parent.gameObject.SetActive(false);
        }
    }


    private void PhotoClick(GameObject obj)
    {

        // Opens the enlarged photo under the UI root and copies the texture from a fixed child
        // path on this page.
        GameObject target = NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "PhotoShot/PhotoView"));
        UITexture tex = target.GetComponentInChildren<UITexture>();
        tex.mainTexture = transform.GetChild(1).GetChild(0).GetChild(3).GetComponent<UITexture>().mainTexture;
        // Child 1 of the view is its close button. Its collider is enabled only when PhotoView
        // ends.
        UIEventListener.Get(target.transform.GetChild(1).gameObject).onClick = PhotoDestroyClick;
        StartCoroutine(PhotoView(tex));
      
    }

    /// <summary>
    /// Destroys the close button's parent, which removes the whole view.
    /// </summary>
    private void PhotoDestroyClick(GameObject obj)
    {
        Destroy(obj.transform.parent.gameObject);
    }

    /// <summary>
    /// Grows the photo from 600 along its longer side by 50 per frame, then clamps it: a wide image
    /// reaches 1930 wide after 27 frames, a tall one 1100 high. A square image skips the growth and
    /// only enables the close collider.
    /// </summary>
    IEnumerator PhotoView(UITexture texture)
    {
        texture.MakePixelPerfect();
        if (texture.width > texture.height)
        {
            texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            texture.width = 600;
            while (texture.width < 1930)
            {
                texture.width += 50;
                yield return 0;
            }
            texture.width = 1930;
        }
        else if (texture.width < texture.height)
        {
            texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            texture.height = 600;
            while (texture.height < 1100)
            {
                texture.height += 50;
                yield return 0;
            }
            texture.height = 1100;
        }
        texture.transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Loads a picture with WWW without caching it. On error the existing texture is kept, but it
    /// is still resized to 234 high with its aspect ratio kept.
    /// </summary>
    IEnumerator DownloadImageNoSave(string url, UITexture texture)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            texture.mainTexture = www.texture;
        }
        texture.MakePixelPerfect();
        texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        texture.height = 234;
       
    }
    //评论点击回调
    private void DiaryCommentItemClick(GameObject obj)
    {
        DiaryCommentItem ditem = obj.GetComponent<DiaryCommentItem>();
        // Authorship is decided by nickname. The owner's own comment opens a delete confirmation,
        // and anyone else's comment becomes the reply target.
        if (ditem.commentInfo.NickName == UserData.Instance().OwnerInfo.Player.NickName)
        {
            _diaryCommentItemSave = ditem;
            GameObject dialog = NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>("Prefab/UI/ResetDialog"));
            dialog.GetComponentInChildren<UILabel>().text ="确定删除这条评论吗？";
            // Both dialog buttons share one handler, which tells them apart by the object name
            // "1".
            UIEventListener.Get(dialog.transform.GetChild(0).GetChild(1).gameObject).onClick = DeleteCommendDialogClick;
            UIEventListener.Get(dialog.transform.GetChild(0).GetChild(2).gameObject).onClick = DeleteCommendDialogClick;
        }
        else
        {
            commentTip.text = "回复 " + ditem.commentInfo.NickName + ":";
            // The next CommentDiary call sends a reply to this comment instead of a top-level
            // comment.
            commentID = ditem.commentInfo.CommentId;
        }
    }

    private void DeleteCommendDialogClick(GameObject obj)
    {
        if (obj.name == "1")
        {
            // The delete is sent with no callback, and the item is removed locally at once.
            DiaryService.CtosAction((int)DiaryMethodType.DeleteComment, _diaryCommentItemSave.commentInfo.CommentId, string.Empty, 0, 0, 0, null, string.Empty);
            Vector3 pos = Vector3.zero;
            // Undoes the layout step: every later comment moves up by the deleted item's height
            // plus the 5 unit gap. This relies on GetComponentsInChildren returning items in
            // creation order.
            pos.y = _diaryCommentItemSave.GetComponent<UISprite>().height + 5;
            List<DiaryCommentItem> tempItems = GetComponentsInChildren<DiaryCommentItem>().ToList();
            for (int i = tempItems.IndexOf(_diaryCommentItemSave) + 1; i < tempItems.Count; i++)
            {
                tempItems[i].transform.localPosition = tempItems[i].transform.localPosition + pos;
            }
            Destroy(_diaryCommentItemSave.gameObject);
            // The comment count is shown in attentionNum on content pages.
            attentionNum.text = (int.Parse(attentionNum.text) - 1).ToString();
        }
        // Cleared on both buttons, so a later dialog starts without a stale target.
        _diaryCommentItemSave = null;
        Destroy(obj.GetComponentInParent<UIPanel>().gameObject);
    }

    /// <summary>
    /// One-second ease-out scale tween. ScaleFinished removes it when it finishes.
    /// </summary>
    private void TweenScale(float scale)
    {
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = new Vector3(scale, scale, 0);
        ts.duration = 1;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseOut;
        ts.AddOnFinished(new EventDelegate(new EventDelegate.Callback(ScaleFinished)));
    }

    /// <summary>
    /// One-second ease-out move to x = posX with y reset to 0. PosFinished removes the tween and
    /// finishes any removal.
    /// </summary>
    private void TweemPos(float posX)
    {
        TweenPosition tp = gameObject.AddComponent<TweenPosition>();
        tp.from = transform.localPosition;
        tp.to = new Vector3(posX, 0, 0);
        tp.duration = 1;
        tp.style = UITweener.Style.Once;
        tp.method = UITweener.Method.EaseOut;
        tp.AddOnFinished(new EventDelegate(new EventDelegate.Callback(PosFinished)));
    }

    //index=1表示前翻  index=2表示后翻
    public void PlayDiaryAnimationToLeft(int index)
    {
        switch (diary)
        {
            case DiaryPos.rightDes:
                if (index == 1)
                {
                    TweemPos(1220);
                    ChangeDiaryPos(+1);
                }
                else if (index == 2)
                {
                    // A page already at the right end leaves the screen. shouldRomove makes
                    // PosFinished delete it.
                    shouldRomove = true;
                    TweemPos(2580);
                }
                break;
            case DiaryPos.rightOut:
                if (index == 1)
                {
                    TweemPos(540);
                    ChangeDiaryPos(+1);
                }
                else if (index == 2)
                {
                    TweemPos(1900);
                    ChangeDiaryPos(-1);
                }
                break;
            case DiaryPos.right:
                if (index == 1)
                {
                    // Entering the centre slot restores full scale and the top depth of 38, and
                    // makes this page current.
                    TweemPos(0);
                    TweenScale(1f);
                    ChangeDiaryPos(+1);
                    ChangePanel(38);
                    this.GetComponentInParent<Diary>().currentIndex = indexNum;
                }
                else if (index == 2)
                {
                    TweemPos(1220);
                    ChangeDiaryPos(-1);
                    ChangePanel(31);
                }
                break;
            case DiaryPos.middle:
                if (index == 1)
                {
                    TweemPos(-450);
                    // Side pages sit at 0.85 scale.
                    TweenScale(0.85f);
                    ChangeDiaryPos(+1);
                    ChangePanel(35);
                }
                else if (index == 2)
                {
                    TweemPos(540);
                    TweenScale(0.85f);
                    ChangeDiaryPos(-1);
                    ChangePanel(33);
                }
                break;
            case DiaryPos.left:
                if (index == 1)
                {
                    TweemPos(-1140);
                    ChangeDiaryPos(+1);
                    ChangePanel(33);
                }
                else if (index == 2)
                {
                    TweemPos(0);
                    TweenScale(1f);
                    ChangeDiaryPos(-1);
                    ChangePanel(38);
                    this.GetComponentInParent<Diary>().currentIndex = indexNum;
                }
                break;
            case DiaryPos.leftOut:
                if (index == 1)
                {
                    TweemPos(-1850);
                    ChangeDiaryPos(+1);
                    ChangePanel(31);
                }
                else if (index == 2)
                {
                    TweemPos(-450);
                    ChangeDiaryPos(-1);
                    ChangePanel(33);
                }
                break;
            case DiaryPos.leftDes:
                if (index == 1)
                {
                    // A page already at the left end leaves the screen and is deleted in
                    // PosFinished.
                    shouldRomove = true;
                    TweemPos(-2560);
                }
                else if (index == 2)
                {
                    TweemPos(-1140);
                    ChangeDiaryPos(-1);
                }
                break;
        }
    }

    /// <summary>
    /// The scroll views and the model panel are set one above the page panel so they draw over its
    /// background.
    /// </summary>
    private void ChangePanel(int depth)
    {
        panel.depth = depth;
        if (scrollView != null)
        {
            scrollView.panel.depth = depth + 1;
        }
        if (inputScrollView != null)
        {
            inputScrollView.panel.depth = depth + 1;
        }
        if (UIMeixing != null)
        {
            UIMeixing.depth = depth + 1;
        }
    }

    /// <summary>
    /// The server reply is ignored, and the local copy is updated instead.
    /// </summary>
    private void ZanDiaryCallBack(object obj)
    {
        Player p = UserData.Instance().OwnerInfo.Player;
        if (p == null)
        {
            p = UserData.Instance().OwnerInfo.Player;
        }
            // Toggle: if the owner isn't in the list a like is added, otherwise it is
            // removed. The count label and the face row are then rebuilt from the updated list.
            ZanInfo info = diaryInfo_temp.ZanInfos.Where(c => c.PlayerId == p.PlayerId).FirstOrDefault();
            if (info == null)
            {
                attentedNum.text = (int.Parse(attentedNum.text) + 1).ToString();
                
                AddZanDiary(info);
            }
            else
            {
                attentedNum.text = (int.Parse(attentedNum.text) - 1).ToString();
                AddZanDiary(info);
            }
            ZanFaceInit(diaryInfo_temp);
    }

    /// <summary>
    /// A null zanInfo adds an entry for the owner, and a non-null one is removed from the list.
    /// </summary>
    private void AddZanDiary(ZanInfo zanInfo)
    {
        if (zanInfo != null)
        {
            diaryInfo_temp.ZanInfos.Remove(zanInfo);
        }
        else
        {
            ZanInfo temp = new ZanInfo();
            temp.NickName = UserData.Instance().OwnerInfo.Player.NickName;
            temp.PlayerFace = UserData.Instance().OwnerInfo.Player.SmallFace;
            temp.PlayerId = UserData.Instance().OwnerInfo.Player.PlayerId;
            diaryInfo_temp.ZanInfos.Add(temp);
        }
    }

    /// <summary>
    /// Appends the posted comment or reply below the last child using the same spacing as
    /// DiaryItemInit, or at y = -5 when the list is empty. It then clears the reply target.
    /// </summary>
    private void CommentDiaryCallBack(object obj)
    {
        CommentInfo comment = obj as CommentInfo;
        Vector3 pos = Vector3.zero;
        if (CommentTrans.childCount > 0)
        {
            pos = CommentTrans.GetChild(CommentTrans.childCount - 1).localPosition;
            attentionNum.text = (int.Parse(attentionNum.text) + 1).ToString();
            GameObject commentItem = NGUITools.AddChild(CommentTrans.gameObject, diary_Item);
            if (string.IsNullOrEmpty(comment.DNickName))
            {
                commentItem.transform.GetChild(1).GetComponent<UILabel>().text = comment.NickName;
            }
            else
            {
                commentItem.transform.GetChild(1).GetComponent<UILabel>().text = comment.NickName + " 回复 " + comment.DNickName + ":";
            }
            commentItem.transform.GetChild(2).GetComponent<UILabel>().text = comment.Content;
            commentItem.GetComponent<DiaryCommentItem>().commentInfo = comment;
            UIEventListener.Get(commentItem).onClick = DiaryCommentItemClick;
            commentValue = string.Empty;
            // For example, with the last item at -90 and a new item 60 high, the new one goes to
            // -90 - 5 - 60 = -155.
            pos.y = pos.y - 5 - commentItem.GetComponent<UISprite>().height;
            commentItem.transform.localPosition = pos;
        }
        else
        {
            attentionNum.text = (int.Parse(attentionNum.text) + 1).ToString();
            GameObject commentItem = NGUITools.AddChild(CommentTrans.gameObject, diary_Item);
            if (string.IsNullOrEmpty(comment.DNickName))
            {
                commentItem.transform.GetChild(1).GetComponent<UILabel>().text = comment.NickName;
            }
            else
            {
                commentItem.transform.GetChild(1).GetComponent<UILabel>().text = comment.NickName + " 回复 " + comment.DNickName+":";
            }
            commentItem.transform.GetChild(2).GetComponent<UILabel>().text = comment.Content;
            commentItem.GetComponent<DiaryCommentItem>().commentInfo = comment;
            UIEventListener.Get(commentItem).onClick = DiaryCommentItemClick;
            commentValue = string.Empty;
            pos.y = -5;
            commentItem.transform.localPosition = pos;
        }
        commentID = -1;
        // Scrolls the list by -13 after adding the comment.
        scrollView.Scroll(-13);
    }
    /// <summary>
    /// A face of the rebuilt like list gets its player's picture, as ZanFaceInit gives it.
    /// </summary>
    private void ZanFace(GameObject target, ZanInfo zan)
    {
        if (!string.IsNullOrEmpty(zan.PlayerFace))
        {
            SceneSingleInstance.GetInstance().FaceRoundedSquareURL(zan.PlayerFace, target.GetComponent<UITexture>(), false, 0, 0);
            SceneSingleInstance.GetInstance().SetPictureWh(target.GetComponent<UITexture>(), 80, 76);
            target.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    //赞总数的点击
    public void ZanSumClick()
    {
        if (zanOpen)
        {
            Transform t = transform.GetChild(1).GetChild(1);
            t.GetChild(1).localPosition = new Vector3(228, -45, 0);
            zanNum.transform.GetChild(0).GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
            UIWidget temp = t.GetComponent<UIWidget>();
            // Collapsing restores a 100 high container, which the expand branch below grows from.
            temp.height = 100;
            temp.topAnchor.absolute = -5;
            temp.bottomAnchor.absolute = -105;
            UITexture[] uitextures = t.GetComponentsInChildren<UITexture>();
            for (int i = 0; i < uitextures.Length; i++)
            {
                Destroy(uitextures[i].gameObject);
            }
            for (int i = 0; i < 4; i++)
            {
                if (i + 1 > diaryInfo_temp.ZanInfos.Count)
                {
                    break;
                }
                if (diaryInfo_temp.ZanInfos[i].PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                {
                    zanMyself = true;
                }
                GameObject target = NGUITools.AddChild(t.gameObject, zanItem);
                target.transform.localPosition = new Vector3(-140 + i * 92, -45, 0);
                ZanFace(target, diaryInfo_temp.ZanInfos[i]);
            }
            zanOpen = false;
        }
        else
        {
            Transform t = transform.GetChild(1).GetChild(1);
            UITexture[] uitextures = t.GetComponentsInChildren<UITexture>();
            for (int i = 0; i < uitextures.Length; i++)
            {
                Destroy(uitextures[i].gameObject);
            }
            int count = 0;
            // count + 1 is the number of extra rows. The grid uses slots 1 to Count + 1, the last
            // one being the toggle. Count 11 gives 11 % 6 = 5, so count = 1 and the container
            // grows by 200 to fit three rows. Count 7 gives 7 / 6 - 1 = 0, so it grows by 100 for
            // two rows.
            if (diaryInfo_temp.ZanInfos.Count % 6 == 5)
            {
                count = diaryInfo_temp.ZanInfos.Count / 6;
            }
            else
            {
                count = diaryInfo_temp.ZanInfos.Count / 6 - 1;
            }
            // The toggle takes slot Count + 1. With 7 likes that is slot 8: column 2, row 1, at
            // (-48, -145).
            t.GetChild(1).localPosition = new Vector3(-232 + (diaryInfo_temp.ZanInfos.Count + 1) % 6 * 92, -45 + (diaryInfo_temp.ZanInfos.Count + 1) / 6 * -100, 0);
            zanNum.transform.GetChild(0).GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
            UIWidget temp = t.GetComponent<UIWidget>();
            temp.height = temp.height + (count + 1) * 100;
            temp.topAnchor.absolute = -5;
            // Keeps the bottom anchor 5 below the new height, so the container stretches downward.
            temp.bottomAnchor.absolute = -temp.height - 5;
            for (int i = 0; i < 5; i++)
            {
                if (diaryInfo_temp.ZanInfos[i].PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                {
                    zanMyself = true;
                }
                GameObject target = NGUITools.AddChild(t.gameObject, zanItem);
                target.transform.localPosition = new Vector3(-140 + i * 92, -45, 0);
                ZanFace(target, diaryInfo_temp.ZanInfos[i]);
            }
            for (int i = 5; i < diaryInfo_temp.ZanInfos.Count; i++)
            {
                if (diaryInfo_temp.ZanInfos[i].PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                {
                    zanMyself = true;
                }
                GameObject target = NGUITools.AddChild(t.gameObject, zanItem);
                // Slot i + 1 gives the position. i = 5 falls in column 0 of row 1 at (-232, -145).
                target.transform.localPosition = new Vector3(-232 + (i + 1) % 6 * 92, -45 + (i + 1) / 6 * -100, 0);
                ZanFace(target, diaryInfo_temp.ZanInfos[i]);
            }
            zanOpen = true;
        }
    }
    //赞
    public void ZanDiary()
    {
        Player p = UserData.Instance().OwnerInfo.Player;
        if (p == null)
        {
            p = UserData.Instance().OwnerInfo.Player;
        }
        // Finds the owner's entry in the local like list. Its presence decides the mode sent.
        ZanInfo info = diaryInfo_temp.ZanInfos.Where(c => c.PlayerId == p.PlayerId).FirstOrDefault();
        if (info == null)
        {
            // Action 7 with mode 1 adds a like and mode 2 removes it. The choice comes from
            // whether the owner is already in the list.
            DiaryService.CtosAction((int)DiaryMethodType.Zab, diartID, string.Empty, 1, 0, 0, ZanDiaryCallBack, string.Empty);
        }
        else
        {
            DiaryService.CtosAction((int)DiaryMethodType.Zab, diartID, string.Empty, 2, 0, 0, ZanDiaryCallBack, string.Empty);
        }
    }
    //评论
    public void CommentDiary(UIInput input)
    {
        // The comment is sent with diartID when no reply target is set, or as a mode 2 reply to
        // commentID when one is.
        commentValue = input.value;
        if (commentID == -1)
        {
            DiaryService.CtosAction((int)DiaryMethodType.CommentPublish, diartID, input.value, 1, 0, 0, CommentDiaryCallBack, string.Empty);
        }
        else
        {
            DiaryService.CtosAction((int)DiaryMethodType.CommentPublish, commentID, input.value, 2, 0, 0, CommentDiaryCallBack, string.Empty);
        }
        // The input is cleared right after sending. commentID is reset only in the reply callback.
        input.value = string.Empty;
    }
    //改变日记状态
    public void ChangeDiaryPos(int index)
    {
        // Moves the page one step through the slot order; see PlayDiaryAnimationToLeft.
        diary += index;
    }

    public void DeleteDiary()
    {
        // Only the owner's own diary can be deleted. The request is also skipped when the parent
        // Diary has canDelete false and canCreate true.
        if (diaryInfo_temp.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
        {
            if (this.GetComponentInParent<Diary>().canDelete == false && this.GetComponentInParent<Diary>().canCreate == true)
            {
                return;
            }
            else
            {
                DiaryService.CtosAction((int)DiaryMethodType.DeleteDiary, diartID, string.Empty, 0, 0, 0, DiaryDeleteResponse, string.Empty); 
            }
        } 
    }

    /// <summary>
    /// Shrinks the page to 0.01 over 0.3 seconds before it is removed.
    /// </summary>
    private void  DiaryDeleteResponse(object data)
    {
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = new Vector3(0.01f, 0.01f, 0);
        ts.duration = 0.3f;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseOut;
        ts.AddOnFinished(new EventDelegate(DeleteScaleCallBack));
    }

    private void DeleteScaleCallBack()
    {
        // The parent Diary drops the page from its list first, and then its wrapper is destroyed.
        GetComponentInParent<Diary>().DeleteDiaryItem(this);
        Destroy(this.transform.parent.gameObject);
    }

    /// <summary>
    /// Cancels the reply target so the next comment goes on the diary itself.
    /// </summary>
    public void SetCommentIDNull()
    {
        commentID = -1;
    }

    public void CloseComment()
    {
        commentTip.text = string.Empty;
    }
    public void OpenComment()
    {
        commentTip.text = "评论";
    }

    public void PressDown(UIWidget widget)
    {
        oriV3 = widget.transform.localScale;
        widget.transform.localScale = Vector3.one*0.9f;
    }
    public void PressUp(UIWidget widget)
    {
        widget.transform.localScale = oriV3;
    }

    /// <summary>
    /// 获取日记信息信回包
    /// </summary>
    /// <param name="obj"></param>
    public void CommentSigleDiaryCallBack(object obj)
    {
        // Old comments are cleared before the page is refilled so the new list is not added on top
        // of them.
        DeleteCommentTrans();
        //填充日记信息
        DiaryItemInit(obj as DiaryInfo);
    }



    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and the indices stay stable
    /// during this loop.
    /// </summary>
    private void DeleteCommentTrans()
    {
        for (int i = 0; i < CommentTrans.childCount; i++)
        {
            Destroy(CommentTrans.GetChild(i).gameObject);
        }
    }
}
