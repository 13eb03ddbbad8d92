// Stand-in for the game's server: buildHandler (src/BuildService.cs). Parameters: method,
// buildInfo. m1 the owner's builds for the house (stored and placed), m2 saves the house layout
// ([BuildInfo]: Type 1 and 2 place a build in the house, 3 stores it), m3 sells builds (JSON int
// array of BuildIds) for their SellPrice (Body = gold total).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class BuildHandler
    {
        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 1:
                    return Request.Ok(s.HouseBuilds(me));
                case 2:
                    Place(me, r.Json<BuildInfo>(1), 1);
                    return Request.Ok();
                case 3:
                    foreach (int id in r.Json<int>(1))
                    {
                        Build build = me.Builds.FirstOrDefault(b => b.BuildId == id);
                        if (build != null)
                        {
                            me.Player.PlayerGold += s.Rules.Build(build.BuildCode)?.I("SellPrice") ?? 0;
                            me.Builds.Remove(build);
                        }
                    }
                    return Request.Ok(me.Player.PlayerGold);
            }
            return r.Unknown();
        }

        /// <summary>Applies a saved layout: Type 1 or 2 puts the build at its place with this flag (1 house, 2 farm), 3 stores it.</summary>
        public static void Place(PlayerData me, List<BuildInfo> infos, int flag)
        {
            foreach (BuildInfo info in infos)
            {
                Build build = me.Builds.FirstOrDefault(b => b.BuildId == info.BuildId);
                if (build == null)
                {
                    continue;
                }
                if (info.Type == 3)
                {
                    build.BuildFlag = 0;
                    build.AttachmentBuildId = 0;
                    continue;
                }
                build.BuildFlag = flag;
                build.StartX = info.X;
                build.StartY = info.Y;
                build.RotationType = info.RotationType;
                build.Wall = info.Wall;
                build.AttachmentBuildId = info.AttachmentBuildId;
            }
        }
    }
}
