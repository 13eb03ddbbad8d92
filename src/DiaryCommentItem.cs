/*
 * Holds the CommentInfo of one comment entry and has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 每一条评论的显示
/// </summary>
public class DiaryCommentItem : MonoBehaviour {

    public CommentInfo commentInfo; 

	void Start () {
        
	}
}
