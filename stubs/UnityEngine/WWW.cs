// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP GET on a background task. The host part of
// the address goes through WWW.HostMap (host -> "127.0.0.1:port"), which the host sets so that no request
// reaches a real ad host; an unmapped host is asked as it is.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task task;
        byte[] data = new byte[0];

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(Map(url)));
        }

        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !task.IsCompleted; } }
        public byte[] bytes { get { return isDone ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

        static string Map(string url)
        {
            Uri uri;
            string to;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !HostMap.TryGetValue(uri.Host, out to)) return url;
            return uri.Scheme + "://" + to + uri.PathAndQuery;
        }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(address))
                    data = await r.Content.ReadAsByteArrayAsync();
            }
            catch (Exception) { }
        }
    }
}
