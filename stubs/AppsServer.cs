// Stand-in for the studio's apps server that JSONDemo reads: a small HTTP server on 127.0.0.1 that
// answers getCategory/?id=N with the compact JSON array of category N in apps/apps.json, and any
// .png path with that file from apps/icons (404 when it is missing). Hosts reach it as their HTTP
// proxy (HttpClient.DefaultProxy), so the game's URL stays as it is.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public static class AppsServer
{
    static readonly string folder = Path.Combine(AppContext.BaseDirectory, "apps");

    /// <summary>Starts the server on a free loopback port and returns its address.</summary>
    public static Uri Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() => { while (true) Serve(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
        return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var url = new Uri(new Uri("http://apps.example"), reader.ReadLine().Split(' ')[1]);
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string status = "200 OK", type = "application/json";
            byte[] body;
            if (url.AbsolutePath.EndsWith("/getCategory/"))
            {
                var apps = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "apps.json")));
                body = Encoding.UTF8.GetBytes(apps[HttpUtility.ParseQueryString(url.Query)["id"] ?? ""]?.ToJsonString() ?? "[]");
            }
            else
            {
                var icon = Path.Combine(folder, "icons", Path.GetFileName(url.AbsolutePath));
                bool found = icon.EndsWith(".png") && File.Exists(icon);
                (status, type, body) = found ? ("200 OK", "image/png", File.ReadAllBytes(icon)) : ("404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
            }
            var head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }
}
