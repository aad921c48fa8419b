// Stands in for the game server: serves the player state in player.json (beside the program) on 127.0.0.1.
// Usage: GameServer [port]   (default 5080)
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            new Server(Path.Combine(AppContext.BaseDirectory, "player.json")).Start(port);
            Console.WriteLine("game server on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
