// Stands in for the Unity player: creates the UI root with the game's UMain, runs frames, and takes commands on
// standard input: tree, click N|NAME, wait SECONDS, quit.
using System;
using System.Globalization;
using UnityEngine;

namespace UnityPlayer
{
    public static class Program
    {
        const float FRAME = 1 / 30f;

        public static void Main()
        {
            GameObject root = new GameObject("UIRoot");
            root.transform.localScale = Vector3.one * (2f / 640);// as NGUI's UIRoot: a 640-pixel-high screen is 2 world units
            root.AddComponent<com.rg.RgOne.UMain>();
            Engine.Frame(FRAME);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(' ', 2);
                switch (w[0])
                {
                    case "tree":
                        Console.Write(Engine.Tree());
                        break;
                    case "click":
                        GameObject go = w.Length > 1 ? Engine.Find(w[1]) : null;
                        Console.WriteLine(go != null && Engine.Click(go) ? "clicked " + go.name : "nothing to click: " + line);
                        Engine.Frame(FRAME);
                        break;
                    case "wait":
                        // Frames of 1/30 s run back to back with no real-time pause, unlike a
                        // Unity player, so wait 0.1 gives about three frames at once.
                        for (float t = float.Parse(w[1], CultureInfo.InvariantCulture); t > 0; t -= FRAME)
                            Engine.Frame(FRAME);
                        break;
                    case "quit":
                        return;
                    case "":
                        break;
                    default:
                        Console.WriteLine("commands: tree, click N|NAME, wait SECONDS, quit");
                        break;
                }
            }
        }
    }
}
