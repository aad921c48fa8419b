using System.Collections.Generic;
using obdelin;

namespace com.rg.RgOne
{
    /// <summary>
    /// The running maze (or, with mIsFriend, a friend building's battle): its field, grids, log and bread,
    /// shared by UWinBattle and BattleMgr.
    /// </summary>
    public class MazeMgr
    {
        private static MazeMgr mInstance;
        public static MazeMgr inst { get { if (mInstance == null) mInstance = new MazeMgr(); return mInstance; } }

        public bool mIsMazeStart;
        public bool mIsFriend;
        public bool mIsReady2Battle;
        public bool mIsGetOver;
        public int mBreadNum;
        public int mTalkID;
        public CONFIG_FIELD mFieldData;
        public MazeGrid mNowEventGrid;
        public Dictionary<MazeCoord, MazeGrid> mMazeGridDic = new Dictionary<MazeCoord, MazeGrid>();
        public List<MazeLogItem> mMazeLogs = new List<MazeLogItem>();
        // The map takes a tap only while input is on and no button took the same press.
        private bool mCanInput = true;
        private bool mClickBtn;

        public void CanInput()
        {
            mCanInput = true;
        }

        public void CantInput()
        {
            mCanInput = false;
        }

        public void SetClickBtn(bool b)
        {
            mClickBtn = b;
        }

        /// <summary>
        /// Leaves the maze for home: 0 plain, 1 to blend the missing key, 4 to the bakery that the bread
        /// prompt found (UWinBattle.mResBid), whose production is asked for.
        /// </summary>
        public void CloseMaze(int i)
        {
            UWinBattle tWin = UMain.mr.uWinBattle;
            mIsMazeStart = false;
            tWin.CloseMakeTeam(null);
            tWin.CloseWin(null);
            if (i == 4)
            {
                RgNetwork.SendHttp(UMain.mr, "bdata", "&a=" + tWin.mResBid, 0);
            }
        }

        /// <summary>
        /// Back from the battle screens to the maze: the battle scene goes, an empty mWinCont stays for
        /// the maze's popups (the grid's update after a win comes with the maze round).
        /// </summary>
        public void BattleWinBack(bool isWin)
        {
            UWinBattle tWin = UMain.mr.uWinBattle;
            tWin.mWinCont = UtilG.Destory(tWin.mWinCont);
            tWin.mWinCont = RgCreator.CreateContainer(tWin, "mWinCont", 0, 0);
            tWin.SetMazeCam(true);
            mIsReady2Battle = false;
            CanInput();
        }
    }

    /// <summary>
    /// A grid's place in the maze (key of MazeMgr.mMazeGridDic).
    /// </summary>
    public struct MazeCoord
    {
        public int x;
        public int y;
    }

    public class MazeGrid
    {
        public MazeCoord mCoordinate;
        public CONFIG_MAZEGRID mData;

        /// <summary>
        /// Puts the grid event of that id here (none for an id without a row, e.g. "0").
        /// </summary>
        public void SetEvent(int id)
        {
            mData = TableMgr.inst.MazeGridArray.items.Find(g => g.id == id);
        }
    }

    /// <summary>
    /// A line of the maze log: language key and its parameter, and the log row (the leader's expression
    /// and bubble).
    /// </summary>
    public class MazeLogItem
    {
        public CONFIG_MAZELOG mData;
        public string mLog;
        public object mParam;
    }
}
