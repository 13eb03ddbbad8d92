// Stand-in for the game's server: an HttpListener on 127.0.0.1 that answers the game's API
// (POST /api/<action>), its image uploads (POST /upload.ashx, GET /images/<n>.jpg) and the
// channel login site (login.aspx, register.aspx, version.aspx), from one in-memory GameState.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server : IDisposable
    {
        private static readonly Dictionary<string, Func<GameState, Request, Reply>> Handlers = new Dictionary<string, Func<GameState, Request, Reply>>
        {
            { "versionHandler", VersionHandler.Handle },
            { "userHandler", UserHandler.Handle },
            { "leadHandler", LeadHandler.Handle },
            { "shopHandler", ShopHandler.Handle },
            { "dressHandler", DressHandler.Handle },
            { "buildHandler", BuildHandler.Handle },
            { "roomExtendHandler", RoomExtendHandler.Handle },
            { "friendHandler", FriendHandler.Handle },
            { "diaryHandler", DiaryHandler.Handle },
            { "successHandler", SuccessHandler.Handle },
            { "taskHandler", TaskHandler.Handle },
            { "eventHandler", EventHandler.Handle },
            { "eggHandler", EggHandler.Handle },
            { "hdsdhandler", HdsdHandler.Handle },
            { "turntableHandler", TurntableHandler.Handle },
            { "farmHandler", FarmHandler.Handle },
            { "fishHandler", FishHandler.Handle },
            { "tradehandler", TradeHandler.Handle },
            { "payHandler", PayHandler.Handle },
            { "activeCodeHandler", ActiveCodeHandler.Handle },
        };

        /// <summary>A null member is left out: the client then keeps its default (a null Body for an int would not read).</summary>
        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly HttpListener listener = new HttpListener();

        public GameState State { get; }
        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";
        public string ApiUrl => BaseUrl + "api/";
        public string UploadUrl => BaseUrl + "upload.ashx";

        private Server(int port, GameState state)
        {
            Port = port;
            State = state;
        }

        /// <summary>Starts a server on the port (0 = a free one) with the rule tables from rulesPath (default: Rule.xml beside the program).</summary>
        public static Server Start(int port = 0, string rulesPath = null)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            rulesPath = rulesPath ?? Path.Combine(AppContext.BaseDirectory, "Rule.xml");
            if (!File.Exists(rulesPath))
            {
                rulesPath = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Rule.xml");
            }
            var server = new Server(port, new GameState { Rules = Rules.Load(rulesPath) });
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        public void Dispose() => Stop();

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            byte[] reply;
            string type = "text/plain; charset=utf-8";
            try
            {
                lock (State)
                {
                    if (path.StartsWith("/api/"))
                    {
                        reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Api(path.Substring(5), form), Json));
                        type = "application/json; charset=utf-8";
                    }
                    else if (path == "/upload.ashx")
                    {
                        string url = Upload(form);
                        context.Response.StatusCode = url == null ? 400 : 200;
                        reply = Encoding.UTF8.GetBytes(url ?? "no image");
                    }
                    else if (path.StartsWith("/images/") && int.TryParse(Path.GetFileNameWithoutExtension(path), out int n) && State.Images.ContainsKey(n))
                    {
                        reply = State.Images[n];
                        type = "image/jpeg";
                    }
                    else if (path.EndsWith(".aspx"))
                    {
                        string page = Path.GetFileNameWithoutExtension(path);
                        reply = Encoding.UTF8.GetBytes(LoginSite.Answer(State, page, form, Port) ?? "");
                        Console.WriteLine("login site " + page);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                        reply = Encoding.UTF8.GetBytes("not found");
                    }
                }
                context.Response.ContentType = type;
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("error " + path + ": " + e.Message);
                context.Response.Abort();
            }
        }

        /// <summary>Decodes the form HttpHelper sends, finds the caller, runs the action's handler.</summary>
        private Reply Api(string action, NameValueCollection form)
        {
            var request = new Request { Action = action };
            foreach (string p in Decode(form["parameters"]))
            {
                request.Params.Add(p);
            }
            // [0] is the action's own name.
            if (request.Params.Count > 0)
            {
                request.Params.RemoveAt(0);
            }
            List<string> header = Decode(form["header"]);
            for (int i = 0; i + 1 < header.Count; i += 2)
            {
                if (header[i] == "GameCode")
                {
                    request.GameCode = header[i + 1];
                }
            }
            if (int.TryParse(request.GameCode, out int id))
            {
                request.Caller = State.Find(id);
            }
            Console.WriteLine(action + " m" + request.P(0) + " player " + (request.Caller == null ? "-" : request.Caller.Player.PlayerId.ToString()));
            if (!Handlers.TryGetValue(action, out var handler))
            {
                return Request.Fail("unknown action " + action);
            }
            bool open = action == "versionHandler" || action == "userHandler" && (request.Method == 1 || request.Method == 2);
            if (request.Caller == null && !open)
            {
                return Request.Fail("unknown player");
            }
            if (request.Caller != null)
            {
                request.Caller.LastSeen = State.Now;
            }
            Reply reply = handler(State, request);
            if (request.Caller != null)
            {
                string key = action.ToLowerInvariant() + "_" + request.P(0);
                request.Caller.LastRequest = key;
                if (reply.Success)
                {
                    request.Caller.Counts[key] = State.Count(request.Caller, key) + 1;
                }
            }
            return reply;
        }

        /// <summary>A JSON array of Base64 UTF-8 strings, decoded; empty when missing.</summary>
        private static List<string> Decode(string json)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(json))
            {
                return list;
            }
            foreach (JToken item in JArray.Parse(json))
            {
                list.Add(Encoding.UTF8.GetString(Convert.FromBase64String((string)item ?? "")));
            }
            return list;
        }

        /// <summary>Stores an uploaded JPEG (form type, code, image as Base64) and answers its URL; null when there is no image.</summary>
        private string Upload(NameValueCollection form)
        {
            byte[] image = Convert.FromBase64String(form["image"] ?? "");
            if (image.Length == 0)
            {
                return null;
            }
            int n = State.NextId();
            State.Images[n] = image;
            Console.WriteLine("upload type " + form["type"] + " code " + form["code"] + " image " + n);
            return BaseUrl + "images/" + n + ".jpg";
        }
    }
}
