// Stand-in for the game's server: one decoded API request (the form HttpHelper sends). Parameters are read by
// position: P(0) is the method, P(1) the first parameter after it, as the service added them.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
    public class Request
    {
        public string Action;
        public List<string> Params = new List<string>();
        public string GameCode = "";
        /// <summary>The player whose PlayerId is the GameCode header, or null.</summary>
        public PlayerData Caller;

        public int Method => I(0);

        public string P(int index) => index < Params.Count ? Params[index] : "";

        public int I(int index) => int.TryParse(P(index), out int value) ? value : 0;

        /// <summary>A JSON list sent inside a parameter; empty when blank or unreadable.</summary>
        public List<T> Json<T>(int index)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<T>>(P(index)) ?? new List<T>();
            }
            catch (JsonException)
            {
                return new List<T>();
            }
        }

        public static Reply Ok(object body = null, object link = null)
        {
            return new Reply { Success = true, Body = body, LinkBody = link };
        }

        public static Reply Fail(string message)
        {
            return new Reply { Success = false, Message = message };
        }

        public Reply Unknown()
        {
            return Fail("unknown method " + Action + " " + P(0));
        }
    }
}
