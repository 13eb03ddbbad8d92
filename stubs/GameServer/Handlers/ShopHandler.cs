// Stand-in for the game's server: shopHandler (src/ShopService.cs). Parameters: method,
// itemCodes (JSON string array), fs. m1 lists the furniture shop; m2 and m5 both list the one dress
// shop, clothes and face parts (the client keeps one list for the clothes and face shops); InfoCode =
// method: the client files the list by it. m3 buys furniture, m4 clothes, m6 face items and/or a new
// skin (fs, when set); LinkBody carries the gold (Code) and diamond (InfoCode) totals.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class ShopHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 1:
                case 2:
                case 5:
                    Reply list = Request.Ok(r.Method == 1 ? s.Shop(1, me) : DressShop(s, me));
                    list.InfoCode = r.Method;
                    return list;
                case 3:
                {
                    string failed = s.Buy(me, r.Json<string>(1), s.Shop(1, me), out _, out _);
                    if (failed != null)
                    {
                        return Request.Fail(failed);
                    }
                    List<Build> builds = r.Json<string>(1).Select(code => s.AddBuild(me, code)).ToList();
                    return Request.Ok(builds, Totals(me));
                }
                case 4:
                case 6:
                {
                    List<string> codes = r.Json<string>(1);
                    // The face shop may change the skin alone (no codes, fs set).
                    bool skinOnly = r.Method == 6 && codes.Count == 0 && r.P(2) != "";
                    string failed = skinOnly ? null : s.Buy(me, codes, DressShop(s, me), out _, out _);
                    if (failed != null)
                    {
                        return Request.Fail(failed);
                    }
                    List<Dress> dresses = codes.Select(code => s.Wear(me, s.AddDress(me, code))).ToList();
                    if (r.Method == 6 && r.P(2) != "")
                    {
                        me.Player.PlayerFs = r.P(2);
                    }
                    return Request.Ok(dresses, Totals(me));
                }
            }
            return r.Unknown();
        }

        /// <summary>The dress shop: the clothes and the face parts.</summary>
        public static List<ShopInfo> DressShop(GameState s, PlayerData me) => s.Shop(2, me).Concat(s.Shop(5, me)).ToList();

        private static Reply Totals(PlayerData me)
        {
            return new Reply { Success = true, Code = me.Player.PlayerGold, InfoCode = me.Player.PlayerMoney };
        }
    }
}
