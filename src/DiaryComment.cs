/*
 * Lists diary comments in pages of seven. PostComments asks for page 1, and each full reply
 * triggers the next page until a shorter or empty one arrives. Each page becomes one commentItem
 * under grid whose entries carry their CommentInfo in a Param. Clicking an entry opens that diary
 * in the single-diary view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 日记评论的逻辑处理
/// </summary>
public class DiaryComment : MonoBehaviour {

    #region Public Variable
    public UIGrid grid;
    public GameObject commentItem;
    public Transform bottomButtons;
    public Transform singleDiary;
    public DiaryItem diaryItem;
    public int currentPage = 1;  //服务器请求的第几页
    #endregion
    void Start () {
	
	}

    public void PostComments()
    {
        DiaryService.CtosAction((int)DiaryMethodType.GetComment, 0, string.Empty, 0, 1, 7, GetCommentFirCallBack);
    }

    private void GetCommentFirCallBack(object o)
    {
        List<CommentInfo> list = o as List<CommentInfo>;
        if (list != null && list.Count != 0)
        {
            // Entry i of the prefab shows list[i], so the prefab needs at least seven children;
            // child 1 holds the nickname and child 2 the content.
            GameObject item = NGUITools.AddChild(grid.gameObject, commentItem);
            for (int i = 0; i < list.Count; i++)
            {
                item.transform.GetChild(i).GetChild(1).GetComponent<UILabel>().text = list[i].NickName;
                item.transform.GetChild(i).GetChild(2).GetComponent<UILabel>().text = list[i].Content;
                UIEventListener.Get(item.transform.GetChild(i).gameObject).onClick = CommentClick;
                Param param = item.transform.GetChild(i).gameObject.AddComponent<Param>();
                param.data = list[i];
            }

            grid.enabled = true;

            if (list.Count >= 7)
            {
                // Example: a full page 1 raises currentPage to 2; a reply of three comments ends
                // the chain.
                currentPage++;
                DiaryService.CtosAction((int)DiaryMethodType.GetComment, 0, string.Empty, 0, currentPage, 7, GetCommentFirCallBack);
            }
        }
    }

    void CommentClick(GameObject obj)
    {
        bottomButtons.gameObject.SetActive(false);
        singleDiary.gameObject.SetActive(true);
        gameObject.SetActive(false);
        CommentInfo comment = obj.GetComponent<Param>().data as CommentInfo;
        DiaryService.CtosAction((int)DiaryMethodType.GetDiaryDetial, comment.DiaryId, string.Empty, 0, 0, 0, diaryItem.CommentSigleDiaryCallBack);
    }

    #region Pulbic Logic 关闭评论界面
    public void CloseUI(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void DeleteAll()
    {
        for(int i = 0; i<grid.transform.childCount;i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        // Needed before PostComments runs again: later pages count up from currentPage, so a
        // leftover 3 would make the next request page 4.
        currentPage = 1;
    }

    #endregion
}
