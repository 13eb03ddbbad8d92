/*
 * Serializable diary post: author, content, image, time, comment and zan counts, plus the
 * CommentInfo and ZanInfo lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DiaryInfo
{
	public int DiaryId;
	public int PlayerId;
	public string NickName;
	public string PlayerFace;
	public string Content;
	public string ImageUrl;
	public string CreateTime;
	public int CommentNum;
	public int ZanNum;
	public List<CommentInfo> CommentInfos;
	public List<ZanInfo> ZanInfos;
}
