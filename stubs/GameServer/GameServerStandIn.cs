// Game server stand-in: the game's progress server is a game server and is not rebuilt. This is a
// plain HTTP server on 127.0.0.1 answering the requests ServerInterface makes, from what it was
// sent: progress/connect (a Facebook token gets a player guid; the same Facebook user connecting
// again gets UserAlreadyExists with the guid it already has), progress/save/{key} and
// progress/load/{key} (saves kept per guid and key, with their timestamp) and tools/date (today's
// date in UTC). The game reaches it through the DEADLYRUN_HOST_MAP setting (see README.md).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public sealed class GameServerStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> guidsByUser = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<(string guid, string key), (string data, string timestamp)> saves =
            new ConcurrentDictionary<(string, string), (string, string)>();

        public int Port { get; }

        /// <summary>The server's "today"; a test may move it to another day.</summary>
        public DateTime? Today { get; set; }

        private GameServerStandIn(int port)
        {
            Port = port;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>Starts a server on a free port of 127.0.0.1.</summary>
        public static GameServerStandIn Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new GameServerStandIn(port);
        }

        /// <summary>The DEADLYRUN_HOST_MAP entry that sends the game's server address here.</summary>
        public string HostMapFor(string gameServerAuthority) => $"{gameServerAuthority}=127.0.0.1:{Port}";

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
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
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, new { Status = "ERROR", Message = e.Message });
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = Regex.Replace(context.Request.Url.AbsolutePath, "/+", "/");
            var form = context.Request.HasEntityBody
                ? HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd())
                : HttpUtility.ParseQueryString("");
            var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            Match match;

            if (path.EndsWith("/tools/date"))
            {
                Reply(context, 200, new { Status = "OK", Date = (Today ?? DateTime.UtcNow).ToString("yyyy-MM-dd") });
            }
            else if (path.EndsWith("/progress/connect"))
            {
                var user = UserOf(form["token"]);
                if (user == null)
                {
                    Reply(context, 200, new { Status = "ERROR", Code = "InternalError" });
                    return;
                }
                bool known = guidsByUser.TryGetValue(user, out var guid);
                if (!known)
                {
                    guid = guidsByUser.GetOrAdd(user, Guid.NewGuid().ToString("N"));
                }
                Reply(context, 200, new { Status = "OK", Code = known ? "UserAlreadyExists" : "Ok", Guid = guid, Name = user });
            }
            else if ((match = Regex.Match(path, "/progress/save/([^/]+)$")).Success)
            {
                saves[(form["guid"], match.Groups[1].Value)] = (form["data"], form["timestamp"]);
                Reply(context, 200, new { Status = "OK" });
            }
            else if ((match = Regex.Match(path, "/progress/load/([^/]+)$")).Success)
            {
                if (saves.TryGetValue((query["guid"], match.Groups[1].Value), out var save))
                {
                    Reply(context, 200, new { Status = "OK", Data = save.data, Timestamp = save.timestamp });
                }
                else
                {
                    Reply(context, 200, new { Status = "ERROR" });
                }
            }
            else
            {
                Reply(context, 404, new { Status = "ERROR" });
            }
        }

        /// <summary>
        /// The Facebook user a token belongs to: the Facebook stand-in's tokens name their user as
        /// "standin-{userId}-...".
        /// </summary>
        private static string UserOf(string token)
        {
            var match = token == null ? null : Regex.Match(token, "^standin-([^-]+)-");
            return match != null && match.Success ? match.Groups[1].Value : null;
        }

        private static void Reply(HttpListenerContext context, int status, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
