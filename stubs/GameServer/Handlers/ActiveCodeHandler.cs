// Stand-in for the game's server: activeCodeHandler (src/ActiveCodeService.cs). m1 redeems an
// activation code (as typed, trimmed, any case): it pays its rewards once, then refuses.
using System.Collections.Generic;

namespace GameServer
{
    public static class ActiveCodeHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            if (r.Method != 1)
            {
                return r.Unknown();
            }
            string code = r.P(1).Trim();
            if (s.UsedCodes.Contains(code))
            {
                return Request.Fail("激活码已被使用");
            }
            if (!s.ActivationCodes.TryGetValue(code, out List<RewardInfo> rewards))
            {
                return Request.Fail("激活码无效");
            }
            s.UsedCodes.Add(code);
            s.Give(r.Caller, rewards);
            return Request.Ok(rewards);
        }
    }
}
