// Stand-in for the game's server: roomExtendHandler (src/RoomExtendService.cs). m1 buys a room
// area: the price is the NeedGold of the RuleRoomExtend row the client shows (AreaId = the count
// of the comma-split RoomArea); the area is appended to RoomArea.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class RoomExtendHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            if (r.Method != 1)
            {
                return r.Unknown();
            }
            Player p = r.Caller.Player;
            string area = r.I(1).ToString();
            var areas = p.RoomArea.Split(',').ToList();
            if (areas.Contains(area))
            {
                return Request.Fail("该区域已扩建");
            }
            JToken rule = s.Rules.Row("RuleRoomExtend", "AreaId", areas.Count);
            if (rule == null)
            {
                return Request.Fail("无法扩建");
            }
            if (!s.Charge(r.Caller, "Gold", rule.I("NeedGold")))
            {
                return Request.Fail("金币不足");
            }
            p.RoomArea = p.RoomArea == "" ? area : p.RoomArea + "," + area;
            return Request.Ok();
        }
    }
}
