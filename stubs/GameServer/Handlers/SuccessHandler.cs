// Stand-in for the game's server: successHandler (src/SuccessService.cs). Parameters: method,
// successcode, level. An achievement's progress is the number of its RuleSuccessItem items the
// player has (a build, dress or caught fish of that code) when it lists items, else how often the
// player did what RuleSuccess.Con names (TaskHandler.Progress). Level n (RuleSuccessLevel) is
// reached at ComplateNum and pays its Point as SuccessPoint and its RuleTaskReward rows.
// m1 lists, m2 shows one achievement's levels, m3 claims the next level (Code = SuccessPoint
// total), m4 answers 1 when something can be claimed.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class SuccessHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            List<Success> all = s.Rules.Table("RuleSuccess").Select(row => Achievement(s, me, row)).ToList();
            Success one = all.FirstOrDefault(a => a.SCode == r.P(1));
            switch (r.Method)
            {
                case 1:
                    return Request.Ok(all);
                case 2:
                    if (one == null)
                    {
                        return Request.Fail("成就不存在");
                    }
                    return Request.Ok(Levels(s, one.SCode).Select(l => new SuccessReward
                    {
                        SLevel = l.I("Level"),
                        SuccessPoint = l.I("Point"),
                        RewardInfos = TaskHandler.Rewards(s, one.SCode, l.I("Level")),
                        Flag = l.I("Level") <= one.SLevel ? 1 : l.I("Level") == one.SLevel + 1 && one.EnableReward == 1 ? 2 : 0,
                    }).ToList());
                case 3:
                {
                    JToken level = one == null ? null : Levels(s, one.SCode).FirstOrDefault(l => l.I("Level") == r.I(2));
                    if (level == null || r.I(2) != one.SLevel + 1 || one.CompleteNum < level.I("ComplateNum"))
                    {
                        return Request.Fail("成就未达成");
                    }
                    List<RewardInfo> rewards = TaskHandler.Rewards(s, one.SCode, r.I(2));
                    s.Give(me, rewards);
                    me.SuccessLevels[one.SCode] = r.I(2);
                    me.Player.SuccessPoint += level.I("Point");
                    Reply reply = Request.Ok(rewards);
                    reply.Code = me.Player.SuccessPoint;
                    return reply;
                }
                case 4:
                    return Request.Ok(all.Any(a => a.EnableReward == 1) ? 1 : 0);
            }
            return r.Unknown();
        }

        private static List<JToken> Levels(GameState s, string code)
        {
            return s.Rules.Table("RuleSuccessLevel").Where(l => l.S("Code") == code).OrderBy(l => l.I("Level")).ToList();
        }

        private static Success Achievement(GameState s, PlayerData me, JToken row)
        {
            string code = row.S("Code");
            var items = s.Rules.Table("RuleSuccessItem").Where(i => i.S("Code") == code).Select(i => i.S("ItemCode"))
                .Select(item => new SuccessItem { ItemCode = item, IsGet = Has(me, item) ? 1 : 0 }).ToList();
            int level = me.SuccessLevels.TryGetValue(code, out int l) ? l : 0;
            int done = items.Count > 0 ? items.Count(i => i.IsGet == 1) : TaskHandler.Progress(s, me, row.S("Con"));
            JToken next = Levels(s, code).FirstOrDefault(x => x.I("Level") == level + 1);
            bool reached = next != null && done >= next.I("ComplateNum");
            return new Success { SId = row.I("SuccessId"), SCode = code, SLevel = level, CompleteNum = done, Items = items, EnableReward = reached ? 1 : 0, IsComplate = reached || level == 3 ? 1 : 0 };
        }

        private static bool Has(PlayerData me, string code)
        {
            return me.Builds.Any(b => b.BuildCode == code) || me.Dresses.Any(d => d.DressCode == code) || me.Fishes.ContainsKey(code);
        }
    }
}
