// Stand-in for the house-ad server that houseadnew asks through WWW: a tiny HTTP server on 127.0.0.1 with a
// free port. The ad request is answered in the form houseadnew parses ("ad-vg-<click url>-vg-<banner url>"),
// the banner is a blank 300x250 PNG, and the click url with "&givelink=1" answers the link to open. Every link
// points back at this server. Point the ad host at it with WWW.HostMap[host] = AdServer.Start().
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public static class AdServer
{
    static HttpListener listener;
    static string root;
    static byte[] banner;

    // Starts the server (once) and returns its "127.0.0.1:port".
    public static string Start()
    {
        if (listener != null) return root;
        if (banner == null) banner = new Texture2D(300, 250, TextureFormat.RGB24, false).EncodeToPNG();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        root = "127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add("http://" + root + "/");
        listener.Start();
        HttpListener l = listener;
        string r = root;
        Task.Run(() => Serve(l, r));
        return root;
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    static async Task Serve(HttpListener l, string root)
    {
        while (l.IsListening)
        {
            HttpListenerContext c;
            try { c = await l.GetContextAsync(); }
            catch { return; }
            string path = c.Request.Url.AbsolutePath, query = c.Request.Url.Query;
            byte[] body;
            if (path == "/banner.png") { body = banner; c.Response.ContentType = "image/png"; }
            else if (path == "/click") body = Encoding.UTF8.GetBytes(query.Contains("givelink=1") ? "http://" + root + "/app?ad=1" : "ok");
            else body = Encoding.UTF8.GetBytes("ad-vg-http://" + root + "/click?ad=1-vg-http://" + root + "/banner.png");
            c.Response.ContentLength64 = body.Length;
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }
}
