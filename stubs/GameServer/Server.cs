// Stand-in for the crash game's server, which can't be had here: the users API, the crash API and
// the round socket on one local port, on .NET's HttpListener. One round loop drives every connected
// client; bets and the crash history are kept in memory, the users in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly CancellationTokenSource stop = new CancellationTokenSource();
        readonly JsonArray users;
        readonly Action<string> received;
        readonly double betting, minFlight, maxFlight, rest;
        readonly List<WebSocket> sockets = new List<WebSocket>();
        readonly List<JsonObject> bets = new List<JsonObject>();
        readonly List<double> history = Enumerable.Repeat(0.0, 10).ToList();
        string phase = "betting_phase";
        long phaseStart;

        /// <param name="received">Gets each text that a client sends on the socket.</param>
        public Server(int port, string usersFile, Action<string> received, double bettingSeconds = 5,
            double minFlightSeconds = 2, double maxFlightSeconds = 12, double restSeconds = 3)
        {
            users = JsonNode.Parse(File.ReadAllText(usersFile)).AsArray();
            this.received = received;
            (betting, minFlight, maxFlight, rest) = (bettingSeconds, minFlightSeconds, maxFlightSeconds, restSeconds);
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            Task.Run(Listen);
            Task.Run(Rounds);
        }

        async Task Rounds()
        {
            try
            {
                while (true)
                {
                    lock (bets) bets.Clear();
                    await Phase("betting_phase", "start_betting_phase", betting);
                    double flight = minFlight + Random.Shared.NextDouble() * (maxFlight - minFlight);
                    await Phase("game_phase", "start_multiplier_count", flight);
                    lock (history)
                    {
                        history.Insert(0, Math.Round(flight * 0.2, 2));
                        history.RemoveAt(10);
                    }
                    Broadcast("stop_multiplier_count", "");
                    await Phase("betting_phase", "crash_history", rest, History());
                }
            }
            catch (OperationCanceledException) { }
        }

        Task Phase(string name, string message, double seconds, string data = "")
        {
            phase = name;
            phaseStart = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Broadcast(message, data);
            return Task.Delay(TimeSpan.FromSeconds(seconds), stop.Token);
        }

        string History()
        {
            lock (history) return JsonSerializer.Serialize(history);
        }

        void Broadcast(string type, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { type, data }));
            lock (sockets)
            {
                foreach (WebSocket socket in sockets)
                {
                    try { socket.SendAsync(bytes, WebSocketMessageType.Text, true, stop.Token).Wait(); }
                    catch (Exception) { }
                }
            }
        }

        async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        async Task Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.Url.AbsolutePath == "/socket.io/" && request.IsWebSocketRequest)
            {
                await Socket((await context.AcceptWebSocketAsync(null)).WebSocket);
                return;
            }
            (int status, string json) answer;
            try
            {
                string body = new StreamReader(request.InputStream).ReadToEnd();
                answer = Answer(request.HttpMethod, request.Url.AbsolutePath, request.Headers["Authorization"], body);
            }
            catch (Exception)
            {
                answer = (400, "{\"error\":\"bad request\"}");
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.json);
            context.Response.StatusCode = answer.status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }

        (int, string) Answer(string method, string path, string token, string body)
        {
            if (method == "GET" && path.StartsWith("/v1/users/"))
            {
                JsonNode user = users.FirstOrDefault(u => (string)u["id"] == path.Substring("/v1/users/".Length));
                if (user == null) return (404, "{\"error\":\"unknown user\"}");
                if ((string)user["token"] != token) return (401, "{\"error\":\"wrong token\"}");
                return (200, new JsonObject { ["status"] = user["status"].DeepClone(), ["email"] = user["email"].DeepClone() }.ToJsonString());
            }
            if (method == "POST" && path == "/send_bet")
            {
                JsonNode bet = JsonNode.Parse(body);
                var record = new JsonObject
                {
                    ["id"] = (string)bet["userId"], ["betAmount"] = (int)bet["amount"],
                    ["cashout_multiplier"] = null, ["profit"] = null, ["bet_live"] = true,
                };
                lock (bets)
                {
                    bets.RemoveAll(b => (string)b["id"] == (string)record["id"]);
                    bets.Add(record);
                    return (200, record.ToJsonString());
                }
            }
            if (method != "GET") return (404, "{\"error\":\"not found\"}");
            switch (path)
            {
                case "/retrieve_active_bettors_list":
                    lock (bets) return (200, new JsonArray(bets.Select(b => b.DeepClone()).ToArray()).ToJsonString());
                case "/get_game_status":
                    return (200, JsonSerializer.Serialize(new { phase, info = phaseStart }));
                case "/retrieve":
                    return (200, JsonSerializer.Serialize(new { type = "crash_history", data = History() }));
                default:
                    return (404, "{\"error\":\"not found\"}");
            }
        }

        async Task Socket(WebSocket socket)
        {
            lock (sockets) sockets.Add(socket);
            var buffer = new byte[4096];
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, stop.Token);
                    if (result.MessageType == WebSocketMessageType.Close) break;
                    received(Encoding.UTF8.GetString(buffer, 0, result.Count));
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException) { }
            lock (sockets) sockets.Remove(socket);
            socket.Abort();
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Close();
            lock (sockets) sockets.ForEach(s => s.Abort());
        }

        /// <summary>Arguments: [port] [users file] [betting s] [shortest flight s] [longest flight s] [rest s].</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 4000;
            string usersFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "users.json");
            double[] times = { 5, 2, 12, 3 };
            for (int i = 2; i < Math.Min(args.Length, 6); i++) times[i - 2] = double.Parse(args[i], CultureInfo.InvariantCulture);
            using var server = new Server(port, usersFile, text => Console.WriteLine("client sent: " + text), times[0], times[1], times[2], times[3]);
            Console.WriteLine($"Game server stand-in on http://localhost:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
