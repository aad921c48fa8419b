using System.Collections.Generic;
using obdelin;
using UnityEngine;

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
        /// The maze round begins (answer of mazestart, Dt.inst.dMaze): its field, the grids of the layout (the team
        /// stands on the first), the log's first line, then the window's map and HUD.
        /// </summary>
        public void StartMaze()
        {
            mIsMazeStart = true;
            mFieldData = TableMgr.inst.FieldArray.items.Find(f => f.id == Dt.inst.dMaze.f);
            mMazeGridDic.Clear();
            foreach (RDMaze.Gs tGs in Dt.inst.dMaze.gs)
            {
                MazeGrid tGrid = new MazeGrid();
                tGrid.mCoordinate.x = tGs.x;
                tGrid.mCoordinate.y = tGs.y;
                tGrid.mEntrustID = tGs.e;
                tGrid.mMonsters = tGs.m;
                tGrid.SetEvent(tGs.i);
                if (mMazeGridDic.Count == 0)
                    mNowEventGrid = tGrid.Copy();
                mMazeGridDic.Add(tGrid.mCoordinate, tGrid);
            }
            mMazeLogs.Clear();
            mMazeLogs.Add(NewLog(1, null));
            CanInput();
            UMain.mr.uWinBattle.ShowMaze();
        }

        /// <summary>
        /// A grid of the map clicked: with input on and no button in the same press, the team moves onto a grid next to
        /// its own (the server counts the search) for one bread and a log line; then the grid's event by its type:
        /// 1 a battle and 8 the field's end → the event popup, 2 an ambush, 3 a house (its drops are asked for).
        /// </summary>
        public void OnClickGrid(GameObject _go)
        {
            MazeGrid tGrid = (MazeGrid)RgView.GetListener(_go).parameter;
            if (!mCanInput || mClickBtn || Mathf.Abs(tGrid.mCoordinate.x - mNowEventGrid.mCoordinate.x) + Mathf.Abs(tGrid.mCoordinate.y - mNowEventGrid.mCoordinate.y) != 1)
                return;
            if (mBreadNum <= 0)
            {
                UWinTool.ShowTextPrompt(UMain.mr, "面包不足，请返回学园生产");
                return;
            }
            UWinBattle tWin = UMain.mr.uWinBattle;
            mNowEventGrid = tGrid.Copy();
            tWin.mTeamMark.SetTweenTowardPos(tGrid.mSprite.X, tGrid.mSprite.Y, 0.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
            RgNetwork.SendHttp(UMain.mr, "mazemove", "&b=" + tGrid.mCoordinate.x + "," + tGrid.mCoordinate.y);
            tWin.BreadDown(1);
            tWin.ShowBreadDown();
            MazeLogItem tLog = NewLog(2, mBreadNum);
            mMazeLogs.Add(tLog);
            tWin.AddMazeLog(tLog);
            switch (tGrid.mData.type)
            {
                case 1:
                case 8:
                    tWin.ShowMazeEvent(tGrid.mEntrustID, tGrid.mMonsters);
                    break;
                case 2:
                    tWin.StartAnLei(tGrid.mEntrustID, tGrid.mMonsters);
                    break;
                case 3:
                    CantInput();
                    RgNetwork.SendHttp(UMain.mr, "mazehouse", "&b=" + tGrid.mCoordinate.x + "," + tGrid.mCoordinate.y);
                    break;
            }
        }

        private MazeLogItem NewLog(int id, object param)
        {
            MazeLogItem tLog = new MazeLogItem();
            tLog.mData = TableMgr.inst.MazeLogArray.items.Find(l => l.id == id);
            tLog.mLog = "mazelog_" + id;
            tLog.mParam = param;
            return tLog;
        }

        /// <summary>
        /// Leaves the maze for home: 0 plain, 1 to blend the missing key (the maze gate's team screen, where items
        /// are upgraded, opens again), 4 to the bakery that the bread prompt found (UWinBattle.mResBid), whose
        /// production is asked for.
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
            else if (i == 1)
            {
                foreach (Build tBuild in UMain.mr.newBoard.mDicHadBuild.Values)
                {
                    if (tBuild.mData.id == 300001)
                        RgNetwork.SendHttp(UMain.mr, "bdata", "&a=" + tBuild.mId, 0);
                }
            }
        }

        /// <summary>
        /// Back from the battle screens to the maze: the battle scene goes, an empty mWinCont stays for
        /// the maze's popups; after a win the grid takes its after-battle event and a field's end talk plays.
        /// </summary>
        public void BattleWinBack(bool isWin)
        {
            UWinBattle tWin = UMain.mr.uWinBattle;
            tWin.mWinCont = UtilG.Destroy(tWin.mWinCont);
            tWin.mWinCont = RgCreator.CreateContainer(tWin, "mWinCont", 0, 0);
            tWin.SetMazeCam(true);
            tWin.SetBattleIsAnLei(false);
            if (isWin)
            {
                // The ambush's grid turns into its after-battle event too (an event battle's did on entering).
                mMazeGridDic[mNowEventGrid.mCoordinate].SetEvent(UtilG.ConvertToInt32(mNowEventGrid.mData.afterwar));
            }
            mIsReady2Battle = false;
            CanInput();
            if (mTalkID != 0)
            {
                // The field's end talk (BattleMgr.End sets mTalkID); the map takes input again at its end.
                CantInput();
                TalkMgr.inst.AddTalkGroups(mTalkID, -1, false);
                mTalkID = 0;
            }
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

    /// <summary>
    /// A grid of the maze: its place, its event row, the entrust its battle fights (mEntrustID) with the extra
    /// monsters (mMonsters), as the server's layout gives them, and its sprite on the map.
    /// </summary>
    public class MazeGrid
    {
        public MazeCoord mCoordinate;
        public CONFIG_MAZEGRID mData;
        public int mEntrustID;
        public string mMonsters;
        public RgSprite mSprite;

        /// <summary>
        /// Puts the grid event of that id here (none for an id without a row, e.g. "0"), shown on the map.
        /// </summary>
        public void SetEvent(int id)
        {
            mData = TableMgr.inst.MazeGridArray.items.Find(g => g.id == id);
            if (mSprite != null && mData != null)
                mSprite.mUISprite.spriteName = mData.icon;
        }

        /// <summary>
        /// The grid as it is now, for MazeMgr.mNowEventGrid: its event stays when the map's grid turns into its
        /// after-battle one (ShowMazeEvent), as BattleMgr.End reads it later.
        /// </summary>
        public MazeGrid Copy()
        {
            return (MazeGrid)MemberwiseClone();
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
