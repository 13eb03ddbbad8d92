// Stand-in for the game's server: the channel login site the client calls on login.example
// (src/Login.cs), reading the posted form: login.aspx answers "0" or "1,<channel>,<account code>",
// register.aspx "1" or "-1" (exists), version.aspx names this server as the one to use (ServerModel JSON).
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace GameServer
{
    public static class LoginSite
    {
        public static string Answer(GameState state, string page, NameValueCollection form, int port)
        {
            string user = form["username"] ?? "";
            string pwd = (form["pwd"] ?? "").ToLowerInvariant();
            switch (page)
            {
                case "login":
                    // A 360 sign-in carries only the channel's sign: it names the account.
                    if (form["opendev"] == "qihoo")
                    {
                        string sign = form["sign"] ?? "";
                        return sign == "" ? "0" : "1,qihoo,qihoo_" + sign;
                    }
                    return user != "" && state.Accounts.TryGetValue(user, out string stored) && stored == pwd ? "1,mitemex," + user : "0";
                case "register":
                    if (user == "" || pwd == "")
                    {
                        return "0";
                    }
                    if (state.Accounts.ContainsKey(user))
                    {
                        return "-1";
                    }
                    state.Accounts[user] = pwd;
                    return "1";
                case "version":
                    var self = new ServerInfo { ServerName = "local", ServerAddr = "127.0.0.1", ServerPort = port.ToString() };
                    return JsonConvert.SerializeObject(new ServerModel { Version = state.Platform.VersionCode, Servers = { self }, BanshuServer = self });
            }
            return null;
        }
    }
}
