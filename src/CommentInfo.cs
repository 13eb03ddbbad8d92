using System;

/// <summary>
/// One diary comment. DNickName is the player a reply answers; it is empty for a plain comment.
/// </summary>
[Serializable]
public class CommentInfo
{
	public int CommentId;
	public int DiaryId;
	public string NickName;
	public string DNickName;
	public string Content;
}
