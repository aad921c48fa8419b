using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The first-play battle, opened on the first start (FIRSTPLAY_KEY 0); its win opens the home board.
    /// </summary>
    public class UWinFirstPlay : UWin
    {
        public void Win()
        {
            PlayerPrefs.SetInt("FIRSTPLAY_KEY", 1);
            CloseWin(null);
            UMain.mr.uWinFirstPlay = null;
            UMain.mr.ShowHome();
        }
    }
}
