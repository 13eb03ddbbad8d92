// Stand-in for the game's server: tradehandler, travel maps (src/TravelService.cs). Parameters:
// method, mapcode, taskcode, ordered, prestigelevel, shoptype, itemcodes.
// Each RuleMap map has a mission (RuleMapTask: NeedTime seconds, then Gold), orders for farm
// produce (1-3 RuleFarmOutput rows, 1-5 each, paying their Gold and one prestige a row) and gifts
// (a RuleMapLevel row each: claimable at its Prestige, 100 gold times its level). The map's Level
// is the highest PrestigeLevel reached; it has as many orders as that level's MaxOrder (3 if none).
// A claimed order waits OrderCd seconds (900 if none), a deleted one 900; speeding up a mission
// or an order costs the client's price (minutes^0.9 / 5, at least 1, times 5 diamonds); missing
// produce costs its Money each. m11-m13 are the shop lists and buys; totals are deltas here.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class TradeHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            JToken task = s.Rules.Row("RuleMapTask", "Code", r.P(2));
            string code = task != null ? task.S("MCode") : r.P(1) != "" ? r.P(1) : me.Maps.FirstOrDefault(m => m.Value.Orders.Any(o => o.Id == r.I(3))).Key ?? "";
            MapState map = Map(me, code);
            Order order = map.Orders.FirstOrDefault(o => o.Id == r.I(3));
            switch (r.Method)
            {
                case 1:
                    return Request.Ok(s.Rules.Table("RuleMap").Select(m => new PlayerMapInfo { MapCode = m.S("MCode"), Level = Level(s, m.S("MCode"), Map(me, m.S("MCode"))) }).ToList());
                case 2:
                    return Request.Ok(Detail(s, me, code, map));
                case 3:
                    if (task == null || Statu(s, map) != 0)
                    {
                        return Request.Fail("任务不能开始");
                    }
                    map.TaskStatu = 1;
                    map.TaskEnds = s.Now.AddSeconds(task.I("NeedTime"));
                    return Request.Ok(Detail(s, me, code, map));
                case 4:
                {
                    if (task == null || Statu(s, map) != 1)
                    {
                        return Request.Fail("任务不在进行中");
                    }
                    int cost = Price((int)(map.TaskEnds - s.Now).TotalSeconds);
                    if (!s.Charge(me, "Money", cost))
                    {
                        return Request.Fail("钻石不足");
                    }
                    map.TaskEnds = s.Now;
                    return Request.Ok(-cost);
                }
                case 5:
                    if (task == null || Statu(s, map) != 2)
                    {
                        return Request.Fail("任务未完成");
                    }
                    map.TaskStatu = 0;
                    me.Player.PlayerGold += task.I("Gold");
                    return Request.Ok(task.I("Gold"));
                case 6:
                {
                    if (order == null || Show(s, me, order).Statu != 2)
                    {
                        return Request.Fail("订单未完成");
                    }
                    int gold = 0;
                    foreach (MapOrderItemInfo item in order.Items)
                    {
                        me.Barn[item.ItemCode] -= item.ItemCount;
                        gold += item.ItemCount * (s.Rules.Output(item.ItemCode)?.I("Gold") ?? 0);
                    }
                    me.Player.PlayerGold += gold;
                    map.Prestige += order.Items.Count;
                    JToken level = LevelRow(s, code, map);
                    Renew(s, order, level == null || level.I("OrderCd") == 0 ? 900 : level.I("OrderCd"));
                    var received = new MapOrderReceiveInfo { PlayerGold = gold, CurrentLevel = Level(s, code, map), Prestige = map.Prestige };
                    return Request.Ok(Detail(s, me, code, map).MapOrderInfos, new Reply { Success = true, Body = received });
                }
                case 7:
                    if (order == null)
                    {
                        return Request.Fail("订单不存在");
                    }
                    Renew(s, order, 900);
                    return Request.Ok();
                case 8:
                case 14:
                {
                    MapOrderInfo shown = order == null ? null : Show(s, me, order);
                    if (shown == null || shown.Statu != (r.Method == 8 ? 3 : 1))
                    {
                        return Request.Fail("订单状态已改变");
                    }
                    int cost = r.Method == 8 ? Price(shown.RefreshRemain)
                        : shown.MapOrderItemInfos.Sum(i => Math.Max(0, i.ItemCount - i.HaveItemCount) * (s.Rules.Output(i.ItemCode)?.I("Money") ?? 0));
                    if (!s.Charge(me, "Money", cost))
                    {
                        return Request.Fail("钻石不足");
                    }
                    if (r.Method == 8)
                    {
                        order.WaitUntil = s.Now;
                    }
                    foreach (MapOrderItemInfo i in r.Method == 14 ? shown.MapOrderItemInfos : new List<MapOrderItemInfo>())
                    {
                        me.Barn[i.ItemCode] = Math.Max(i.ItemCount, i.HaveItemCount);
                    }
                    return Request.Ok(Detail(s, me, code, map).MapOrderInfos, new Reply { Success = true, Body = -cost });
                }
                case 9:
                    return Request.Ok(Gifts(s, code, map));
                case 10:
                {
                    MapGiftInfo gift = Gifts(s, code, map).FirstOrDefault(g => g.Level == r.I(4));
                    if (gift == null || gift.Statu != 1)
                    {
                        return Request.Fail("礼包不能领取");
                    }
                    map.GiftsClaimed.Add(gift.Level);
                    var rewards = new List<RewardInfo> { gift.RewardInfo };
                    s.Give(me, rewards);
                    return Request.Ok(rewards);
                }
                case 11:
                    return Request.Ok(s.Shop(r.I(5) == 2 ? 2 : 1, me));
                case 12:
                case 13:
                {
                    List<string> codes = r.Json<string>(6);
                    string failed = s.Buy(me, codes, s.Shop(r.Method == 12 ? 1 : 2, me), out int gold, out int money);
                    if (failed != null)
                    {
                        return Request.Fail(failed);
                    }
                    var price = new Reply { Success = true, Code = -gold, InfoCode = -money };
                    return r.Method == 12 ? Request.Ok(codes.Select(c => s.AddBuild(me, c)).ToList(), price)
                        : Request.Ok(codes.Select(c => s.AddDress(me, c)).ToList(), price);
                }
            }
            return r.Unknown();
        }

        private static MapState Map(PlayerData me, string code)
        {
            if (!me.Maps.TryGetValue(code, out MapState map))
            {
                map = me.Maps[code] = new MapState();
            }
            return map;
        }

        /// <summary>The client's speed-up price for the seconds left.</summary>
        private static int Price(int seconds) => (int)Math.Ceiling(Math.Max(Math.Pow(Math.Max(0, seconds) / 60, 0.9) / 5, 1) * 5);

        /// <summary>0 idle, 1 running, 2 done.</summary>
        private static int Statu(GameState s, MapState map) => map.TaskStatu == 1 && s.Now >= map.TaskEnds ? 2 : map.TaskStatu;

        private static List<JToken> Levels(GameState s, string code) => s.Rules.Table("RuleMapLevel").Where(l => l.S("MCode") == code).OrderBy(l => l.I("PrestigeLevel")).ToList();

        private static int Level(GameState s, string code, MapState map) => Levels(s, code).Where(l => l.I("Prestige") <= map.Prestige).Select(l => l.I("PrestigeLevel")).DefaultIfEmpty(0).Max();

        private static JToken LevelRow(GameState s, string code, MapState map)
        {
            List<JToken> levels = Levels(s, code);
            return levels.FirstOrDefault(l => l.I("PrestigeLevel") == Level(s, code, map)) ?? levels.FirstOrDefault();
        }

        private static MapDetailInfo Detail(GameState s, PlayerData me, string code, MapState map)
        {
            JToken level = LevelRow(s, code, map);
            int count = level == null || level.I("MaxOrder") == 0 ? 3 : level.I("MaxOrder");
            while (map.Orders.Count < count && s.Rules.Table("RuleFarmOutput").Count > 0)
            {
                var order = new Order { Id = s.NextId() };
                Renew(s, order, 0);
                map.Orders.Add(order);
            }
            if (map.TaskStatu == 1 && Statu(s, map) == 2)
            {
                map.TaskStatu = 2;
            }
            return new MapDetailInfo
            {
                MapCode = code,
                Level = Level(s, code, map),
                TaskStatu = Statu(s, map),
                TaskRemain = map.TaskStatu == 1 ? (int)(map.TaskEnds - s.Now).TotalSeconds : 0,
                MapOrderInfos = map.Orders.Select(o => Show(s, me, o)).ToList(),
            };
        }

        /// <summary>New produce for an order, shown after it has waited the seconds given.</summary>
        private static void Renew(GameState s, Order order, int wait)
        {
            List<JToken> outputs = s.Rules.Table("RuleFarmOutput").OrderBy(_ => s.Random.Next()).Take(s.Random.Next(1, 4)).ToList();
            order.Items = outputs.Select(o => new MapOrderItemInfo { ItemCode = o.S("OCode"), ItemCount = s.Random.Next(1, 6) }).ToList();
            order.WaitUntil = s.Now.AddSeconds(wait);
        }

        /// <summary>Waiting (3) until WaitUntil, then ready (2) when the barn holds every item, else missing (1).</summary>
        private static MapOrderInfo Show(GameState s, PlayerData me, Order order)
        {
            var items = order.Items.Select(i => new MapOrderItemInfo { ItemCode = i.ItemCode, ItemCount = i.ItemCount, HaveItemCount = me.Barn.TryGetValue(i.ItemCode, out int n) ? n : 0 }).ToList();
            int wait = (int)Math.Ceiling((order.WaitUntil - s.Now).TotalSeconds);
            return new MapOrderInfo
            {
                Id = order.Id,
                Statu = wait > 0 ? 3 : items.All(i => i.HaveItemCount >= i.ItemCount) ? 2 : 1,
                RefreshRemain = Math.Max(0, wait),
                MapOrderItemInfos = items,
            };
        }

        private static List<MapGiftInfo> Gifts(GameState s, string code, MapState map)
        {
            return Levels(s, code).Select(l => new MapGiftInfo
            {
                Level = l.I("PrestigeLevel"),
                NeedPrestige = l.I("Prestige"),
                Statu = map.GiftsClaimed.Contains(l.I("PrestigeLevel")) ? 2 : map.Prestige >= l.I("Prestige") ? 1 : 0,
                RewardInfo = new RewardInfo { ItemCode = "Gold", ItemCount = 100 * l.I("PrestigeLevel") },
            }).ToList();
        }
    }
}
