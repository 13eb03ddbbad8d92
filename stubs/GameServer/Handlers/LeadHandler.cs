// Stand-in for the game's server: leadHandler (src/LeadService.cs). m1: true the first time a
// player asks (run the tutorial), false after that.
namespace GameServer
{
    public static class LeadHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            if (r.Method != 1)
            {
                return r.Unknown();
            }
            bool first = !r.Caller.LeadDone;
            r.Caller.LeadDone = true;
            return Request.Ok(first);
        }
    }
}
