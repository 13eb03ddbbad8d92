// Stand-in for the game's server: dressHandler (src/DressService.cs). Parameters: method,
// recoverinfo ([DressRecoverInfo]), wearinfo ([DressWearInfo]). m2 the wardrobe, m3 sells
// clothes for their DressSellPrice (Body = gold total), m4 puts on (Type 1) and takes off (0).
using System.Linq;

namespace GameServer
{
    public static class DressHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 2:
                    return Request.Ok(me.Dresses.ToList());
                case 3:
                    foreach (DressRecoverInfo sold in r.Json<DressRecoverInfo>(1))
                    {
                        Dress dress = me.Dresses.FirstOrDefault(d => d.EquipId == sold.EquipId);
                        if (dress == null)
                        {
                            continue;
                        }
                        me.Player.PlayerGold += s.Rules.DressBase(dress.DressCode)?.I("DressSellPrice") ?? 0;
                        me.Dresses.Remove(dress);
                    }
                    return Request.Ok(me.Player.PlayerGold);
                case 4:
                    foreach (DressWearInfo wear in r.Json<DressWearInfo>(2))
                    {
                        Dress dress = me.Dresses.FirstOrDefault(d => d.EquipId == wear.EquipId);
                        if (dress != null)
                        {
                            dress.DressFlag = wear.Type == 1 ? 1 : 0;
                        }
                    }
                    return Request.Ok();
            }
            return r.Unknown();
        }
    }
}
