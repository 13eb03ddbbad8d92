// Stand-in for the game's server: versionHandler (src/VersionService.cs). m1 answers the
// platform's version as the state holds it (VersionCode "1.0", IsUpdate 0 unless a test changes it).
namespace GameServer
{
    public static class VersionHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            if (r.Method != 1)
            {
                return r.Unknown();
            }
            PlatformInfo p = s.Platform;
            return Request.Ok(new PlatformInfo { PCode = r.P(1), IsUpdate = p.IsUpdate, VersionNum = p.VersionNum, VersionCode = p.VersionCode, ActivitySite = p.ActivitySite });
        }
    }
}
