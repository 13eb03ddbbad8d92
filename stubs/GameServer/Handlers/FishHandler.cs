// Stand-in for the game's server: fishHandler (src/FishingService.cs). Parameters: method,
// scenecode, sitecode, baitcode, sitenum, completetype.
// Scenes have a 4-digit code and 10 platforms. m1 joins one (named, or "" for the fullest one with
// room, else a new one) and lists everyone in it, the caller too; m2 sits down (platform free,
// site and bait known and unlocked as RuleFishSite/RuleBaitBase say); m3 casts for 1 stamina (50 a
// day); m4 reels in: the bait's RuleFishPro rows (Pro in percent) pick a fish type, the site the
// size (the n-th RuleFishSite row gives size n, a perfect (1) reel-in one size more, as far as
// RuleFishBase has sizes), adding FishExp to the fishing skill and Beike shells (a kind caught the
// first time adds them twice: AddBeiKe, the report's "new"); a roll past the fish is a chest of 50
// gold (the last 5%) or rubbish (10 gold). m7 stands up, m8 refills stamina for 100 gold (or 10
// diamonds), m9 syncs players and messages. A player idle 10 minutes leaves the platform, 20
// minutes the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class FishHandler
    {
        public const int Seats = 10;

        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            if (me.StaminaDay != s.Now.Date)
            {
                me.StaminaDay = s.Now.Date;
                me.Stamina = 50;
            }
            foreach (FishScene scene in s.FishScenes)
            {
                scene.Fishers.Where(f => s.Now - f.LastAction >= TimeSpan.FromMinutes(10)).ToList().ForEach(f => f.SiteNum = 0);
                scene.Fishers.RemoveAll(f => s.Now - f.LastAction >= TimeSpan.FromMinutes(20));
            }
            s.FishScenes.RemoveAll(f => f.Fishers.Count == 0);
            FishScene mine = s.FishScenes.FirstOrDefault(f => f.Fishers.Any(x => x.Data == me));
            Fisher fisher = mine?.Fishers.First(x => x.Data == me);
            if (r.Method != 1 && r.Method != 9)
            {
                if (fisher == null)
                {
                    return Request.Fail("您不在钓鱼场中");
                }
                fisher.LastAction = s.Now;
            }
            switch (r.Method)
            {
                case 1:
                    return Join(s, me, mine, r.P(1));
                case 2:
                {
                    int seat = r.I(4);
                    JToken site = s.Rules.Row("RuleFishSite", "SiteCode", r.P(2));
                    JToken bait = s.Rules.Row("RuleBaitBase", "BaitCode", r.P(3));
                    if (seat < 1 || seat > Seats || mine.Fishers.Any(f => f != fisher && f.SiteNum == seat))
                    {
                        return Request.Fail("已经有人在钓鱼台上了哦,换个吧");
                    }
                    if (site == null || bait == null || !Unlocked(me, site) || bait.I("FishSkillLevel") > me.FishSkill)
                    {
                        return Request.Fail("尚未解锁");
                    }
                    fisher.SiteNum = seat;
                    fisher.SiteCode = r.P(2);
                    fisher.BaitCode = r.P(3);
                    return Request.Ok();
                }
                case 3:
                    if (fisher.SiteNum == 0 || fisher.BaitCode == "")
                    {
                        return Request.Fail("请先选择钓鱼台和鱼饵");
                    }
                    if (me.Stamina <= 0)
                    {
                        return Request.Fail("体力不足");
                    }
                    me.Stamina--;
                    fisher.Casting = true;
                    return Request.Ok();
                case 4:
                    if (!fisher.Casting)
                    {
                        return Request.Fail("还没有抛竿");
                    }
                    fisher.Casting = false;
                    return Catch(s, me, mine, fisher, r.I(5));
                case 7:
                    fisher.SiteNum = 0;
                    fisher.Casting = false;
                    return Request.Ok();
                case 8:
                    if (!s.Charge(me, "Gold", 100) && !s.Charge(me, "Money", 10))
                    {
                        return Request.Fail("金币和钻石都不足");
                    }
                    me.Stamina = 50;
                    return Request.Ok(me.Stamina + "_" + me.Player.PlayerGold + "_" + me.Player.PlayerMoney);
                case 9:
                {
                    FishScene scene = s.FishScenes.FirstOrDefault(f => f.Code == r.P(1)) ?? new FishScene();
                    return Request.Ok(new FishSyncInfo
                    {
                        Players = scene.Fishers.Select(f => new FishPlayerInfo { PlayerId = f.Data.Player.PlayerId, SiteNum = f.SiteNum }).ToList(),
                        MsgInfos = scene.Messages.Where(m => m.MsgId > r.I(5)).ToList(),
                        LastMsgId = scene.Messages.Count == 0 ? r.I(5) : scene.Messages.Max(m => m.MsgId),
                    });
                }
            }
            return r.Unknown();
        }

        private static Reply Join(GameState s, PlayerData me, FishScene old, string code)
        {
            FishScene scene = code == ""
                ? s.FishScenes.Where(f => f.Fishers.Count(x => x.Data != me) < Seats).OrderByDescending(f => f.Fishers.Count).FirstOrDefault()
                : s.FishScenes.FirstOrDefault(f => f.Code == code);
            if (scene == null && code != "")
            {
                return Request.Fail("钓鱼场不存在");
            }
            if (scene != null && scene != old && scene.Fishers.Count >= Seats)
            {
                return Request.Fail("钓鱼场人数已满");
            }
            old?.Fishers.RemoveAll(f => f.Data == me);
            if (scene == null)
            {
                do
                {
                    code = s.Random.Next(1000, 10000).ToString();
                }
                while (s.FishScenes.Any(f => f.Code == code));
                scene = new FishScene { Code = code };
                s.FishScenes.Add(scene);
                // Players pass a scene's code on by word of mouth; here the operator reads it.
                Console.WriteLine("fishing scene " + code + " opened");
            }
            scene.Fishers.Add(new Fisher { Data = me, LastAction = s.Now });
            Say(s, scene, me, me.Player.NickName + "来钓鱼了");
            List<FishInfo> infos = scene.Fishers.Select(f => new FishInfo
            {
                Player = s.View(f.Data, me),
                DresseList = s.Worn(f.Data),
                BaitCode = f.BaitCode,
                SiteCode = f.SiteCode,
                SiteNum = f.SiteNum,
                PlayerAction = f.Data.Stamina,
                FishSkill = f.Data.FishSkill,
                PlayerFishs = f.Data.Fishes.Select(x => new PlayerFish { FishCode = x.Key, fishNum = x.Value }).ToList(),
                SiteCodes = f.Data.SiteCodes.ToList(),
            }).ToList();
            return Request.Ok(infos, new Reply { Success = true, Body = scene.Code });
        }

        /// <summary>ActiveType 1 needs the fishing skill, 2 an unlocked site, 3 success points (ActiveValue).</summary>
        private static bool Unlocked(PlayerData me, JToken site)
        {
            switch (site.I("ActiveType"))
            {
                case 1: return me.FishSkill >= site.I("ActiveValue");
                case 2: return me.SiteCodes.Contains(site.S("SiteCode"));
                case 3: return me.Player.SuccessPoint >= site.I("ActiveValue");
            }
            return true;
        }

        private static Reply Catch(GameState s, PlayerData me, FishScene scene, Fisher fisher, int complete)
        {
            var report = new FishReport();
            var said = new List<MsgInfo>();
            int roll = s.Random.Next(100), left = roll;
            int size = s.Rules.Table("RuleFishSite").ToList().FindIndex(x => x.S("SiteCode") == fisher.SiteCode) + (complete == 1 ? 2 : 1);
            JToken fish = null;
            foreach (JToken pro in s.Rules.Table("RuleFishPro").Where(p => p.S("BaitCode") == fisher.BaitCode))
            {
                left -= pro.I("Pro");
                if (left < 0)
                {
                    var sizes = s.Rules.Table("RuleFishBase").Where(f => f.S("FishType") == pro.S("FishType")).OrderBy(f => f.I("FishSize")).ToList();
                    fish = sizes.LastOrDefault(f => f.I("FishSize") <= size) ?? sizes.FirstOrDefault();
                    break;
                }
            }
            if (fish != null)
            {
                report.ReportType = 2;
                report.FishCode = fish.S("FishCode");
                report.AddBeiKe = me.Fishes.ContainsKey(report.FishCode) ? 0 : fish.I("Beike");
                me.FishSkill += fish.I("FishExp");
                me.Player.Beike += fish.I("Beike") + report.AddBeiKe;
                me.Fishes[report.FishCode] = (me.Fishes.TryGetValue(report.FishCode, out int n) ? n : 0) + 1;
                said.Add(Say(s, scene, me, me.Player.NickName + "钓到了" + fish.S("FishName")));
            }
            else if (roll >= 95)
            {
                report.ReportType = 3;
                report.RewardInfos.Add(new RewardInfo { ItemCode = "Gold", ItemCount = 50 });
                s.Give(me, report.RewardInfos);
                said.Add(Say(s, scene, me, me.Player.NickName + "钓到了宝箱"));
            }
            else
            {
                report.ReportType = 1;
                me.Player.PlayerGold += 10;
            }
            report.FishSkill = me.FishSkill;
            report.BeiKe = me.Player.Beike;
            return Request.Ok(report, new Reply { Success = true, Body = said });
        }

        private static MsgInfo Say(GameState s, FishScene scene, PlayerData me, string text)
        {
            var msg = new MsgInfo { PlayerId = me.Player.PlayerId, MsgId = s.NextId(), Msg = text };
            scene.Messages.Add(msg);
            return msg;
        }
    }
}
