// Stand-in for the game's server: turntableHandler (src/TurntableService.cs). Five spins a day:
// the first is free, each other costs 10 diamonds. m1 answers "spinsLeft_price"; m2 spins and pays
// one RuleTurntableChest row picked by RewardPro (every row is a slot of the wheel, src/RotaryManager.cs);
// LinkBody.Body is its Code. After the free spin the reply's list also holds the spend, -10 Money (the client
// adds every entry and deducts nothing itself).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class TurntableHandler
    {
        public const int Spins = 5;
        public const int Price = 10;

        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            if (me.SpinDay != s.Now.Date)
            {
                me.SpinDay = s.Now.Date;
                me.Spins = 0;
            }
            switch (r.Method)
            {
                case 1:
                    return Request.Ok((Spins - me.Spins) + "_" + Price);
                case 2:
                    JToken prize = Rules.Pick(s.Rules.Table("RuleTurntableChest"), s.Random);
                    if (prize == null)
                    {
                        return Request.Fail("转盘暂未开放");
                    }
                    if (me.Spins >= Spins)
                    {
                        return Request.Fail("今日次数已用完");
                    }
                    if (me.Spins > 0 && !s.Charge(me, "Money", Price))
                    {
                        return Request.Fail("钻石不足");
                    }
                    me.Spins++;
                    var reward = new List<RewardInfo> { Rules.Reward(prize) };
                    s.Give(me, reward);
                    if (me.Spins > 1) reward.Add(new RewardInfo { ItemCode = "Money", ItemCount = -Price });
                    return Request.Ok(reward, new Reply { Success = true, Body = prize.S("Code") });
            }
            return r.Unknown();
        }
    }
}
