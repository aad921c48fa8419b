using System.Collections.Generic;

namespace com.rg.RgOne
{
    /// <summary>
    /// A friend's home: the building mBuild (server id mBid) whose event the player fights with the girls chosen in
    /// mSelectGirlList.
    /// </summary>
    public class UWinFriendHome : UWin
    {
        public int mBid;
        public Build mBuild;
        public List<SelectGirlItem> mSelectGirlList = new List<SelectGirlItem>();

        /// <summary>
        /// Shows or hides the event sign on mBuild (filled by the friend-home round).
        /// </summary>
        public void BuildEventSign(bool b)
        {
        }
    }

    /// <summary>
    /// A girl chosen for a friend's battle, as the server sent her.
    /// </summary>
    public class SelectGirlItem
    {
        public RDChoose.Gs netData;
    }
}
