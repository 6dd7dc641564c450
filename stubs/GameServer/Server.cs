// Stand-in for the game's server (question database, statistics API, Facebook progress API) on this machine: keeps everything in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    // What the server keeps for one Facebook user; Saved is false until the user's first saveProgress.
    public sealed record UserProgress(string Name, int Level, IReadOnlyList<int> CompletedStages, int Coins, int Revision, bool Saved);

    public class Server
    {
        private static readonly byte[] s_BlankPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x02, 0x00, 0x00, 0x00, 0x90, 0x77, 0x53,
            0xDE, 0x00, 0x00, 0x00, 0x0C, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0xF8, 0xFF, 0xFF, 0x3F,
            0x00, 0x05, 0xFE, 0x02, 0xFE, 0x0D, 0xEF, 0x46, 0xB8, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E,
            0x44, 0xAE, 0x42, 0x60, 0x82
        };

        private readonly object m_Lock = new object();
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly List<string> m_StatisticPosts = new List<string>();
        private readonly Dictionary<string, UserProgress> m_Users = new Dictionary<string, UserProgress>();
        private readonly Dictionary<string, string> m_Authorizations = new Dictionary<string, string>();

        // The "params" objects of the statistics posts, as JSON text, oldest first.
        public IReadOnlyList<string> StatisticPosts { get { lock (m_Lock) return m_StatisticPosts.ToList(); } }

        // fbUserID -> what is kept for that user.
        public IReadOnlyDictionary<string, UserProgress> Users { get { lock (m_Lock) return new Dictionary<string, UserProgress>(m_Users); } }

        // The Authorization header of the last request to path (e.g. "/facebook"); null when none came.
        public string GetAuthorization(string path)
        {
            lock (m_Lock) return m_Authorizations.TryGetValue(path, out string value) ? value : null;
        }

        public static Server Start(int port = 8090)
        {
            Server server = new Server();
            server.m_Listener.Prefixes.Add("http://localhost:" + port + "/");
            server.m_Listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
            return server;
        }

        public void Stop()
        {
            try { m_Listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = m_Listener.GetContext(); }
                catch (Exception) { return; }   // stopped
                try { Handle(context); }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
                    try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string what = request.HttpMethod + " " + path;
            lock (m_Lock) m_Authorizations[path] = request.Headers["Authorization"];

            int status;
            byte[] body;
            string contentType;
            if (request.HttpMethod == "GET" && path == "/qdb")
            {
                (status, body, contentType) = (200, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "qdb.xml")), "text/xml; charset=utf-8");
            }
            else if (request.HttpMethod == "GET" && path == "/ad.png")
            {
                (status, body, contentType) = (200, s_BlankPng, "image/png");
            }
            else if (request.HttpMethod == "POST" && (path == "/statistic" || path == "/facebook"))
            {
                string text;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
                Dictionary<string, object> answer;
                try
                {
                    using JsonDocument document = JsonDocument.Parse(text);
                    JsonElement root = document.RootElement;
                    string method = root.TryGetProperty("method", out JsonElement m) ? m.GetString() : null;
                    what += " " + method;
                    if (path == "/statistic")
                    {
                        answer = Statistic(method, root);
                    }
                    else
                    {
                        string userID = root.TryGetProperty("fbUserID", out JsonElement u) ? u.ToString() : null;
                        what += " " + userID;
                        answer = Facebook(method, userID, root);
                    }
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is KeyNotFoundException)
                {
                    answer = Answer(500, "Bad request: " + e.Message, null);
                }
                status = (int)answer["returnCode"];
                body = JsonSerializer.SerializeToUtf8Bytes(answer);
                contentType = "application/json; charset=utf-8";
            }
            else
            {
                (status, body, contentType) = (404, Encoding.UTF8.GetBytes("Not found"), "text/plain; charset=utf-8");
            }

            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            Console.WriteLine("GameServer: " + what + " -> " + status);
        }

        private Dictionary<string, object> Statistic(string method, JsonElement root)
        {
            if (method != "updateStatistic") return Answer(500, "Unknown method: " + method, null);
            string parameters = root.TryGetProperty("params", out JsonElement p) ? p.GetRawText() : "{}";
            lock (m_Lock) m_StatisticPosts.Add(parameters);
            return Answer(200, "OK", null);
        }

        private Dictionary<string, object> Facebook(string method, string userID, JsonElement root)
        {
            if (string.IsNullOrEmpty(userID)) return Answer(500, "Missing fbUserID", null);
            lock (m_Lock)
            {
                if (!m_Users.TryGetValue(userID, out UserProgress user))
                {
                    user = new UserProgress("Player " + userID, 1, new int[0], 0, 1, false);
                }
                switch (method)
                {
                    case "initFBUser":
                        m_Users[userID] = user;
                        return Answer(200, "OK", user.Revision);

                    case "saveProgress":
                        JsonElement p = root.GetProperty("params");
                        int[] stages = p.GetProperty("cs").EnumerateArray().Select(ToInt).ToArray();
                        user = user with { Level = ToInt(p.GetProperty("l")), CompletedStages = stages, Coins = ToInt(p.GetProperty("c")), Revision = ToInt(p.GetProperty("r")), Saved = true };
                        m_Users[userID] = user;
                        return Answer(200, "OK", user.Revision);

                    case "loadProgress":
                        m_Users[userID] = user;
                        return Answer(200, "OK", new Dictionary<string, object>
                        {
                            { "l", user.Level }, { "cs", user.CompletedStages }, { "c", user.Coins }, { "r", user.Revision }
                        });

                    case "getFriendsProgress":
                        m_Users[userID] = user;
                        List<Dictionary<string, object>> friends = m_Users.Where(entry => entry.Key != userID)
                            .Select(entry => new Dictionary<string, object> { { "uid", entry.Key }, { "name", entry.Value.Name }, { "level", entry.Value.Level } })
                            .ToList();
                        return Answer(200, "OK", friends);

                    default:
                        return Answer(500, "Unknown method: " + method, null);
                }
            }
        }

        // A JSON number or a string holding one.
        private static int ToInt(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.String ? int.Parse(element.GetString()) : element.GetInt32();
        }

        private static Dictionary<string, object> Answer(int returnCode, string returnMessage, object returnValue)
        {
            Dictionary<string, object> answer = new Dictionary<string, object> { { "returnCode", returnCode }, { "returnMessage", returnMessage } };
            if (returnValue != null) answer["returnValue"] = returnValue;
            return answer;
        }
    }
}
