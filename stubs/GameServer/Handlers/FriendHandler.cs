// Stand-in for the game's server: friendHandler (src/FriendService.cs). Parameters: method,
// friendid, nickname, pagesize, pageindex, type, showboth. m1 visits a house, m2 a random one,
// m3 sends help (once a day per friend), m4 searches by nickname, m5/m6 follow and unfollow,
// m7 pages a friend list (type 2 I follow, 1 both ways, 3 following me; with showboth 0 the
// first and last leave out the both-ways ones), m8 other players for the World (recent first,
// the caller excluded), m9 a player's worn clothes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class FriendHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            int id = me.Player.PlayerId;
            PlayerData friend = s.Find(r.I(1));
            switch (r.Method)
            {
                case 1:
                    return friend == null ? Request.Fail("玩家不存在") : Visit(s, me, friend);
                case 2:
                    List<PlayerData> others = s.Players.Where(p => p != me).ToList();
                    return others.Count == 0 ? Request.Fail("还没有其他玩家") : Visit(s, me, others[s.Random.Next(others.Count)]);
                case 3:
                    if (friend == null || friend == me)
                    {
                        return Request.Fail("玩家不存在");
                    }
                    if (me.HelpedOn.TryGetValue(friend.Player.PlayerId, out DateTime day) && day == s.Now.Date)
                    {
                        return Request.Fail("今天已经帮助过了");
                    }
                    me.HelpedOn[friend.Player.PlayerId] = s.Now.Date;
                    foreach (Player p in new[] { me.Player, friend.Player })
                    {
                        p.Help++;
                        p.TotalHelp++;
                    }
                    return Request.Ok();
                case 4:
                {
                    List<PlayerData> found = s.Players.Where(p => p != me && p.Player.NickName.IndexOf(r.P(2), StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                    return Request.Ok(Page(found, r).Select(p => s.View(p, me)).ToList(), new Reply { Success = true, Body = found.Count });
                }
                case 5:
                    if (friend == null || friend == me)
                    {
                        return Request.Fail("玩家不存在");
                    }
                    if (!s.IsFollowing(id, friend.Player.PlayerId))
                    {
                        s.Follows.Add(new Follow { From = id, To = friend.Player.PlayerId });
                    }
                    return Request.Ok();
                case 6:
                    s.Follows.RemoveAll(f => f.From == id && f.To == r.I(1));
                    return Request.Ok();
                case 7:
                    return Request.Ok(List(s, me, r));
                case 8:
                    return Request.Ok(s.Players.Where(p => p != me).OrderByDescending(p => p.LastSeen).Take(Math.Max(0, r.I(3)))
                        .Select(p => s.Info(p, me, new List<Build>())).ToList());
                case 9:
                    return friend == null ? Request.Fail("玩家不存在") : Request.Ok(s.Worn(friend));
            }
            return r.Unknown();
        }

        /// <summary>A house as a visitor sees it: the placed builds, the worn clothes, and whether help can be sent today.</summary>
        private static Reply Visit(GameState s, PlayerData me, PlayerData friend)
        {
            PlayerInfo info = s.Info(friend, me, friend.Builds.Where(b => b.BuildFlag == 1));
            info.SendHelp = friend != me && !(me.HelpedOn.TryGetValue(friend.Player.PlayerId, out DateTime day) && day == s.Now.Date);
            return Request.Ok(info);
        }

        private static FriendInfo List(GameState s, PlayerData me, Request r)
        {
            int id = me.Player.PlayerId;
            var following = s.Follows.Where(f => f.From == id).Select(f => f.To).ToList();
            var followers = s.Follows.Where(f => f.To == id).ToList();
            var both = following.Where(f => followers.Any(x => x.From == f)).ToList();
            var info = new FriendInfo
            {
                FriendCount = following.Count,
                AttentionCount = followers.Count,
                BothCount = both.Count,
                NewAttentionCount = followers.Count(f => !f.Seen),
                NewBothCount = followers.Count(f => !f.Seen && both.Contains(f.From)),
            };
            List<int> ids = r.I(5) == 1 ? both : r.I(5) == 3 ? followers.Select(f => f.From).ToList() : following;
            if (r.I(6) == 0 && r.I(5) != 1)
            {
                ids = ids.Except(both).ToList();
            }
            List<PlayerData> players = ids.Select(s.Find).Where(p => p != null && p.Player.NickName.Contains(r.P(2))).ToList();
            info.TotalCount = players.Count;
            info.Players = Page(players, r).Select(p => s.View(p, me)).ToList();
            // Shown now: no longer new.
            if (r.I(5) != 2)
            {
                followers.Where(f => ids.Contains(f.From)).ToList().ForEach(f => f.Seen = true);
            }
            return info;
        }

        /// <summary>Page pageindex (from 1) of pagesize rows.</summary>
        private static IEnumerable<PlayerData> Page(List<PlayerData> players, Request r)
        {
            long skip = (long)Math.Max(0, r.I(4) - 1) * Math.Max(0, r.I(3));
            return players.Skip((int)Math.Min(skip, int.MaxValue)).Take(Math.Max(0, r.I(3)));
        }
    }
}
