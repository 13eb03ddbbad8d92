// Stand-in for the game's server: the console program. `--port N` (default 8090), optional
// `--rules <path>` for another Rule.xml; runs until killed or Ctrl-C (not on end of standard input,
// so it can run in the background with no input).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            string rules = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--rules") rules = args[i + 1];
            }
            using Server server = Server.Start(port, rules);
            Console.WriteLine("game server stand-in on " + server.BaseUrl);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.Wait();
        }
    }
}
