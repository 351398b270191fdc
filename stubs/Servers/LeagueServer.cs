// Stand-in for the league server: answers the game's commands over HTTP on 127.0.0.1, computing each
// reply from the request, with its players kept in memory. One room holds every player it knows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SignInServices;

public class LeagueServer
{
    private const int Version = 10;
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    private readonly Dictionary<string, string> passes = new Dictionary<string, string>();

    public LeagueServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            try
            {
                int status = 200;
                JObject reply = Answer(JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()), ref status);
                byte[] body = Encoding.UTF8.GetBytes(reply == null ? "" : reply.ToString());
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }
    }

    /// <summary>
    /// 400 for another version or an unknown command, 403 for an Auth that names no player.
    /// </summary>
    private JObject Answer(JObject request, ref int status)
    {
        JObject auth = request["Auth"] as JObject ?? new JObject();
        JObject data = request["Data"] as JObject ?? new JObject();
        JObject reply = new JObject();
        if ((int?)request["Ver"] != Version)
        {
            status = 400;
            return null;
        }
        string id = null;
        if (auth["Pass"] != null)
        {
            passes.TryGetValue((string)auth["Pass"], out id);
        }
        else if (auth["GoogleToken"] != null)
        {
            id = PlayGamesSignIn.ReadIdToken((string)auth["GoogleToken"]);
        }
        else if (auth["Sig"] != null && GameCenterSignIn.Verify((string)auth["Id"], (string)auth["Sig"], (string)auth["Slt"], (ulong)auth["Ts"]))
        {
            id = (string)auth["Id"];
        }
        if (id == null)
        {
            status = 403;
            return null;
        }
        // A player signed in by proof gets a new pass; earlier passes stay valid.
        if (auth["Pass"] == null)
        {
            string pass = Guid.NewGuid().ToString("N");
            passes[pass] = id;
            reply["Pass"] = pass;
            if (!players.ContainsKey(id))
            {
                players[id] = new Player { Id = id };
            }
            players[id].Nick = (string)auth["Nick"];
        }
        Player player = players[id];
        List<Player> others = players.Values.Where(p => p != player).ToList();
        switch ((string)request["Cmd"])
        {
            case "GetStatus":
                player.Status = data;
                player.Deck = (byte[])data["Deck"] ?? player.Deck;
                player.Bus = (byte[])data["Bus"] ?? player.Bus;
                reply["Status"] = 0;
                reply["StatusData"] = new JObject(new JProperty("Place", 1 + players.Values.Count(p => p.Wins > player.Wins)), new JProperty("Score", player.Wins));
                reply["Deck"] = new JValue(player.Deck);
                break;
            case "BeginFightUser":
                Player rival = null;
                if (players.TryGetValue((string)data["UserId"], out rival))
                {
                    reply["Deck"] = new JValue(rival.Deck);
                    reply["Bus"] = new JValue(rival.Bus);
                }
                break;
            case "EndFightUser":
                player.Wins++;
                break;
            case "BeginFightRoom":
                reply["UserIds"] = new JArray(others.Select(p => p.Id));
                reply["Nicks"] = new JArray(others.Select(p => p.Nick));
                reply["Decks"] = new JArray(others.Select(p => new JValue(p.Deck)));
                reply["Buses"] = new JArray(others.Select(p => new JValue(p.Bus)));
                reply["Defeated"] = new JArray(others.Select(p => player.Beaten.Contains(p.Id) ? 1 : 0));
                reply["InstaPromoteWins"] = others.Count(p => !player.Beaten.Contains(p.Id));
                return reply;
            case "EndFightRoom":
                foreach (string beaten in data["Defeated"].ToObject<string[]>())
                {
                    player.Beaten.Add(beaten);
                    player.Wins++;
                }
                reply["Status"] = 0;
                break;
            default:
                status = 400;
                return null;
        }
        reply["Room"] = new JObject(
            new JProperty("Id", "league"),
            new JProperty("UserIds", players.Values.Select(p => p.Id)),
            new JProperty("Nicks", players.Values.Select(p => p.Nick)),
            new JProperty("Scores", players.Values.Select(p => p.Wins)));
        return reply;
    }

    private class Player
    {
        public string Id;
        public string Nick;
        /// <summary>
        /// Coins, Rk and Ses as the last GetStatus sent them.
        /// </summary>
        public JObject Status;
        public byte[] Deck;
        public byte[] Bus;
        public int Wins;
        public readonly HashSet<string> Beaten = new HashSet<string>();
    }
}
