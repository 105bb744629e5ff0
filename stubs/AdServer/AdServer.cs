// Stand-in for the ad service and the cross-promotion config host: a loopback HTTP server that
// answers each path from the file of that name (or name.json) in its data folder and records requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdServer
{
    readonly HttpListener listener = new HttpListener();
    readonly List<string> requests = new List<string>();
    string dataDir;

    public string Url { get; private set; }

    /// <summary>Path and query of each request so far (a copy).</summary>
    public List<string> Requests { get { lock (requests) return new List<string>(requests); } }

    /// <summary>Starts on 127.0.0.1 at a free port, serving dataDir (default: AdServerData beside the program).</summary>
    public static AdServer Start(string dataDir = null)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new AdServer { Url = "http://127.0.0.1:" + port, dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "AdServerData") };
        server.listener.Prefixes.Add(server.Url + "/");
        server.listener.Start();
        Task.Run(server.Loop);
        return server;
    }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            lock (requests) requests.Add(ctx.Request.Url.PathAndQuery);
            string file = Path.Combine(dataDir, ctx.Request.Url.AbsolutePath.Trim('/'));
            if (!File.Exists(file)) file += ".json";
            byte[] body = !File.Exists(file) ? null : file.EndsWith(".png") ? File.ReadAllBytes(file)
                : Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{host}", Url));
            ctx.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }

    public void Stop()
    {
        listener.Close();
    }
}
