using System;
using System.Collections;
using System.IO;
using System.Reflection;
using com.rg.RgOne;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: the game tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RgOne.Tests
{
    /// <summary>
    /// Runs the game as the host does: the server stand-in in-process (player.json), UIRoot with UMain, frames, clicks.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        public const float FRAME = 1 / 30f;
        private const BindingFlags STATIC = BindingFlags.NonPublic | BindingFlags.Static;
        // The first host takes a free loopback port; the later ones of this process serve on the same one.
        private static int sPort;
        private GameServer.Server mServer;

        /// <summary>A first start; seed (RG_SEED) makes its random draws repeatable.</summary>
        public GameHost(int firstPlay, string seed = null)
        {
            mServer = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "player.json"));
            sPort = mServer.Start(sPort);
            Environment.SetEnvironmentVariable("RG_SERVER", "http://127.0.0.1:" + sPort + "/");
            Environment.SetEnvironmentVariable("RG_PREFS", Path.Combine(Path.GetTempPath(), "rgone-tests-prefs.txt"));
            Environment.SetEnvironmentVariable("RG_QUIET", "1");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("FIRSTPLAY_KEY", firstPlay);
            Environment.SetEnvironmentVariable("RG_SEED", seed);
            Restart();
            Environment.SetEnvironmentVariable("RG_SEED", null);
        }

        /// <summary>A new start of the game with the player's PlayerPrefs kept.</summary>
        public void Restart()
        {
            Engine.Reset();
            // A new game: no singleton, no registered window update, no event subscriber of the last test.
            foreach (Type t in typeof(UMain).Assembly.GetTypes())
                t.GetField("mInstance", STATIC)?.SetValue(null, null);
            ((IList)typeof(RgMono).GetField("mUpdates", STATIC).GetValue(null)).Clear();
            ((IDictionary)typeof(EventManager).GetField("mSubs", STATIC).GetValue(null)).Clear();
            GameObject root = new GameObject("UIRoot");
            root.transform.localScale = Vector3.one * (2f / 640);// as NGUI's UIRoot (and the player stand-in)
            root.AddComponent<UMain>();
            Run(FRAME);
        }

        public void Run(float seconds)
        {
            for (float t = seconds; t > 0; t -= FRAME)
                Engine.Frame(FRAME);
        }

        /// <summary>Runs frames until cond holds; false if maxSeconds pass first.</summary>
        public bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (float t = 0; !cond(); t += FRAME)
            {
                if (t >= maxSeconds)
                    return false;
                Engine.Frame(FRAME);
            }
            return true;
        }

        /// <summary>Clicks the active object of that tree index or name, then runs a frame.</summary>
        public void Click(string nameOrIndex)
        {
            Assert.True(Engine.Click(Engine.Find(nameOrIndex)), "nothing to click: " + nameOrIndex);
            Run(FRAME);
        }

        /// <summary>Clicks the button whose label reads text (the label or its nearest clickable parent), then runs a frame.</summary>
        public void ClickText(string text)
        {
            GameObject label = Engine.Active().Find(o => o.GetComponent<UILabel>()?.text == text);
            Assert.True(label != null, "no label: " + text);
            for (Transform t = label.transform; !Engine.Click(t.gameObject); t = t.parent)
                Assert.True(t.parent != null, "nothing to click: " + text);
            Run(FRAME);
        }

        /// <summary>Asserts that a label on screen reads text.</summary>
        public static void Shows(string text)
        {
            Assert.Contains("\"" + text + "\"", Engine.Tree());
        }

        public void Dispose()
        {
            mServer.Stop();
        }
    }
}
