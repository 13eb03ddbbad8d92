// Stand-in for the game's server: payHandler (src/PayService.cs). Parameters: method, type, logId.
// m1 names the packs to hide: those with a LimitCount already bought that often (type 1
// diamond packs are bought through billing, which the server does not see: none hidden).
// m2 buys a RuleGold pack: SellPrice diamonds for GoldCount + GiveCount gold (Body = gold total,
// Code = diamond total).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class PayHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 1:
                    if (r.I(1) != 2)
                    {
                        return Request.Ok("");
                    }
                    var hidden = s.Rules.Table("RuleGold").Where(g => g.I("LimitCount") > 0 && Bought(me, g.I("LogId")) >= g.I("LimitCount")).Select(g => g.I("LogId"));
                    return Request.Ok(string.Join(",", hidden));
                case 2:
                    JToken pack = s.Rules.Row("RuleGold", "LogId", r.I(2));
                    if (pack == null)
                    {
                        return Request.Fail("商品不存在");
                    }
                    if (pack.I("LimitCount") > 0 && Bought(me, r.I(2)) >= pack.I("LimitCount"))
                    {
                        return Request.Fail("已达购买上限");
                    }
                    if (!s.Charge(me, "Money", pack.I("SellPrice")))
                    {
                        return Request.Fail("钻石不足");
                    }
                    me.GoldPacks[r.I(2)] = Bought(me, r.I(2)) + 1;
                    me.Player.PlayerGold += pack.I("GoldCount") + pack.I("GiveCount");
                    Reply reply = Request.Ok(me.Player.PlayerGold);
                    reply.Code = me.Player.PlayerMoney;
                    return reply;
            }
            return r.Unknown();
        }

        private static int Bought(PlayerData me, int logId) => me.GoldPacks.TryGetValue(logId, out int n) ? n : 0;
    }
}
