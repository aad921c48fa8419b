using System.Collections.Generic;

namespace com.rg.RgOne
{
    /// <summary>
    /// Per-frame updates of the windows: UWin.RegisterUpdate adds one, UMain.Update runs them all.
    /// </summary>
    public class RgMono
    {
        public delegate void DeleUpdate();

        private static List<DeleUpdate> mUpdates = new List<DeleUpdate>();

        public static void Register(DeleUpdate update)
        {
            mUpdates.Add(update);
        }

        public static void Unregister(DeleUpdate update)
        {
            mUpdates.Remove(update);
        }

        /// <summary>
        /// Runs a snapshot, so a handler may unregister during the loop.
        /// </summary>
        public static void UpdateAll()
        {
            foreach (DeleUpdate update in mUpdates.ToArray())
                update();
        }
    }
}
