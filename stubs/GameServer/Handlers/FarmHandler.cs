// Stand-in for the game's server: farmHandler (src/FarmService.cs). Parameters: method, friendId,
// oCode, seedCode, landId, seedId, count, buildInfo.
// A seed (RuleFarmSeed, paid by NeedType/NeedCount; planted once the player reaches its PlayerLevel
// and MagicValue) grows once first watered and is ripe after NeedTime seconds; watering takes a
// tenth of NeedTime off and sets the water timer to a tenth;
// a fertilizer (RuleFarmFertilizer) takes its AddTime off; finishing now costs a diamond per
// started 10 minutes left. A ripe harvest puts OutputCount of OutputCode (RuleFarmOutput) in the
// barn, which sells for SellGold each. Obstacles (RuleFarmObstacle) are paid by their NeedType/
// NeedCount and give one row of their RuleObstacleReward group (Code = OCode) picked by RewardPro.
// Land plots go by the RuleFarmLand tier the client shows (FarmBuildGrid.LoadItems): the
// row before the first one the player's MagicValue has not reached (the last when all are) limits
// the plots, and a plot costs the NeedCount of that next row (of the last row when all are reached).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class FarmHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            Seed seed = s.Players.SelectMany(p => p.Seeds).FirstOrDefault(x => x.SId == r.I(5));
            JToken rule = seed == null ? null : s.Rules.Seed(seed.SeedCode);
            switch (r.Method)
            {
                case 1:
                {
                    PlayerData owner = r.I(1) == 0 ? me : s.Find(r.I(1));
                    return owner == null ? Request.Fail("玩家不存在") : Request.Ok(Farm(s, me, owner));
                }
                case 2:
                {
                    JToken obstacle = s.Rules.Row("RuleFarmObstacle", "OCode", r.P(2));
                    if (obstacle == null || me.ClearedObstacles.Contains(r.P(2)))
                    {
                        return Request.Fail("障碍物不存在");
                    }
                    if (s.View(me, me).MagicValue < obstacle.I("MagicValue"))
                    {
                        return Request.Fail("魅力值不足");
                    }
                    if (!s.Charge(me, obstacle.S("NeedType"), obstacle.I("NeedCount")))
                    {
                        return Request.Fail(GameState.Short(obstacle.S("NeedType")));
                    }
                    me.ClearedObstacles.Add(r.P(2));
                    JToken reward = Rules.Pick(s.Rules.Table("RuleObstacleReward").Where(o => o.S("Code") == r.P(2)).ToList(), s.Random);
                    if (reward != null) s.Give(me, new[] { Rules.Reward(reward) });
                    return Request.Ok();
                }
                case 3:
                {
                    JToken land = s.Rules.Table("RuleBuildBase").FirstOrDefault(b => b.I("BuildType") == 6001);
                    List<JToken> tiers = s.Rules.Table("RuleFarmLand").ToList();
                    Player p = s.View(me, me);
                    int next = tiers.FindIndex(l => l.I("MagicValue") > p.MagicValue && (l.I("PlayerLevel") > p.PlayerLevel || l.I("PlayerLevel") == 0));
                    JToken tier = next < 0 ? tiers.LastOrDefault() : next > 0 ? tiers[next - 1] : null;
                    if (land == null || tier == null || me.Builds.Count(b => b.BuildType == 6001) >= tier.I("LandLimit"))
                    {
                        return Request.Fail("土地已达上限");
                    }
                    JToken price = next < 0 ? tier : tiers[next];
                    if (!s.Charge(me, price.S("NeedType"), price.I("NeedCount")))
                    {
                        return Request.Fail(GameState.Short(price.S("NeedType")));
                    }
                    return Request.Ok(s.AddBuild(me, land.S("BuildCode")));
                }
                case 4:
                {
                    JToken kind = s.Rules.Seed(r.P(3));
                    if (kind == null || !me.Builds.Any(b => b.BuildId == r.I(4) && b.BuildType == 6001) || me.Seeds.Any(x => x.LandId == r.I(4)))
                    {
                        return Request.Fail("不能种植");
                    }
                    if (kind.I("PlayerLevel") > me.Player.PlayerLevel)
                    {
                        return Request.Fail("等级不足");
                    }
                    if (s.View(me, me).MagicValue < kind.I("MagicValue"))
                    {
                        return Request.Fail("魅力值不足");
                    }
                    if (!s.Charge(me, kind.S("NeedType"), kind.I("NeedCount")))
                    {
                        return Request.Fail(GameState.Short(kind.S("NeedType")));
                    }
                    var planted = new Seed { SId = s.NextId(), OwnerId = me.Player.PlayerId, SeedCode = r.P(3), LandId = r.I(4) };
                    me.Seeds.Add(planted);
                    return Request.Ok(Show(s, planted));
                }
                case 5:
                {
                    if (rule == null || Remain(s, seed, rule) <= 0 || seed.Growing && WaterLeft(s, seed, rule) > 0)
                    {
                        return Request.Fail("现在不需要浇水");
                    }
                    int taken = Math.Min(rule.I("NeedTime") / 10, Remain(s, seed, rule));
                    if (!seed.Growing)
                    {
                        seed.Growing = true;
                        seed.StartedAt = s.Now;
                    }
                    seed.LastWatered = s.Now;
                    seed.Bonus += taken;
                    PlayerData owner = s.Find(seed.OwnerId);
                    if (owner != me)
                    {
                        Log(s, owner, me, 2);
                    }
                    return Request.Ok(taken);
                }
                case 6:
                {
                    if (seed == null || seed.OwnerId != me.Player.PlayerId)
                    {
                        return Request.Fail("作物不存在");
                    }
                    if (seed.Growing && Remain(s, seed, rule) <= 0 && rule != null)
                    {
                        string output = rule.S("OutputCode");
                        me.Barn[output] = (me.Barn.TryGetValue(output, out int n) ? n : 0) + rule.I("OutputCount");
                    }
                    me.Seeds.Remove(seed);
                    return Request.Ok();
                }
                case 7:
                    return Request.Ok(me.Barn.Where(b => b.Value > 0)
                        .Select((b, i) => new PlantsOutPut { fId = i + 1, playerId = me.Player.PlayerId, oCode = b.Key, oCount = b.Value }).ToList());
                case 8:
                {
                    JToken output = s.Rules.Output(r.P(2));
                    int have = me.Barn.TryGetValue(r.P(2), out int n) ? n : 0;
                    if (output == null || r.I(6) <= 0 || r.I(6) > have)
                    {
                        return Request.Fail("数量不足");
                    }
                    me.Barn[r.P(2)] = have - r.I(6);
                    me.Player.PlayerGold += output.I("SellGold") * r.I(6);
                    return Request.Ok();
                }
                case 9:
                    return Request.Ok(me.FarmLog.AsEnumerable().Reverse().Take(50).ToList());
                case 10:
                {
                    PlayerData owner = r.I(1) == 0 ? me : s.Find(r.I(1));
                    return owner == null ? Request.Fail("玩家不存在") : Request.Ok(Builds(me, owner));
                }
                case 11:
                    List<BuildInfo> infos = r.Json<BuildInfo>(7);
                    BuildHandler.Place(me, infos, 2);
                    var stored = me.Builds.Where(b => b.BuildFlag == 0).Select(b => b.BuildId).ToList();
                    me.Seeds.RemoveAll(x => stored.Contains(x.LandId));
                    return Request.Ok();
                case 12:
                {
                    JToken manure = s.Rules.Row("RuleFarmFertilizer", "FCode", r.P(2));
                    if (rule == null || manure == null || seed.OwnerId != me.Player.PlayerId)
                    {
                        return Request.Fail("不能施肥");
                    }
                    if (!s.Charge(me, manure.S("NeedType"), manure.I("NeedCount")))
                    {
                        return Request.Fail(GameState.Short(manure.S("NeedType")));
                    }
                    int taken = Math.Min(manure.I("AddTime"), Remain(s, seed, rule));
                    seed.Bonus += taken;
                    return Request.Ok(taken);
                }
                case 13:
                {
                    if (rule == null || seed.OwnerId != me.Player.PlayerId)
                    {
                        return Request.Fail("作物不存在");
                    }
                    int left = Remain(s, seed, rule);
                    if (!s.Charge(me, "Money", (left + 599) / 600))
                    {
                        return Request.Fail("钻石不足");
                    }
                    if (!seed.Growing)
                    {
                        seed.Growing = true;
                        seed.StartedAt = seed.LastWatered = s.Now;
                    }
                    seed.Bonus += left;
                    return Request.Ok();
                }
                case 14:
                {
                    List<PlayerData> others = s.Players.Where(p => p != me).ToList();
                    return others.Count == 0 ? Request.Fail("还没有其他玩家") : Request.Ok(Farm(s, me, others[s.Random.Next(others.Count)]));
                }
            }
            return r.Unknown();
        }

        /// <summary>A farm as the viewer sees it; a visit is written in the owner's log.</summary>
        private static FarmInfo Farm(GameState s, PlayerData me, PlayerData owner)
        {
            if (owner != me)
            {
                Log(s, owner, me, 1);
            }
            return new FarmInfo
            {
                ObstacleCodes = owner.ClearedObstacles.ToList(),
                Builds = Builds(me, owner),
                SeedInfos = owner.Seeds.Select(x => Show(s, x)).ToList(),
                Player = s.View(owner, me),
            };
        }

        /// <summary>The owner's builds on the farm, and for the owner also the stored ones.</summary>
        private static List<Build> Builds(PlayerData me, PlayerData owner)
        {
            return owner.Builds.Where(b => b.BuildFlag == 2 || owner == me && b.BuildFlag == 0).ToList();
        }

        private static void Log(GameState s, PlayerData owner, PlayerData visitor, int type)
        {
            owner.FarmLog.Add(new MessageInfo { MessageType = type, CreateTime = s.Now.ToString("MM-dd HH:mm"), Name = visitor.Player.NickName });
        }

        private static SeedInfo Show(GameState s, Seed seed)
        {
            JToken rule = s.Rules.Seed(seed.SeedCode);
            return new SeedInfo
            {
                SId = seed.SId,
                SeedCode = seed.SeedCode,
                LandId = seed.LandId,
                Growing = seed.Growing ? 1 : 0,
                Remain = rule == null ? 0 : Remain(s, seed, rule),
                RemainWater = rule == null ? 0 : WaterLeft(s, seed, rule),
            };
        }

        /// <summary>Seconds until ripe: NeedTime less the time grown since the first water and the time taken off.</summary>
        private static int Remain(GameState s, Seed seed, JToken rule)
        {
            int grown = seed.Growing ? (int)(s.Now - seed.StartedAt).TotalSeconds : 0;
            return Math.Max(0, rule.I("NeedTime") - grown - seed.Bonus);
        }

        private static int WaterLeft(GameState s, Seed seed, JToken rule)
        {
            return seed.Growing ? Math.Max(0, rule.I("NeedTime") / 10 - (int)(s.Now - seed.LastWatered).TotalSeconds) : 0;
        }
    }
}
