// Stands in for the game server: answers the game's HTTP requests (GET /act?params) with JSON computed from the
// request and from a player state loaded from a JSON file. The answer's top-level names are the client's Dt fields.
using System;
using System.Collections.Specialized;
using System.IO;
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
            }
            return new JsonObject();
        }

        /// <summary>The data of building b (its server id), by its CONFIG_BUILD id; dBuild names the building.</summary>
        private JsonObject Bdata(int b)
        {
            JsonNode build = Find("dBuilds", "b", b);
            JsonObject a = new JsonObject { ["dBuild"] = build.DeepClone() };
            JsonArray girls = (JsonArray)mState["dGirls"];
            switch ((int)build["i"])
            {
                case 200001://café
                    JsonArray fs = new JsonArray();
                    foreach (JsonNode g in girls)
                        fs.Add(new JsonObject { ["id"] = (int)g["t"], ["cid"] = (int)g["i"], ["blvl"] = (int)g["b"], ["bosom"] = (string)g["q"],
                            ["fullness"] = (int)g["f"], ["flv"] = (int)g["c"], ["clv"] = (int)g["s"] });
                    a["dCub"] = mState["dCub"].DeepClone();
                    a["dMgCoffee"] = new JsonObject { ["costsilver"] = 100, ["food"] = (int)mState["food"], ["cnt"] = 0, ["flag"] = 0, ["fs"] = fs };
                    break;
                case 200002://dormitory
                    JsonArray ts = new JsonArray(), clothes = new JsonArray();
                    foreach (JsonNode g in girls)
                    {
                        ts.Add(new JsonObject { ["i"] = (int)g["i"], ["z"] = (int)g["t"], ["l"] = (int)g["l"], ["s"] = (int)g["s"], ["b"] = (int)g["b"],
                            ["n"] = 0, ["q"] = (string)g["q"] });
                        clothes.Add(new JsonObject { ["i"] = (int)g["t"], ["l"] = (int)g["c"], ["s"] = (int)g["s"] });
                    }
                    a["dDorm"] = new JsonObject { ["ts"] = ts };
                    a["dDormClothes"] = new JsonObject { ["ts"] = clothes };
                    break;
                case 300001://maze gate: the team screen
                    a["dGirls"] = girls.DeepClone();
                    a["dChoose"] = mState["dChoose"].DeepClone();
                    a["dMake"] = mState["dMake"].DeepClone();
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
