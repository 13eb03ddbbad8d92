// Stand-in for the game's server: hdsdhandler, the festivals (src/DoubleEggsService.cs).
// Parameters: method, day. The festival rules are the server's own: a golden egg once (the
// festival gift: m1 Success = available, m2 claims 10 diamonds); a 7-day sign-in calendar from
// GameState.FestivalStart paying 100 gold times the day (m3 shows it, m4 signs today free or an
// earlier day for (AddCount+1)*10 diamonds, listed after the day's gold as minus that Money: the
// client adds every entry and deducts nothing itself); top-up tiers of 60, 300 and 980 diamonds
// topped up, each paying ten times its gold once (m5 shows them, m6 claims one by its Money).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class HdsdHandler
    {
        public const int Days = 7;
        public static readonly int[] Tiers = { 60, 300, 980 };

        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 1:
                    return me.GoldenEgg ? Request.Fail(null) : Request.Ok();
                case 2:
                {
                    if (me.GoldenEgg)
                    {
                        return Request.Fail("您已经领取了新春大礼包");
                    }
                    me.GoldenEgg = true;
                    var reward = new List<RewardInfo> { new RewardInfo { ItemCode = "Money", ItemCount = 10 } };
                    s.Give(me, reward);
                    return Request.Ok(reward);
                }
                case 3:
                    var info = new SdSignInfo { AddCount = me.MakeUps };
                    for (int day = 1; day <= Days; day++)
                    {
                        info.SdSignDays.Add(new SdSignDay { Day = day, Statu = Statu(s, me, day), RewardInfo = DayReward(day) });
                    }
                    return Request.Ok(info);
                case 4:
                {
                    int day = r.I(1), statu = day < 1 || day > Days ? 0 : Statu(s, me, day);
                    if (statu != 1 && statu != 3)
                    {
                        return Request.Fail("不能签到");
                    }
                    int price = (me.MakeUps + 1) * 10;
                    if (statu == 3 && !s.Charge(me, "Money", price))
                    {
                        return Request.Fail("钻石不足");
                    }
                    if (statu == 3)
                    {
                        me.MakeUps++;
                    }
                    me.SignedDays.Add(day);
                    var reward = new List<RewardInfo> { DayReward(day) };
                    s.Give(me, reward);
                    if (statu == 3) reward.Add(new RewardInfo { ItemCode = "Money", ItemCount = -price });
                    return Request.Ok(reward);
                }
                case 5:
                    return Request.Ok(new YdInfo
                    {
                        TotalMoney = me.ToppedUp,
                        YdPayInfos = Tiers.Select(t => new YdPayInfo { Money = t, Statu = Tier(me, t), RewardInfos = TierReward(t) }).ToList(),
                    });
                case 6:
                {
                    int tier = r.I(1);
                    if (!Tiers.Contains(tier) || Tier(me, tier) != 1)
                    {
                        return Request.Fail("不能领取");
                    }
                    me.TiersClaimed.Add(tier);
                    s.Give(me, TierReward(tier));
                    return Request.Ok(TierReward(tier));
                }
            }
            return r.Unknown();
        }

        /// <summary>2 signed, 1 today (free), 3 an earlier day (make-up), 0 a day to come.</summary>
        private static int Statu(GameState s, PlayerData me, int day)
        {
            var date = s.FestivalStart.Date.AddDays(day - 1);
            return me.SignedDays.Contains(day) ? 2 : date == s.Now.Date ? 1 : date < s.Now.Date ? 3 : 0;
        }

        private static RewardInfo DayReward(int day) => new RewardInfo { ItemCode = "Gold", ItemCount = 100 * day };

        private static int Tier(PlayerData me, int tier) => me.TiersClaimed.Contains(tier) ? 2 : me.ToppedUp >= tier ? 1 : 0;

        private static List<RewardInfo> TierReward(int tier) => new List<RewardInfo> { new RewardInfo { ItemCode = "Gold", ItemCount = tier * 10 } };
    }
}
