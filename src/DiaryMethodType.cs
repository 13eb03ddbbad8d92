/// <summary>
/// diaryHandler methods, 1 to 10.
/// </summary>
public enum DiaryMethodType
{
    /// <summary>
    /// 发布日记
    /// </summary>
    DiaryPublish = 1,
    /// <summary>
    /// 发布评论
    /// </summary>
    CommentPublish,
    /// <summary>
    /// 日记详情
    /// </summary>
    GetDiaryDetial,
    /// <summary>
    /// 自己的日记翻页
    /// </summary>
    GetNextDiaryDetial,
    /// <summary>
    /// 评论列表
    /// </summary>
    GetComment,
    /// <summary>
    /// 关注的人的日记
    /// </summary>
    GetFriendDiary,
    /// <summary>
    /// 点赞
    /// </summary>
    Zab,
    /// <summary>
    /// 删除日记
    /// </summary>
    DeleteDiary,
    /// <summary>
    /// 删除评论
    /// </summary>
    DeleteComment,
    /// <summary>
    /// 某个玩家的日记翻页
    /// </summary>
    GetNextFriendDiaryDetial
}
