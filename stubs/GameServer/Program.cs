// Stand-in for the game's server: the console program. `--port N` (default 8090), optional
// `--rules <path>` for another Rule.xml, `--version <code>` and `--update` for the platform info it
// answers the version check (VersionCode, IsUpdate 1); runs until killed or Ctrl-C (not on end of
// standard input, so it can run in the background with no input).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            string rules = null, version = null;
            bool update = false;
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--port") port = int.Parse(next);
                if (args[i] == "--rules") rules = next;
                if (args[i] == "--version") version = next;
                if (args[i] == "--update") update = true;
            }
            using Server server = Server.Start(port, rules);
            if (version != null) server.State.Platform.VersionCode = version;
            if (update) server.State.Platform.IsUpdate = 1;
            Console.WriteLine("game server stand-in on " + server.BaseUrl);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.Wait();
        }
    }
}
