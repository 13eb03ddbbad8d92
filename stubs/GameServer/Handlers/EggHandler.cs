// Stand-in for the game's server: eggHandler (src/EggService.cs). Parameters: method, eggCode.
// m1 draws: charges the RuleEgg price (NeedType, NeedCount; SpecialCount while IsSpecial is 1 and
// now lies between SpecialStart and SpecialEnd) and pays one RuleEggReward row of that
// egg (Sex 0 or the player's, RewardFlag 1) picked by RewardPro; after 9 draws without a Good 2
// prize the 10th gives one. m2 answers those draws since the last Good 2 prize.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class EggHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            string code = r.P(1);
            int draws = me.EggDraws.TryGetValue(code, out int n) ? n : 0;
            switch (r.Method)
            {
                case 1:
                {
                    JToken egg = s.Rules.Row("RuleEgg", "ECode", code);
                    List<JToken> prizes = s.Rules.Table("RuleEggReward").Where(w => w.S("Code") == code && w.I("RewardFlag") == 1
                        && (w.I("Sex") == 0 || w.I("Sex") == me.Player.PlayerSex)).ToList();
                    if (egg == null || prizes.Count == 0)
                    {
                        return Request.Fail("扭蛋机不存在");
                    }
                    bool special = egg.I("IsSpecial") == 1 && System.DateTime.Parse(egg.S("SpecialStart")) < s.Now && System.DateTime.Parse(egg.S("SpecialEnd")) > s.Now;
                    if (!s.Charge(me, egg.S("NeedType"), egg.I(special ? "SpecialCount" : "NeedCount")))
                    {
                        return Request.Fail(GameState.Short(egg.S("NeedType")));
                    }
                    List<JToken> best = prizes.Where(w => w.I("Good") == 2).ToList();
                    JToken prize = Rules.Pick(draws >= 9 && best.Count > 0 ? best : prizes, s.Random);
                    me.EggDraws[code] = prize.I("Good") == 2 ? 0 : draws + 1;
                    var reward = new List<RewardInfo> { Rules.Reward(prize) };
                    s.Give(me, reward);
                    return Request.Ok(reward);
                }
                case 2:
                    return Request.Ok(draws);
            }
            return r.Unknown();
        }
    }
}
