// Stand-in for the game's server: diaryHandler (src/DiaryService.cs). Parameters: method, diaryid,
// content, type, pageindex, pagesize, image. Diaries page newest first, one at a time: m4 own,
// m6 of the players I follow, m10 one player's (type = that player; diaryid 0, or the last
// diaryid shown); each answers the next diary older than diaryid, Success:false at the end.
// The client preloads m10 with diaryid 0 each time (src/Diary.cs): an m10 with diaryid 0 right
// after another m10 of the caller goes on after the diary that one gave.
// m1 publishes, m2 comments (type 1) or replies to a comment (type 2), m3 one diary, m5 pages
// the comments others left on my diaries, m7 likes (type 1) or unlikes (2), m8 and m9 delete.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class DiaryHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            int id = me.Player.PlayerId;
            DiaryInfo diary = s.Diaries.FirstOrDefault(d => d.DiaryId == r.I(1));
            switch (r.Method)
            {
                case 1:
                    if (r.P(2).Trim() == "" && r.P(6) == "")
                    {
                        return Request.Fail("日记内容为空");
                    }
                    s.Diaries.Add(new DiaryInfo { DiaryId = s.NextId(), PlayerId = id, Content = r.P(2), ImageUrl = r.P(6), CreateTime = s.Time(s.Now) });
                    return Request.Ok();
                case 2:
                {
                    CommentInfo target = r.I(3) == 2 ? s.Diaries.SelectMany(d => d.CommentInfos).FirstOrDefault(c => c.CommentId == r.I(1)) : null;
                    DiaryInfo on = target == null ? diary : s.Diaries.First(d => d.DiaryId == target.DiaryId);
                    if (on == null || r.I(3) == 2 && target == null)
                    {
                        return Request.Fail("日记不存在");
                    }
                    if (r.P(2).Trim() == "")
                    {
                        return Request.Fail("评论内容为空");
                    }
                    var comment = new CommentInfo { CommentId = s.NextId(), DiaryId = on.DiaryId, PlayerId = id, NickName = me.Player.NickName, DNickName = target?.NickName ?? "", Content = r.P(2) };
                    on.CommentInfos.Add(comment);
                    return Request.Ok(comment);
                }
                case 3:
                    return diary == null ? Request.Fail("日记不存在") : Request.Ok(Show(s, diary));
                case 4:
                    return Next(s, r.I(1), d => d.PlayerId == id);
                case 5:
                {
                    int size = Math.Max(0, r.I(5));
                    List<CommentInfo> mine = s.Diaries.Where(d => d.PlayerId == id).SelectMany(d => d.CommentInfos)
                        .Where(c => c.PlayerId != id).OrderByDescending(c => c.CommentId).ToList();
                    return Request.Ok(mine.Skip(Math.Max(0, r.I(4) - 1) * size).Take(size).ToList());
                }
                case 6:
                    return Next(s, r.I(1), d => s.IsFollowing(id, d.PlayerId));
                case 7:
                    if (diary == null)
                    {
                        return Request.Fail("日记不存在");
                    }
                    diary.ZanInfos.RemoveAll(z => z.PlayerId == id);
                    if (r.I(3) == 1)
                    {
                        diary.ZanInfos.Add(new ZanInfo { PlayerId = id });
                    }
                    return Request.Ok();
                case 8:
                    if (diary == null || diary.PlayerId != id)
                    {
                        return Request.Fail("只能删除自己的日记");
                    }
                    s.Diaries.Remove(diary);
                    return Request.Ok();
                case 9:
                {
                    DiaryInfo holder = s.Diaries.FirstOrDefault(d => d.CommentInfos.Any(c => c.CommentId == r.I(1)));
                    CommentInfo comment = holder?.CommentInfos.First(c => c.CommentId == r.I(1));
                    if (comment == null || comment.PlayerId != id && holder.PlayerId != id)
                    {
                        return Request.Fail("只能删除自己的评论");
                    }
                    holder.CommentInfos.Remove(comment);
                    return Request.Ok();
                }
                case 10:
                {
                    int author = r.I(3);
                    bool goesOn = r.I(1) == 0 && me.LastRequest == "diaryhandler_10" && s.Diaries.Any(d => d.DiaryId == me.DiaryCursor && d.PlayerId == author);
                    Reply next = Next(s, goesOn ? me.DiaryCursor : r.I(1), d => d.PlayerId == author);
                    me.DiaryCursor = next.Success ? ((DiaryInfo)next.Body).DiaryId : 0;
                    return next;
                }
            }
            return r.Unknown();
        }

        /// <summary>The newest diary of the set older than the one given (0 = the newest of all).</summary>
        private static Reply Next(GameState s, int after, Func<DiaryInfo, bool> which)
        {
            DiaryInfo next = s.Diaries.Where(which).Where(d => after == 0 || d.DiaryId < after).OrderByDescending(d => d.DiaryId).FirstOrDefault();
            return next == null ? Request.Fail("没有更多日记了") : Request.Ok(Show(s, next));
        }

        /// <summary>A diary with its author's current name and face, its counts and likers.</summary>
        private static DiaryInfo Show(GameState s, DiaryInfo d)
        {
            Player author = s.Find(d.PlayerId)?.Player;
            d.NickName = author?.NickName ?? "";
            d.PlayerFace = author?.SmallFace ?? "";
            d.CommentNum = d.CommentInfos.Count;
            d.ZanNum = d.ZanInfos.Count;
            foreach (ZanInfo z in d.ZanInfos)
            {
                Player liker = s.Find(z.PlayerId)?.Player;
                z.NickName = liker?.NickName ?? "";
                z.PlayerFace = liker?.SmallFace ?? "";
            }
            return d;
        }
    }
}
