// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (HttpClient). The hosts the game names (login.example,
// static.example), by http or https, go to Engine.ServerAddress (plain http); a request completes on a frame, so isDone
// is false when the game first looks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));

        /// <summary>The body of an application/x-www-form-urlencoded POST.</summary>
        internal string Encode() => string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
    }

    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private static readonly string[] mappedHosts = { "login.example", "static.example" };

        private readonly Task<(byte[] body, string error)> request;
        private byte[] body = Array.Empty<byte>();
        private Texture2D image;

        public WWW(string url) : this(url, null) { }

        /// <summary>A GET, or with a form a url-encoded POST.</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Send(url, form);
            Engine.AddRequest(this);
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes => body;
        public string text => Encoding.UTF8.GetString(body);
        public Texture2D texture => image ??= Texture2D.FromImage(body);

        /// <summary>Called by the frame driver: takes the reply once it has come. Returns true when done.</summary>
        internal bool Poll()
        {
            if (!request.IsCompleted) return false;
            (body, error) = request.Result;
            isDone = true;
            return true;
        }

        private static HttpContent FormContent(WWWForm form)
        {
            var content = new ByteArrayContent(Encoding.UTF8.GetBytes(form.Encode()));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            return content;
        }

        private static async Task<(byte[], string)> Send(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    return (await File.ReadAllBytesAsync(Path.DirectorySeparatorChar + Uri.UnescapeDataString(url.Substring(5)).TrimStart('/')), null);
                var uri = new Uri(url);
                if (mappedHosts.Contains(uri.Host)) uri = new Uri(new Uri(Engine.ServerAddress), uri.PathAndQuery);
                HttpResponseMessage reply = form == null
                    ? await client.GetAsync(uri)
                    : await client.PostAsync(uri, FormContent(form));
                byte[] data = await reply.Content.ReadAsByteArrayAsync();
                return (data, reply.IsSuccessStatusCode ? null : $"{(int)reply.StatusCode} {reply.ReasonPhrase}");
            }
            catch (Exception e)
            {
                return (Array.Empty<byte>(), e.Message);
            }
        }
    }
}
