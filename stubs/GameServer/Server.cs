// Stands in for the game server: answers the game's HTTP requests (GET /act?params) with JSON computed from the
// request and from a player state loaded from a JSON file. The answer's top-level names are the client's Dt fields.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private JsonObject mState;
        private HttpListener mListener;

        public Server(string stateJsonPath)
        {
            mState = JsonNode.Parse(File.ReadAllText(stateJsonPath)).AsObject();
        }

        /// <summary>Listens on 127.0.0.1:port (0 = a free port) and returns the port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            mListener = new HttpListener();
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return port;
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = mListener.GetContext(); }
                catch (Exception) { return; }
                byte[] body;
                lock (mState)
                    body = Encoding.UTF8.GetBytes(Answer(ctx.Request.Url.AbsolutePath.Trim('/'), ctx.Request.QueryString).ToJsonString());
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        private JsonObject Answer(string act, NameValueCollection q)
        {
            switch (act)
            {
                case "login":
                    return (JsonObject)mState.DeepClone();
                case "bdata":
                    return Bdata(int.Parse(q["a"]));
                case "action" when q["key"] == "n5":
                    return CafeServe(int.Parse(q["a"]));
                case "action" when q["key"] is "j1" or "k1" or "j14" or "k14":
                    mState["maze"]["fight"] = q["b"] ?? (string)mState["maze"]["at"];
                    return new JsonObject();
                case "action" when q["key"] is "j2" or "k2" or "j15" or "k15":
                    return Won();
                case "action" when q["key"] == "i13"://the friend's building event won (its start, i12, is acked as any action)
                    return new JsonObject { ["dRewards"] = new JsonObject { ["ks"] = mState["entrusts"][mState["dFhome"]["e"].ToString()].DeepClone() } };
                case "mazehouse":
                    return House(q["b"]);
                case "mazestart":
                    return MazeStart(int.Parse(q["n"]));
                case "mazemove":
                    return MazeMove(q["b"]);
                case "action" when q["key"] == "f9":
                    Find("dGirls", "t", int.Parse(q["c"]))["n"] = 0;
                    return new JsonObject { ["dDorm"] = Dorm() };
                case "dormclothes":
                    return new JsonObject { ["dDormClothes"] = DormClothes() };
                case "dormgift":
                    return DormGift(int.Parse(q["a"]));
                case "dormbuild":
                    return new JsonObject { ["dCub"] = mState["dCub"].DeepClone() };
                case "dormblend":
                    return new JsonObject { ["dMake"] = mState["dMake"].DeepClone() };
            }
            return new JsonObject();
        }

        /// <summary>The data of building b (its server id), by its CONFIG_BUILD id; dBuild names the building.</summary>
        private JsonObject Bdata(int b)
        {
            JsonNode build = Find("dBuilds", "b", b);
            JsonObject a = new JsonObject { ["dBuild"] = build.DeepClone() };
            switch ((int)build["i"])
            {
                case 200001://café
                    Cafe(a);
                    break;
                case 200002://dormitory
                    a["dDorm"] = Dorm();
                    a["dDormClothes"] = DormClothes();
                    break;
                case 300001://maze gate: the team screen
                    a["dGirls"] = mState["dGirls"].DeepClone();
                    a["dChoose"] = mState["dChoose"].DeepClone();
                    a["dMake"] = mState["dMake"].DeepClone();
                    a["dItems"] = mState["items"].DeepClone();
                    break;
                case 300004://bakery: bread made
                    int n = 10;
                    JsonNode bread = Find("items", "i", 3002);
                    bread["n"] = (int)bread["n"] + n;
                    a["dRewards"] = new JsonObject { ["ks"] = new JsonArray(new JsonObject { ["t"] = 2, ["i"] = 3002, ["n"] = n }) };
                    break;
            }
            return a;
        }

        /// <summary>
        /// The café: the silver (dCub), the girls and the order (dMgCoffee). The order follows the dishes served so far (cnt):
        /// food 2001-2006 in turn, priced 50 to 200 silver, tagged cheap (flag 2) below 100 and dear (flag 3) above 150.
        /// </summary>
        private JsonObject Cafe(JsonObject a)
        {
            JsonArray fs = new JsonArray();
            foreach (JsonNode g in (JsonArray)mState["dGirls"])
                fs.Add(new JsonObject { ["id"] = (int)g["t"], ["cid"] = (int)g["i"], ["blvl"] = (int)g["b"], ["bosom"] = (string)g["q"],
                    ["fullness"] = (int)g["f"], ["flv"] = (int)g["c"], ["clv"] = (int)g["s"] });
            int cnt = (int)mState["cafe"]["cnt"], price = Price(cnt);
            a["dCub"] = mState["dCub"].DeepClone();
            a["dMgCoffee"] = new JsonObject { ["costsilver"] = price, ["food"] = 2001 + cnt % 6, ["cnt"] = cnt,
                ["flag"] = price < 100 ? 2 : price > 150 ? 3 : 0, ["fs"] = fs };
            return a;
        }

        private static int Price(int cnt)
        {
            return 50 + cnt % 6 * 30;
        }

        /// <summary>
        /// The order served to girl cid (action n5): its price in silver, fullness +25 (full at 100), affection. dMgCoffeers:
        /// "2,fullness,gift item" on a level up, else "1,fullness" when she is full (hungry again on her next date), else "0,fullness".
        /// </summary>
        private JsonObject CafeServe(int cid)
        {
            JsonNode girl = Find("dGirls", "i", cid);
            int cnt = (int)mState["cafe"]["cnt"];
            mState["dCub"]["s"] = (int)mState["dCub"]["s"] - Price(cnt);
            mState["cafe"]["cnt"] = cnt + 1;
            int full = Math.Min(100, (int)girl["f"] + 25);
            string rs = (full == 100 ? "1," : "0,") + full;
            if (Affection(girl))
                rs = "2," + full + "," + (5001 + (int)girl["b"] % 3);
            girl["f"] = full;
            JsonObject a = Cafe(new JsonObject { ["dMgCoffeers"] = rs });
            if (full == 100)
                girl["f"] = 0;
            return a;
        }

        /// <summary>
        /// The dormitory's girls: i girl, z clothes, l level, s class, b affection level, n 1 while her room is new to the
        /// player (f9 clears it), q affection "current/max".
        /// </summary>
        private JsonObject Dorm()
        {
            JsonArray ts = new JsonArray();
            foreach (JsonNode g in (JsonArray)mState["dGirls"])
                ts.Add(new JsonObject { ["i"] = (int)g["i"], ["z"] = (int)g["t"], ["l"] = (int)g["l"], ["s"] = (int)g["s"], ["b"] = (int)g["b"],
                    ["n"] = (int?)g["n"] ?? 0, ["q"] = (string)g["q"] });
            return new JsonObject { ["ts"] = ts };
        }

        /// <summary>The girls' clothes: i clothes, l its level, s class.</summary>
        private JsonObject DormClothes()
        {
            JsonArray ts = new JsonArray();
            foreach (JsonNode g in (JsonArray)mState["dGirls"])
                ts.Add(new JsonObject { ["i"] = (int)g["t"], ["l"] = (int)g["c"], ["s"] = (int)g["s"] });
            return new JsonObject { ["ts"] = ts };
        }

        /// <summary>
        /// An interaction or gift in the room of clothes z (dormgift): while talks are left (dormTalks) one is used and the
        /// girl's affection rises. dDormReceive: t talks left, b level, q affection; with the girls as they are now.
        /// </summary>
        private JsonObject DormGift(int z)
        {
            JsonNode girl = Find("dGirls", "t", z);
            int t = (int)mState["dormTalks"];
            if (t > 0)
            {
                mState["dormTalks"] = --t;
                Affection(girl);
            }
            return new JsonObject { ["dDormReceive"] = new JsonObject { ["t"] = t, ["b"] = (int)girl["b"], ["q"] = (string)girl["q"] }, ["dDorm"] = Dorm() };
        }

        /// <summary>The girl's affection q ("current/max") + 30; at its max her level b rises and the rest carries over. True on a level up.</summary>
        private static bool Affection(JsonNode girl)
        {
            string[] q = ((string)girl["q"]).Split('/');
            int cur = int.Parse(q[0]) + 30, max = int.Parse(q[1]);
            bool up = cur >= max;
            if (up)
                girl["b"] = (int)girl["b"] + 1;
            girl["q"] = (up ? cur - max : cur) + "/" + max;
            return up;
        }

        /// <summary>
        /// A won maze battle (its grid kept at j1/j14): the grid turns empty (801), d (got) + 1, dRewards = the entrust's
        /// items (entrusts in the state).
        /// </summary>
        private JsonObject Won()
        {
            JsonNode maze = mState["maze"], grid = Grid((string)maze["fight"]);
            grid["i"] = 801;
            maze["d"] = (int)maze["d"] + 1;
            return new JsonObject { ["dRewards"] = new JsonObject { ["ks"] = mState["entrusts"][grid["e"].ToString()].DeepClone() },
                ["dMaze"] = new JsonObject { ["a"] = maze["a"].DeepClone(), ["d"] = maze["d"].DeepClone() } };
        }

        /// <summary>The abandoned house at b: what it still holds (its r list) as dRewards; it is empty afterwards.</summary>
        private JsonObject House(string b)
        {
            JsonNode grid = Grid(b);
            JsonObject a = new JsonObject { ["dRewards"] = new JsonObject { ["ks"] = grid["r"].DeepClone() } };
            grid["r"] = new JsonArray();
            return a;
        }

        // The grids ("x,y") visited in this maze round: the search, a = their percent of the layout.
        private HashSet<string> mVisited = new HashSet<string>();

        /// <summary>A maze round: the state's "maze" (field f, grids gs; the team stands on the first), searched at its start.</summary>
        private JsonObject MazeStart(int team)
        {
            JsonNode maze = mState["maze"], start = maze["gs"][0];
            mVisited.Clear();
            JsonObject a = MazeMove((int)start["x"] + "," + (int)start["y"]);
            a["dMaze"]["f"] = maze["f"].DeepClone();
            JsonArray gs = (JsonArray)maze["gs"].DeepClone();
            // An event's own entrust brings one monster; its extra monsters join as far as the team of n girls can face them.
            foreach (JsonNode g in gs)
                g["m"] = string.Join(",", ((string)g["m"]).Split(',', StringSplitOptions.RemoveEmptyEntries).Take(team - 1));
            a["dMaze"]["gs"] = gs;
            return a;
        }

        /// <summary>The team moved onto b ("x,y"; kept as "at"): dMaze with the search a (%) and the finds got d.</summary>
        private JsonObject MazeMove(string b)
        {
            JsonNode maze = mState["maze"];
            mVisited.Add(b);
            maze["at"] = b;
            maze["a"] = mVisited.Count * 100 / ((JsonArray)maze["gs"]).Count;
            return new JsonObject { ["dMaze"] = new JsonObject { ["a"] = maze["a"].DeepClone(), ["d"] = maze["d"].DeepClone() } };
        }

        /// <summary>The maze layout's grid at "x,y".</summary>
        private JsonNode Grid(string b)
        {
            string[] xy = b.Split(',');
            foreach (JsonNode g in (JsonArray)mState["maze"]["gs"])
            {
                if ((int)g["x"] == int.Parse(xy[0]) && (int)g["y"] == int.Parse(xy[1]))
                    return g;
            }
            return null;
        }

        private JsonNode Find(string list, string name, int value)
        {
            foreach (JsonNode e in (JsonArray)mState[list])
            {
                if ((int)e[name] == value)
                    return e;
            }
            return null;
        }
    }
}
