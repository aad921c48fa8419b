/*
 * Runs the maze expedition window from team building to loot. ShowMakeTeam builds the team screen
 * and registers Tick. Girls and carried items then move between owned and chosen sides through
 * paired Remove/Add methods, which keep the counters, mMagicGirlsList and the layouts in step.
 * StartMaze packs the bag and asks the server; ShowMaze then hides the team screen and draws the
 * grid map and HUD. Bread lives in MazeMgr.inst.mBreadNum and in the bag's "3002i" entry, and
 * BreadDown and RefreshBread keep both in step. StartVS hands ShowVS the mMaxHp and mMaxEHp totals
 * that RefreshGirlsAtk and RefreshMonstersAtk set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace com.rg.RgOne
{
    public partial class UWinBattle : UWin
    {
        #region 字段 常量 队伍 迷宫 战斗
        /// <summary>
        /// Five team slots. RemoveGirlFromSelect picks a slot's colour sprite by its index from 0
        /// to 4, so this count and that switch have to change together.
        /// </summary>
        public const int CAN_UPGIRL_NUM = 5;//上阵魔女数(五种组合颜色)
        /// <summary>
        /// Cap on the total count of carried items over all kinds. PutItemUp refuses once
        /// mNowHadItemNum reaches it, and tMaxItems shows the count against this cap.
        /// </summary>
        public const int MAX_UPITEM_NUM = 20;//携带道具总数
        /// <summary>
        /// Cap on distinct carried kinds, which matches the nine plus sprites laid out as a 3x3
        /// grid. A new kind is refused at this count, but more of a kind already chosen is still
        /// accepted.
        /// </summary>
        public const int MAX_ITEM_TYPE = 9;//携带道具种类(选中道具 3x3)
        /// <summary>
        /// The UMain given to Init. It is used for prompts and to reach the home board's built
        /// buildings.
        /// </summary>
        private UMain mRt;

        // Team screen: the girl list (mGirls in mGirlsCont) and the team slots (mSelectedGirls), the item
        // list (mItems in mItemsCont) and the chosen items (mSelectItems), the team totals.
        public RgContainer mTeamCont;
        public RgContainer mGirlsCont;
        private RgSprite mGirlsBg;
        public RgContainer mItemsCont;
        private RgSprite mItemsBg;
        /// <summary>
        /// Every owned girl, in Dt.inst.dGirls order. A girl on the team stays in this list with
        /// her mBg hidden; she is not removed.
        /// </summary>
        private List<MagicGirlForBattle> mGirls = new List<MagicGirlForBattle>();
        /// <summary>
        /// One entry per slot. An empty slot is an entry whose mClothTex is null. AddGirlToSelect,
        /// Tick and AddGirlToList all use that test to tell filled slots from empty ones.
        /// </summary>
        private MagicGirlForBattle[] mSelectedGirls;
        /// <summary>
        /// Count of filled slots, kept by PutUp and GetMagicGirlDown. PutMagicGirlUp stops adding
        /// at CAN_UPGIRL_NUM.
        /// </summary>
        private int mNowHadMagicGirlNum;
        /// <summary>
        /// Set when a girl is clicked onto the team. Tick handles it on a later frame, after her
        /// slot entry exists, and clears it.
        /// </summary>
        private bool mShouldCheckFetteShow;
        /// <summary>
        /// Passed to each shown list girl's ShowMsg by UnitSort.
        /// </summary>
        private int mBattleHeadType;
        /// <summary>
        /// Owned items keyed by item id, with bread left out. An entry whose count reaches zero is
        /// hidden but kept, so AddItemToList can show it again.
        /// </summary>
        private Dictionary<int, ItemForBattle> mItems = new Dictionary<int, ItemForBattle>();
        /// <summary>
        /// Chosen items keyed by item id. RemoveItemFromSelect removes an entry once its count
        /// reaches zero.
        /// </summary>
        private Dictionary<int, ItemForBattle> mSelectItems = new Dictionary<int, ItemForBattle>();
        /// <summary>
        /// Handed to BattleMgr.ShowVS by StartVS.
        /// </summary>
        public List<FightItem> mSelectItemsList = new List<FightItem>();
        /// <summary>
        /// The nine plus sprites. SelectItemSort hides the first ones as chosen icons take their
        /// places.
        /// </summary>
        private List<RgSprite> mItemPluses = new List<RgSprite>();
        /// <summary>
        /// Total count of chosen items over all kinds. It is compared with MAX_UPITEM_NUM.
        /// </summary>
        private int mNowHadItemNum;
        /// <summary>
        /// Number of distinct chosen kinds. AddItemToSelect raises it when a new key is added, and
        /// RemoveItemFromSelect lowers it when a key is dropped.
        /// </summary>
        private int mNowHasItemType;
        private RgLabel tMaxItems, tMaxAtk, tMaxHp, tDropPNum;
        private List<RgSprite> tDropStars = new List<RgSprite>();
        /// <summary>
        /// Reads and writes go straight to MazeMgr.inst, so this window keeps no bread count of its
        /// own.
        /// </summary>
        private int mBreadNum { get { return MazeMgr.inst.mBreadNum; } set { MazeMgr.inst.mBreadNum = value; } }//携带的面包, 迷宫中随之消耗
        public int mResBid;//面包店的建筑id
        private RgSprite mShowMonster;
        private int mMonsterActorID;
        /// <summary>
        /// Stopped, and its wink entry removed, in CloseMakeTeam when it is set.
        /// </summary>
        private ITask[] mMonsterEyeTask;
        /// <summary>
        /// Both tasks are stopped and set to null in CloseMakeTeam when they are set.
        /// </summary>
        private ITask mMonsterFloatTask, mPowerTimeCount;

        // Upgrade materials of the item at mCurExpendShow (Dt.inst.dMake.ts).
        private RgSprite tBgDown, tItemHdBg, tExItemHd;
        private RgLabel tExItemName, tExItemDesc;
        private RgContainer tExNeedCont;
        /// <summary>
        /// Index into Dt.inst.dMake.ts of the item shown on the upgrade panel. A click on tItemHdBg
        /// steps it forward and wraps it back to 0.
        /// </summary>
        private int mCurExpendShow;
        /// <summary>
        /// Set by RefreshNeedCont: true when the shown item has materials and none of them is
        /// short.
        /// </summary>
        private bool mCanExpend;
        /// <summary>
        /// Rebuilt on each RefreshExpendMsg in the same order as Dt.inst.dMake.ts, so
        /// mCurExpendShow indexes both lists.
        /// </summary>
        private List<obdelin.CONFIG_ITEM> mExpendDatas = new List<obdelin.CONFIG_ITEM>();

        // Maze HUD, bag and log.
        private RgLabel tMazeBreadNum, tSearchNum, tGotNum, tVolume, tMiddleBag;
        private List<RgLabel> mBagKeyList = new List<RgLabel>();
        /// <summary>
        /// tNowSelectNum is refreshed by RefreshNowSelectNum and compared with Dt.inst.dChoose.n to
        /// check whether the bag has room.
        /// </summary>
        private int tNowBagHadNum, tNowSelectNum;
        /// <summary>
        /// The maze bag. "3002i" is the entry that BreadDown and RefreshBread read as bread.
        /// </summary>
        private Dictionary<string, FightItem> mBagItems;
        public RgContainer mBagItemMask;
        public UIScrollView mBagShowScrollView;
        private RgSprite mLogBg, mLeaderActor, mActorMouth, mActorEye, mMazeActorFeelIcon;
        private List<LogTextItem> mLogText = new List<LogTextItem>();
        private ITask[] mLeaderWinkTasks;
        private obdelin.CONFIG_FIELD mFieldData, mActFieldData;
        private RgContainer mMazeCont;//迷宫地图与信息栏
        public RgSprite mTeamMark;//队伍所在的格子

        // Events and battles.
        public RgContainer mWinCont;
        private RgContainer mEventCont, mResultCont;
        public obdelin.CONFIG_ENTRUST mNowE;
        public List<MagicGirlsForFight> mMagicGirlsList = new List<MagicGirlsForFight>();
        public List<FightMonster> mSendMonsters = new List<FightMonster>();
        /// <summary>
        /// Team and enemy health totals, rounded up, set by RefreshGirlsAtk and RefreshMonstersAtk
        /// and handed to ShowVS.
        /// </summary>
        public int mMaxHp, mMaxEHp;
        public bool isBattleOver = true;//没有进行中的战斗
        public bool mIsAnLei;
        private bool mHasSkip, isShowingItem, isShowingTeam;
        private RgTexture tSceneBg;
        public RgTexture tBattleBg;
        public RgContainer mTeamMsgCont;
        public MagicGirlForMsg[] mTeamGirls;
        public MagicGirlForMsg mTempGirl;
        private ITask[] mWinkTasks;
        private ITask mSoundTask, mGetBreadTask;
        private ISubscriber mBattleEndSub, mChooseEndSub;
        private Effect eForResult;
        public RgSprite mItemBg;
        public int mCurShowingItemID = -1;
        public RgSprite mCurShowingDesc;// the item description bubble that is open

        // Loot (house drops, victory): the finds (mEventItems) and a working copy of the bag (mEventBagItems).
        private RgContainer mDropCont;
        private bool mGetSilver, mGetGold;
        /// <summary>
        /// mEventItems holds the finds and mEventBagItems the working bag. ShowBattleWin keys both
        /// by id plus "i" or "r", so one key names the same thing on both sides and a tile can move
        /// across by key.
        /// </summary>
        private Dictionary<string, ItemsForMaze> mEventItems, mEventBagItems;
        public RgContainer mHouseEventMask, mHouseBagMask, mVicMask, mBagMask;
        public UIScrollView mHouseEventScroll, mHouseBagScroll, mVicScroll, mBagScroll;
        private RgLabel tBattleEndBagNum;

        public override void Init(UMain _rt)
        {
            // mRt keeps the UMain for prompts and for the board lookup in StartMaze.
            base.Init(_rt);
            mRt = _rt;
            // A lost battle (BattleMgr.End raises Battle:End only on a loss) costs half the bread (none in a friend's
            // building); back to the maze.
            mBattleEndSub = EventManager.Subscribe("Battle:End");
            mBattleEndSub.Handler = delegate (EventArgs e)
            {
                // With isDead true, BreadDown ignores its amount and takes half the bag's bread by
                // integer division. For example, 7 bread loses 3 and keeps 4.
                if (!MazeMgr.inst.mIsFriend)
                    BreadDown(0, true);
                // Goes back to the maze with false. The victory OK button in ShowBattleWin makes
                // the same call with true.
                MazeMgr.inst.BattleWinBack(false);
            };
        }

        /// <summary>
        /// The maze gate's team screen (bdata: Dt.inst.dGirls, dItems, dChoose, dMake): on top the team's totals and slots
        /// (mSelectedGirls; an empty one opens the girls panel), in the middle the chosen items (the pluses open the
        /// items panel), below the girls panel (open first), the items panel or the upgrade-materials panel; the buttons
        /// back, upgrade (when something can be upgraded) and start. All bread (3002) goes along (mBreadNum).
        /// </summary>
        public void ShowMakeTeam()
        {
            mTeamCont = RgCreator.CreateContainer(this, "mTeamCont", 0, 0, 0);
            // The panel gets depth 5. ShowMaze later builds the map panel at depth 4 and hides
            // this container.
            mTeamCont.SetPanel().depth = 5;
            UtilUI.CreateCoverLayer(mTeamCont, 255, 0.5f);
            RgCreator.CreateText(mTeamCont, "攻击", -440, 300, 2, 25);
            tMaxAtk = RgCreator.CreateText(mTeamCont, string.Empty, -400, 300, 2, 25, UIWidget.Pivot.Left);
            RgCreator.CreateText(mTeamCont, "血量", -240, 300, 2, 25);
            tMaxHp = RgCreator.CreateText(mTeamCont, string.Empty, -200, 300, 2, 25, UIWidget.Pivot.Left);
            tDropPNum = RgCreator.CreateText(mTeamCont, string.Empty, 40, 300, 2, 25);
            // Slots start empty, built with null net data. AddGirlToSelect later replaces an entry
            // with a filled one.
            mSelectedGirls = new MagicGirlForBattle[CAN_UPGIRL_NUM];
            for (int i = 0; i < CAN_UPGIRL_NUM; i++)
            {
                // Five star sprites 40 apart, starting at x = 180. RefreshMsg shows as many of
                // them as there are team members.
                tDropStars.Add(RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_stars", 180 + i * 40, 300, 2));
                // Slot backgrounds sit at x = -300, -150, 0, 150 and 300. A click on any of them
                // opens the girls panel.
                RgSprite tSlot = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_cardbot", -300 + i * 150, 180, 1);
                tSlot.GetEventLis(true).onClick += delegate (GameObject _go) { OpenGirls(); };
                mSelectedGirls[i] = new MagicGirlForBattle(i, this, true, null, false, false);
            }
            for (int i = 0; i < MAX_ITEM_TYPE; i++)
            {
                // The pluses form a 3x3 grid with column i % 3 and row i / 3, so i = 4 sits at (0,
                // 40). SelectItemSort uses the same formula for chosen icons, so each icon covers
                // a plus.
                RgSprite tPlus = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_plus", -65 + (i % 3) * 65, 110 - (i / 3) * 70, 1);
                // A null object makes GetItemDown only open the items panel. When the panel is
                // already open, it returns early.
                tPlus.GetEventLis(true).onClick += delegate (GameObject _go) { GetItemDown(null); };
                mItemPluses.Add(tPlus);
            }
            tMaxItems = RgCreator.CreateText(mTeamCont, string.Empty, 160, 110, 2, 22);
            mGirlsBg = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_msgbot", 0, -190, 1);
            mGirlsBg.SetStyle(UIBasicSprite.Type.Sliced);
            mGirlsBg.SetWH(700, 240);
            mGirlsCont = RgCreator.CreateContainer(mTeamCont, "mGirlsCont", 0, -190, 2);
            mItemsBg = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_msgbot", 0, -190, 1);
            mItemsBg.SetStyle(UIBasicSprite.Type.Sliced);
            mItemsBg.SetWH(700, 240);
            mItemsCont = RgCreator.CreateContainer(mTeamCont, "mItemsCont", 0, -190, 2);
            // Both lower panels start hidden. OpenGirls at the end shows the girls panel with its
            // scale effect.
            CloseGirls();
            CloseItems();
            // The upgrade background is wider (900) and shifted right to leave room for the item
            // head at x = -530.
            tBgDown = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_msgbot", 50, -190, 1);
            tBgDown.SetStyle(UIBasicSprite.Type.Sliced);
            tBgDown.SetWH(900, 240);
            tExItemName = RgCreator.CreateText(tBgDown.tf, string.Empty, -330, 95, tBgDown.Depth + 1, 25);
            tExItemDesc = RgCreator.CreateText(tBgDown.tf, string.Empty, 50, 95, tBgDown.Depth + 1, 20);
            // The item shown; a click shows the next one that can be upgraded.
            tItemHdBg = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base5/Base5", "g5_3", -530, -190, 2);
            tItemHdBg.GetEventLis(true).onClick += delegate (GameObject _go)
            {
                // Wraps at the end. With three upgradable items, index 2 goes to 0.
                mCurExpendShow = (mCurExpendShow + 1) % Dt.inst.dMake.ts.Count;
                RefreshNeedCont();
            };
            CloseMake();
            foreach (RDChoose.Gs tGs in Dt.inst.dGirls)
            {
                // Each list entry's index is its position in mGirls at the moment it is added.
                mGirls.Add(new MagicGirlForBattle(mGirls.Count, this, false, tGs, true, false));
            }
            // mBreadNum is reset first, so owning no bread leaves 0. Every id other than 3002
            // becomes an owned ItemForBattle, and a repeated id would make Dictionary.Add throw.
            mBreadNum = 0;
            foreach (RDRewards.Ks tKs in Dt.inst.dItems)
            {
                if (tKs.i == 3002)
                    mBreadNum = tKs.n;
                else
                    mItems.Add(tKs.i, new ItemForBattle(mItems.Count, this, false, tKs.i, tKs.n));
            }
            // The bread label is made once with a fixed text and is not refreshed on this screen.
            RgCreator.CreateText(mTeamCont, "面包 " + mBreadNum, 520, -190, 2, 25);
            RgSprite tBack = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", -540, 300, 2);
            RgCreator.CreateText(tBack.tf, "返 回", 0, 0, 3, 25);
            tBack.GetEventLis(true).onClick += delegate (GameObject _go) { BackHomeWhenMakeTeam(); };
            // The upgrade button exists only when there are upgradable items. OpenMake is reached
            // only from it, which keeps the modulo on the head click and the index in
            // RefreshExpendMsg away from an empty list.
            if (Dt.inst.dMake.ts.Count > 0)
            {
                RgSprite tMake = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", 520, -110, 2);
                RgCreator.CreateText(tMake.tf, "强 化", 0, 0, 3, 25);
                tMake.GetEventLis(true).onClick += delegate (GameObject _go) { OpenMake(); };
            }
            RgSprite tStart = RgCreator.CreateSprite(mTeamCont, "internalNGUI/Atlas/Base2/Base2", "battle2_startbtn", 520, -270, 2);
            RgCreator.CreateText(tStart.tf, "出 发", 0, 0, 3, 30);
            tStart.GetEventLis(true).onClick += StartMaze;
            // mWinCont is separate from mTeamCont, so it survives CloseMakeTeam. The VS intro, the
            // results and the material prompts hang under it.
            mWinCont = RgCreator.CreateContainer(this, "mWinCont", 0, 0);
            // Totals, the item count and the girl layout are drawn before the first frame. Tick is
            // registered last.
            RefreshMsg();
            RefreshHadItemNum();
            UnitSort();
            OpenGirls();
            RegisterUpdate(Tick);
        }

        /// <summary>
        /// Every frame while the team screen lives (hidden during the maze): a button's press (MazeMgr.SetClickBtn)
        /// lasts its frame; after a girl went up (mShouldCheckFetteShow) the pair marks: she takes the colour of her
        /// partner's slot when the partner is up, and a listed girl whose partner she is shows her slot's colour.
        /// </summary>
        private void Tick()
        {
            // CloseMakeTeam assigns mTeamCont the result of UtilG.Destroy. Once mTeamCont is null,
            // the update removes itself.
            if (mTeamCont == null)
            {
                UnRegisterUpdate(Tick);
                return;
            }
            MazeMgr.inst.SetClickBtn(false);
            if (!mShouldCheckFetteShow)
                return;
            mShouldCheckFetteShow = false;
            // The newest girl is the last entry of mMagicGirlsList, because PutUp appends her
            // there before Tick runs.
            int tNewID = mMagicGirlsList[mMagicGirlsList.Count - 1].mid;
            // Only filled slots are matched, so an empty slot's mBattleData is never read.
            MagicGirlForBattle tNew = Array.Find(mSelectedGirls, g => g.mClothTex != null && g.mBattleData.mid == tNewID);
            // Null when her partner (the girl whose id equals her mFetteID) is not on the team. In
            // that case her mark keeps its own slot colour.
            MagicGirlForBattle tPartner = Array.Find(mSelectedGirls, g => g.mClothTex != null && g.mBattleData.mid == tNew.mFetteID);
            if (tPartner != null)
                tNew.mFette.mUISprite.spriteName = tPartner.mFette.mUISprite.spriteName;
            // Girls still in the list whose partner is the new member take her slot colour, so a
            // pair's marks match between list and team.
            foreach (MagicGirlForBattle tGirl in mGirls)
            {
                if (tGirl.mBg.active && tGirl.mFetteID == tNewID)
                {
                    tGirl.mFette.mUISprite.spriteName = tNew.mFette.mUISprite.spriteName;
                    tGirl.mFette.active = true;
                }
            }
        }

        /// <summary>
        /// The upgrade-materials panel in place of the girls or items panel, for the item at mCurExpendShow.
        /// </summary>
        private void OpenMake()
        {
            CloseGirls();
            CloseItems();
            tBgDown.active = true;
            tItemHdBg.active = true;
            RefreshNeedCont();
        }

        /// <summary>
        /// "出发": with a team and bread, the bag is packed (InitBag) and the server gives the maze (mazestart →
        /// MazeMgr.StartMaze). Without bread: the way to the bakery when one is built (BackHomeGoBread).
        /// </summary>
        private void StartMaze(GameObject _go)
        {
            if (mMagicGirlsList.Count == 0)
            {
                UWinTool.ShowTextPrompt(mRt, "请选择出战的魔女");
                return;
            }
            if (mBreadNum <= 0)
            {
                // Searches the built buildings for data id 300004. Its board key goes into mResBid
                // before the dialog offers BackHomeGoBread.
                foreach (KeyValuePair<int, Build> tData in mRt.newBoard.mDicHadBuild)
                {
                    if (tData.Value.mData.id == 300004)
                    {
                        mResBid = tData.Key;
                        UWinTool.ConfirmWinNew(mRt, "面包不足", "您没有面包, 无法进入迷宫。(面包可以通过‘西餐店’进行生产)",
                            BackHomeGoBread, false, "前往生产", string.Empty, string.Empty, "取消");
                        return;
                    }
                }
                // Without such a building, only a short prompt is shown.
                UWinTool.ShowTextPrompt(mRt, "面包不足");
                return;
            }
            // The bag is packed before the request. The request carries only the team size as n.
            InitBag();
            RgNetwork.SendHttp(mRt, "mazestart", "n=" + mMagicGirlsList.Count);
        }

        /// <summary>
        /// The maze (MazeMgr.StartMaze): the team screen and the town hide; the field's map of grids (a click goes to
        /// MazeMgr.OnClickGrid) with the team's mark (the leader's head) where it stands; the HUD: bread, search %,
        /// got, bag volume, the keys, the log with the leader, and the way home.
        /// </summary>
        public void ShowMaze()
        {
            // The team screen is hidden, not destroyed, so its choices and Tick stay alive during
            // the maze. The town board is hidden too.
            mTeamCont.active = false;
            SetSceneCam(false);
            mFieldData = MazeMgr.inst.mFieldData;
            mMazeCont = RgCreator.CreateContainer(this, "mMazeCont", 0, 0, 0);
            mMazeCont.SetPanel().depth = 4;
            RgCreator.CreateTexture(mMazeCont, "externalNGUI/Textures/" + mFieldData.picb, mFieldData.picb, 0, 0, 0, UIWidget.Pivot.Center, false);
            foreach (MazeGrid tGrid in MazeMgr.inst.mMazeGridDic.Values)
            {
                // Grid (x, y) goes to (-380 + 160x, 180 - 150y). For example, grid (2, 1) sits at
                // (-60, 30).
                tGrid.mSprite = RgCreator.CreateSprite(mMazeCont, "externalNGUI/Atlas/MazeBuild/MazeBuild", tGrid.mData.icon, -380 + tGrid.mCoordinate.x * 160, 180 - tGrid.mCoordinate.y * 150, 1);
                UIEventListener tLis = tGrid.mSprite.GetEventLis(true);
                // The grid rides on the listener's parameter, so OnClickGrid can read which grid
                // was clicked.
                tLis.parameter = tGrid;
                tLis.onClick += MazeMgr.inst.OnClickGrid;
            }
            // The team mark starts on the current event grid's sprite and shows the first member's
            // small head.
            RgSprite tNow = MazeMgr.inst.mMazeGridDic[MazeMgr.inst.mNowEventGrid.mCoordinate].mSprite;
            mTeamMark = RgCreator.CreateSprite(mMazeCont, "externalNGUI/Atlas/SmallHead/SmallHead", mMagicGirlsList[0].mcdata.smallhead, tNow.X, tNow.Y, 3);
            RgCreator.CreateSprite(mMazeCont, "externalNGUI/Atlas/Item/Item", "bread", -590, -280, 2);
            tMazeBreadNum = RgCreator.CreateText(mMazeCont, string.Empty, -560, -280, 2, 25, UIWidget.Pivot.Left);
            RgCreator.CreateText(mMazeCont, "探索", -440, -280, 2, 22);
            tSearchNum = RgCreator.CreateText(mMazeCont, string.Empty, -400, -280, 2, 22, UIWidget.Pivot.Left);
            RgCreator.CreateText(mMazeCont, "获得", -280, -280, 2, 22);
            tGotNum = RgCreator.CreateText(mMazeCont, string.Empty, -240, -280, 2, 22, UIWidget.Pivot.Left);
            RgCreator.CreateText(mMazeCont, "背包", -120, -280, 2, 22);
            tVolume = RgCreator.CreateText(mMazeCont, string.Empty, -80, -280, 2, 22, UIWidget.Pivot.Left);
            // Three key icons with sprite names 1001 to 1003, each with a count label 30 to its
            // right. mBagKeyList keeps the labels in icon order.
            for (int i = 0; i < 3; i++)
            {
                RgCreator.CreateSprite(mMazeCont, "externalNGUI/Atlas/Item/Item", (1001 + i).ToString(), 60 + i * 100, -280, 2).SetScale(0.5f);
                mBagKeyList.Add(RgCreator.CreateText(mMazeCont, string.Empty, 90 + i * 100, -280, 2, 22, UIWidget.Pivot.Left));
            }
            mLogBg = RgCreator.CreateSprite(mMazeCont, "internalNGUI/Atlas/Base2/Base2", "maze_logbot", 400, -60, 2);
            mLogBg.SetStyle(UIBasicSprite.Type.Sliced);
            mLogBg.SetWH(380, 260);
            // The leader's acter value picks both the NPC figure and her entry in
            // TalkMgr.inst.mWinkEyes.
            int tActer = UtilG.ConvertToInt32(mMagicGirlsList[0].mcdata.acter);
            mLeaderActor = UWinTool.CreateNpc(mMazeCont, 400, 190, tActer, false, 0.5f, ref mActorMouth, ref mLeaderWinkTasks, 3);
            mActorEye = TalkMgr.inst.mWinkEyes[tActer].mEye;
            RgSprite tHome = RgCreator.CreateSprite(mMazeCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", -540, 300, 2);
            RgCreator.CreateText(tHome.tf, "返回学园", 0, 0, 3, 25);
            UIEventListener tHomeLis = tHome.GetEventLis(true);
            // A press goes to BtnPress, and a click closes the maze through MazeMgr.CloseMaze(0).
            tHomeLis.onPress += BtnPress;
            tHomeLis.onClick += delegate (GameObject _go) { MazeMgr.inst.CloseMaze(0); };
            // Bread, keys and log are filled only after their HUD labels exist.
            RefreshBread();
            KeyNumInfo();
            InitMazeLog();
        }

        /// <summary>
        /// Hides the upgrade-materials panel, which shares the team screen with the girls and items panels.
        /// </summary>
        public void CloseMake()
        {
            // tItemHdBg is created right after tBgDown in ShowMakeTeam, so checking tBgDown alone
            // covers calls made before the panel is built.
            if (tBgDown != null)
            {
                tItemHdBg.active = false;
                tBgDown.active = false;
            }
        }

        /// <summary>
        /// The town's camera: here the home board, shown or hidden.
        /// </summary>
        public void SetSceneCam(bool on)
        {
            UMain.mr.newBoard.active = on;
        }

        /// <summary>
        /// The maze map's camera: the map with its HUD, shown or hidden.
        /// </summary>
        public void SetMazeCam(bool on)
        {
            // Before ShowMaze there is no map container, and the call does nothing.
            if (mMazeCont != null)
                mMazeCont.active = on;
        }

        /// <summary>
        /// Item row from TableMgr. RefreshNeedCont reads name, icon and iconteam from it.
        /// </summary>
        public obdelin.CONFIG_ITEM GetItemDataByID(int id)
        {
            return TableMgr.inst.GetItemData(id);
        }

        /// <summary>
        /// The item row of an upgradable item (Dt.inst.dMake.ts[i].i).
        /// </summary>
        public obdelin.CONFIG_ITEM GetMakeDataByID(int id)
        {
            return TableMgr.inst.GetItemData(id);
        }

        /// <summary>
        /// The enemies' counterpart of RefreshGirlsAtk: finals from the bases, the leader's (index 0)
        /// team-wide skill (mdata.leaderid, leadernum percent) on the others, the enemy defence, dodge and
        /// hit as the leader's plus 10% of each other's, and mMaxEHp as the health summed and rounded up.
        /// A monster row has no leadera, so there are no single-nature skills.
        /// </summary>
        public void RefreshMonstersAtk(List<FightMonster> monsters)
        {
            // monsters[0] is read first, so the list needs at least one monster. A leadernum of 20
            // gives a multiplier of 1.2.
            float tLeaderNum = 1 + UtilG.ConvertToFloat(monsters[0].mdata.leadernum) / 100;
            float tHps = 0;
            for (int i = 0; i < monsters.Count; i++)
            {
                FightMonster m = monsters[i];
                // Every final stat restarts from its base on each call, so calling again does not
                // stack the leader bonus.
                m.matk = m.mBaseAtk;
                m.mHp = m.mBaseHp;
                m.mSpd = m.mBaseSpd;
                m.mBaoji = m.mBaseBaoji;
                m.mShanbi = m.mBaseShanbi;
                m.mMingzhong = m.mBaseMingzhong;
                m.mFangyu = m.mBaseFangyu;
                // The leader's defence, dodge and hit replace whatever enemy totals BattleMgr held
                // before.
                if (i == 0)
                {
                    BattleMgr.inst.mEFangyu = m.mFangyu;
                    BattleMgr.inst.mEShanbi = m.mShanbi;
                    BattleMgr.inst.mEMingzhong = m.mMingzhong;
                }
                else
                {
                    // The leader's own stats are not boosted, and a leaderid outside these cases
                    // leaves the others unchanged.
                    switch (monsters[0].mdata.leaderid)
                    {
                        case "2001": m.matk *= tLeaderNum; break;
                        case "2002": m.mSpd *= tLeaderNum; break;
                        case "2003": m.mHp *= tLeaderNum; break;
                        case "2016": m.mFangyu *= tLeaderNum; break;
                        case "2017": m.mBaoji *= tLeaderNum; break;
                        case "2018": m.mShanbi *= tLeaderNum; break;
                        case "2019": m.mMingzhong *= tLeaderNum; break;
                    }
                    // A leader defence of 50 with two others at 30 gives 50 + 3 + 3 = 56.
                    BattleMgr.inst.mEFangyu += m.mFangyu * 0.1f;
                    BattleMgr.inst.mEShanbi += m.mShanbi * 0.1f;
                    BattleMgr.inst.mEMingzhong += m.mMingzhong * 0.1f;
                }
                // Health is summed after the boost. Leader 100 and another at 80 under 2003 at 25%
                // give 100 + 100 = 200.
                tHps += m.mHp;
            }
            mMaxEHp = Mathf.CeilToInt(tHps);
        }

        /// <summary>
        /// A found item's tile (parameter: its key) moves one into the working bag, while the bag has room.
        /// </summary>
        public void PutEventItemInBag(GameObject go)
        {
            // The key comes from the clicked tile's listener parameter and must exist in
            // mEventItems.
            string key = (string)RgView.GetListener(go).parameter;
            ItemsForMaze tFound = mEventItems[key];
            // Room is checked against a freshly counted tNowSelectNum. When the bag is full, the
            // prompt shows and nothing moves.
            RefreshNowSelectNum();
            if (tNowSelectNum >= Dt.inst.dChoose.n)
            {
                UWinTool.ShowTextPrompt(UMain.mr, "背包已满");
                return;
            }
            // The find stays in mEventItems even at 0, and ShowItemNum hides it.
            tFound.mBattleData.mNum--;
            ShowItemNum(tFound);
            // On the bag side, an existing tile gains one. Otherwise a new tile with count 1
            // copies tFound's mIsBattleEnd, which GetBagItemToEvent later uses to choose how to
            // rebuild a find.
            if (mEventBagItems.ContainsKey(key))
            {
                mEventBagItems[key].mBattleData.mNum++;
                ShowItemNum(mEventBagItems[key]);
            }
            else
            {
                mEventBagItems.Add(key, new ItemsForMaze(mEventBagItems.Count, this, new FightItem(tFound.mBattleData.mid, 1, tFound.mBattleData.mIsItem), false, tFound.mIsBattleEnd, key));
            }
            RefreshWhenChoosing();
        }

        /// <summary>
        /// A bag tile (parameter: its key) gives one back to the finds, to make room.
        /// </summary>
        public void GetBagItemToEvent(GameObject go)
        {
            string key = (string)RgView.GetListener(go).parameter;
            ItemsForMaze tBag = mEventBagItems[key];
            // A bag tile that drops to 0 stays in mEventBagItems, hidden, so the next move into
            // the bag reuses it.
            tBag.mBattleData.mNum--;
            ShowItemNum(tBag);
            if (mEventItems.ContainsKey(key))
            {
                mEventItems[key].mBattleData.mNum++;
                ShowItemNum(mEventItems[key]);
            }
            else if (tBag.mIsBattleEnd)
            {
                // A victory find is rebuilt from id, count and kind, the same way ShowBattleWin
                // builds one.
                mEventItems.Add(key, new ItemsForMaze(mEventItems.Count, this, tBag.mBattleData.mid, 1, tBag.mBattleData.mIsItem, key));
            }
            else
            {
                // A house find is rebuilt as an RDRewards.Ks. t is 0 for an item and 1 otherwise,
                // the reverse of ShowBattleWin's mIsItem = (t != 1).
                RDRewards.Ks tKs = new RDRewards.Ks();
                tKs.i = tBag.mBattleData.mid;
                tKs.n = 1;
                tKs.t = tBag.mBattleData.mIsItem ? 0 : 1;
                mEventItems.Add(key, new ItemsForMaze(mEventItems.Count, this, tKs, key));
            }
            RefreshWhenChoosing();
        }

        // A loot tile shows its count and is hidden at 0.
        private static void ShowItemNum(ItemsForMaze item)
        {
            item.mNum_Txt.Text = item.mBattleData.mNum.ToString();
            item.tCont.active = item.mBattleData.mNum > 0;
        }

        /// <summary>
        /// "全部收取": every find goes into the bag and the house is left; when the bag fills up first,
        /// the prompt says so and the house stays open.
        /// </summary>
        public void GetAll()
        {
            // PutEventItemInBag calls RefreshNowSelectNum before each move, so the loop's own
            // check reads the count after the last move.
            RefreshNowSelectNum();
            foreach (ItemsForMaze tFound in mEventItems.Values)
            {
                // Items move one at a time through the click handler, so counts and tiles end as
                // clicks would leave them. A find of 3 takes three passes.
                while (tFound.mBattleData.mNum > 0)
                {
                    if (tNowSelectNum >= Dt.inst.dChoose.n)
                    {
                        UWinTool.ShowTextPrompt(UMain.mr, "背包已满");
                        // Returning here skips EmptyLeave, so the house stays open with whatever
                        // has already moved.
                        return;
                    }
                    PutEventItemInBag(tFound.uClick.gameObject);
                }
            }
            EmptyLeave();
        }

        /// <summary>
        /// Leaves the house with the bag as it now is (the working bag shares the bag's entries, so what was
        /// moved stays moved); the finds left behind are lost.
        /// </summary>
        public void EmptyLeave()
        {
            // The working bag is written back first, then the key counts, the maze info and the
            // drop display are refreshed from it.
            PutEventBagItemsToBag();
            KeyNumInfo();
            RefreshMazeMsg();
            UpdateDropItem();
        }

        /// <summary>
        /// The server took the battle (j1/k1, j14/k14, i12): the pre-battle screen goes, an event battle (j1/k1) costs
        /// its bread (mNowE.cost), then the VS intro and the fight.
        /// </summary>
        public void StartVS(string key)
        {
            // The pre-battle container is replaced by UtilG.Destroy's result.
            mTeamMsgCont = UtilG.Destroy(mTeamMsgCont);
            if (key == "j1" || key == "k1")
            {
                // mNowE.cost is converted to an int. BreadDown does nothing when the bag holds no
                // bread.
                BreadDown(UtilG.ConvertToInt32(mNowE.cost));
                ShowBreadDown();
            }
            BattleMgr.inst.ShowVS(mWinCont, mMagicGirlsList, mSendMonsters, mMaxHp, mMaxEHp, 0, mSelectItemsList);
        }

        /// <summary>
        /// The victory loot (answer of j2/k2, j15/k15): the finds (Dt.inst.dRewards) under mVicMask, the working
        /// bag (InitEventBag(true)) under mBagMask, a click moves one between them within Dt.inst.dChoose.n; "确定" keeps
        /// the bag as it is (EmptyLeave) and goes back to the maze.
        /// </summary>
        public void ShowBattleWin()
        {
            mResultCont = RgCreator.CreateContainer(mWinCont, "mResultCont", 0, 0, 0);
            mResultCont.SetPanel().depth = 20;
            UtilUI.CreateCoverLayer(mResultCont, 0xff, 0.5f);
            RgTexture tBg = RgCreator.CreateTexture(mResultCont, "externalNGUI/Textures/tc4", "tc4", 0, 0, mResultCont.Depth + 1);
            RgCreator.CreateText(tBg.tf, "战斗胜利", 0, 270, tBg.Depth + 1, 35).SetColor(0x4381aaff);
            RgCreator.CreateText(tBg.tf, "战利品", -200, 200, tBg.Depth + 1, 25).SetColor(0xa7805cff);
            tBattleEndBagNum = RgCreator.CreateText(tBg.tf, string.Empty, 200, 200, tBg.Depth + 1, 25);
            tBattleEndBagNum.SetColor(0xa7805cff);
            // Two 380x330 masks sit side by side, finds at x = -200 and bag at x = 200, each
            // scrolling vertically.
            mVicMask = UtilUI.CreateMask(mResultCont, new Vector3(-200, 0, 0), new Vector4(0, 0, 380, 330), mResultCont.SetPanel().depth + 1);
            mVicScroll = mVicMask.parent.SetDragScrollView(UIScrollView.Movement.Vertical, UIWidget.Pivot.Top, 5f, true);
            mBagMask = UtilUI.CreateMask(mResultCont, new Vector3(200, 0, 0), new Vector4(0, 0, 380, 330), mResultCont.SetPanel().depth + 1);
            mBagScroll = mBagMask.parent.SetDragScrollView(UIScrollView.Movement.Vertical, UIWidget.Pivot.Top, 5f, true);
            // The working bag is built before mEventItems is replaced. RefreshWhenChoosing runs
            // once both exist.
            InitEventBag(true);
            mEventItems = new Dictionary<string, ItemsForMaze>();
            for (int i = 0; i < Dt.inst.dRewards.ks.Count; i++)
            {
                RDRewards.Ks tKs = Dt.inst.dRewards.ks[i];
                // The key is the id plus "r" when t is 1 and "i" otherwise, so id 42 with t 0
                // gives "42i". Two rewards with the same id and kind would make Add throw.
                string tKey = tKs.i + (tKs.t == 1 ? "r" : "i");
                mEventItems.Add(tKey, new ItemsForMaze(i, this, tKs.i, tKs.n, tKs.t != 1, tKey));
            }
            RefreshWhenChoosing();
            RgSprite tOk = RgCreator.CreateSprite(tBg.tf, "internalNGUI/Atlas/Base3/Base3", "maze_btnr", 0, -230, tBg.Depth + 1);
            tOk.SetStyle(UIBasicSprite.Type.Sliced);
            tOk.SetWH(180, 67);
            RgCreator.CreateText(tOk.tf, "确定", 0, 0, tOk.Depth + 1, 25).SetOutline(0xac4451ff, 2, 2);
            tOk.GetEventLis().onClick += (go) =>
            {
                // The bag is written back before BattleWinBack(true) returns to the maze.
                EmptyLeave();
                MazeMgr.inst.BattleWinBack(true);
            };
        }
        #endregion
        #region 刷新 强化 材料
        /// <summary>
        /// Redraws the material row for the item at mCurExpendShow. The header comes from
        /// RefreshExpendMsg, then one tile per material, greyed when short. mCanExpend ends true
        /// only when none is short.
        /// </summary>
        public void RefreshNeedCont()
        {
            RefreshExpendMsg();

            // The container is destroyed and rebuilt on each call, so tiles from the previously
            // shown item do not remain.
            tExNeedCont = UtilG.Destroy<RgContainer>(tExNeedCont);
            tExNeedCont = RgCreator.CreateContainer(tBgDown.tf, "tExNeedCont", 50f, 0f, tBgDown.Depth + 1);

            // An empty info list shows the max-level text and no tiles.
            if (Dt.inst.dMake.ts[mCurExpendShow].info.Count == 0)
            {
                RgCreator.CreateText(tExNeedCont, "道具已达到满级", -50f, 0f, tBgDown.Depth + 1, 30, UIWidget.Pivot.Center, true).SetColor(2270901503u);
                return;
            }
            else
            {
                RgCreator.CreateText(tExNeedCont, "升级材料", -280f, 0f, tBgDown.Depth + 1, 30, UIWidget.Pivot.Center, true).SetColor(2270901503u);
                mCanExpend = true;
            }
            for (int i = 0; i < Dt.inst.dMake.ts[mCurExpendShow].info.Count; i++)
            {
                // Tiles are 150 apart and centred. With three materials, x is -150, 0 and 150.
                RgSprite c_sp = RgCreator.CreateSprite(tExNeedCont, "internalNGUI/Atlas/Base5/Base5", "g5_3", (-75 * (Dt.inst.dMake.ts[mCurExpendShow].info.Count - 1)) + 150 * i, 0f, 1, UIWidget.Pivot.Center);
                UtilUI.WinScaleEffect2(null, c_sp);

                // data and idata are declared inside the loop, so each tile's click shows its own
                // material and its "n/an" text.
                RDMake.Info data = Dt.inst.dMake.ts[mCurExpendShow].info[i];
                obdelin.CONFIG_ITEM idata = GetItemDataByID(data.i);
                RgSprite item_icon = RgCreator.CreateSprite(c_sp.tf, "externalNGUI/Atlas/Item/Item" + idata.iconteam, idata.icon, 0f, 0f, c_sp.Depth + 1, UIWidget.Pivot.Center);
                item_icon.SetWH(90f, 90f);
                c_sp.GetEventLis(true).onClick += delegate (GameObject _go)
                {
                    UWinTool.ConfirmWinForItem(mWinCont, "道具不足", idata, null, false, data.n + "/" + data.an, "确定");
                };

                // The right-aligned an label is made first, so the "n/" label can be placed left
                // of it by its width, for example "3/" followed by "5".
                RgLabel n_num = RgCreator.CreateText(c_sp.tf, data.an.ToString(), 47f, -55f, c_sp.Depth + 2, 20, UIWidget.Pivot.Right);
                n_num.SetColor(0x2BA9D2FFu);
                n_num.SetOutline(Color.white);
                RgLabel a_num = RgCreator.CreateText(c_sp.tf, data.n + "/", 47f - n_num.Width, -55f, c_sp.Depth + 2, 20, UIWidget.Pivot.Right);
                a_num.SetColor(0x2BA9D2FFu);
                a_num.SetOutline(Color.white);
                // A material is short when n is below an. Its count turns grey, a grey cover lies
                // over the tile, and mCanExpend becomes false for the whole item.
                if (data.n < data.an)
                {
                    a_num.SetColor(0x727272FFu);
                    mCanExpend = false;
                    RgSprite c_bg = RgCreator.CreateSprite(c_sp.tf, "internalNGUI/Atlas/Base/Base", "bg_white", 0f, 0f, c_sp.Depth + 2, UIWidget.Pivot.Center);
                    c_bg.SetStyle(UIBasicSprite.Type.Sliced);
                    c_bg.SetWH(100, 130);
                    c_bg.SetColor(0x727272FFu);
                }
            }
        }
        #endregion
        #region 刷新 强化 信息
        /// <summary>
        /// Rebuilds mExpendDatas for all upgradable items, then shows the name, description and
        /// icon of the one at mCurExpendShow, which must be a valid index into Dt.inst.dMake.ts.
        /// </summary>
        public void RefreshExpendMsg()
        {
            mExpendDatas.Clear();
            for (int i = 0; i < Dt.inst.dMake.ts.Count; i++)
            {
                mExpendDatas.Add(GetMakeDataByID(Dt.inst.dMake.ts[i].i));
            }
            tExItemName.Text = MultiLanguage.inst.Format(mExpendDatas[mCurExpendShow].name);
            tExItemDesc.Text = MultiLanguage.inst.Format(mExpendDatas[mCurExpendShow].desc);
            // The previous head icon is destroyed before the new one is created under tItemHdBg.
            if (tExItemHd != null)
            {
                tExItemHd = UtilG.Destroy<RgSprite>(tExItemHd);
            }
            tExItemHd = RgCreator.CreateSprite(tItemHdBg.tf, "externalNGUI/Atlas/Item/Item" + mExpendDatas[mCurExpendShow].iconteam, mExpendDatas[mCurExpendShow].icon, 0f, 0f, tItemHdBg.Depth + 1, UIWidget.Pivot.Center);
            tExItemHd.SetWH(90f, 90f);
            UtilUI.WinScaleEffect2(null, tExItemHd);
        }
        #endregion
        /// <summary>
        /// Takes bread from the bag's "3002i" entry and from MazeMgr.inst.mBreadNum together:
        /// downBNum normally, or half the bag by integer division when isDead. The entry is removed
        /// at 0 or below. With no bread in the bag, nothing changes and the maze info is not
        /// redrawn.
        /// </summary>
        public void BreadDown(int downBNum, bool isDead = false)
        {
            if (mBagItems.ContainsKey("3002i") && mBagItems["3002i"].mNum > 0)
            {
                if (!isDead)
                {
                    mBagItems["3002i"].mNum -= downBNum;
                    MazeMgr.inst.mBreadNum -= downBNum;
                }
                else
                {
                    int _num = mBagItems["3002i"].mNum / 2;
                    mBagItems["3002i"].mNum -= _num;
                    MazeMgr.inst.mBreadNum -= _num;
                }
                if (mBagItems["3002i"].mNum <= 0)
                {
                    mBagItems.Remove("3002i");
                }
                RefreshMazeMsg();
            }
        }

        /// <summary>
        /// Sets MazeMgr's bread to the bag's "3002i" count, or to 0 when the entry is missing or
        /// not positive, then redraws the maze info.
        /// </summary>
        public void RefreshBread()
        {
            if (mBagItems.ContainsKey("3002i") && mBagItems["3002i"].mNum > 0)
            {
                MazeMgr.inst.mBreadNum = mBagItems["3002i"].mNum;
            }
            else
            {
                MazeMgr.inst.mBreadNum = 0;
            }
            RefreshMazeMsg();
        }

        /// <summary>
        /// Replaces the upgrade and items panels with the girls panel. The container itself is
        /// shown in the callback given to the background's scale effect. A call while the container
        /// is already shown does nothing.
        /// </summary>
        public void OpenGirls()
        {
            CloseMake();
            if (mItemsCont.active)
            {
                CloseItems();
            }
            if (mGirlsCont.active)
            {
                return;
            }
            mGirlsBg.active = true;
            UtilUI.WinScaleEffect2(null, mGirlsBg, delegate
            {
                mGirlsCont.active = true;
            });
        }

        /// <summary>
        /// Hides the container and its background. ShowMakeTeam calls it right after building them.
        /// </summary>
        public void CloseGirls()
        {
            mGirlsCont.active = false;
            mGirlsBg.active = false;
        }

        /// <summary>
        /// Works like OpenGirls for the items panel. Each owned item's count is redrawn before the
        /// panel appears, so changes made while it was closed show.
        /// </summary>
        public void OpenItems()
        {
            CloseMake();
            if (mGirlsCont.active)
            {
                CloseGirls();
            }
            if (mItemsCont.active)
            {
                return;
            }
            foreach (KeyValuePair<int, ItemForBattle> item in mItems)
            {
                item.Value.RefreshNum();
            }
            mItemsBg.active = true;
            UtilUI.WinScaleEffect2(null, mItemsBg, delegate
            {
                mItemsCont.active = true;
            });
        }

        public void CloseItems()
        {
            mItemsCont.active = false;
            mItemsBg.active = false;
        }
        /// <summary>
        /// Leaves the team screen. The town board returns, the monster show's wink, float and power
        /// tasks stop, and the team container is destroyed, which ends Tick on its next frame.
        /// </summary>
        public void CloseMakeTeam(GameObject _go)
        {
            SetSceneCam(true);
            if (mItemPluses != null)
            {
                mItemPluses.Clear();
            }
            if (mMonsterEyeTask != null)
            {
                // The wink entry for mMonsterActorID is removed together with its tasks.
                TalkMgr.inst.StopWinkTask(mMonsterEyeTask);
                TalkMgr.inst.mWinkEyes.Remove(mMonsterActorID);
            }
            if (mMonsterFloatTask != null)
            {
                TaskManager.inst.StopTask(mMonsterFloatTask);
                mMonsterFloatTask = null;
            }
            if (mPowerTimeCount != null)
            {
                TaskManager.inst.StopTask(mPowerTimeCount);
                mPowerTimeCount = null;
            }
            if (mShowMonster != null)
            {
                mShowMonster = UtilG.Destroy<RgSprite>(mShowMonster);
            }
            mTeamCont = UtilG.Destroy<RgContainer>(mTeamCont);
			
			UMain.mr.newBoard.CantInputForUI();
        }

        /// <summary>
        /// Draws mNowHadItemNum over MAX_UPITEM_NUM, for example "7/20".
        /// </summary>
        public void RefreshHadItemNum()
        {
            tMaxItems.Text = mNowHadItemNum + "/" + MAX_UPITEM_NUM;
        }

        /// <summary>
        /// Adds a girl from the list while fewer than CAN_UPGIRL_NUM are up; a click with the team
        /// full does nothing. It also raises mShouldCheckFetteShow so Tick sets the pair marks.
        /// </summary>
        public void PutMagicGirlUp(GameObject _go)
        {
            if (mNowHadMagicGirlNum < CAN_UPGIRL_NUM)
            {
                mShouldCheckFetteShow = true;
                PutUp((MagicGirlForBattle)RgView.GetListener(_go).parameter);
            }
        }

        /// <summary>
        /// Order matters. The girl is hidden from the list before UnitSort closes the gap, and she
        /// is appended to mMagicGirlsList before RefreshMsg totals the team and before Tick reads
        /// the last entry. hasUE goes to the new slot entry.
        /// </summary>
        public void PutUp(MagicGirlForBattle m, bool hasUE = true)
        {
            RemoveGirlFromList(m);
            AddGirlToSelect(m,hasUE);
            mNowHadMagicGirlNum++;
            UnitSort();
            mMagicGirlsList.Add(m.mBattleData);
            RefreshMsg();
        }

        /// <summary>
        /// A slot click with the girls panel closed only opens the panel. Otherwise, while anyone
        /// is up, the girl goes back to the list and her entry leaves mMagicGirlsList by mid.
        /// </summary>
        public void GetMagicGirlDown(GameObject _go)
        {
            if (!mGirlsCont.active)
            {
                OpenGirls();
                return;
            }
            if (mNowHadMagicGirlNum > 0)
            {
                MagicGirlForBattle _girl = (MagicGirlForBattle)RgView.GetListener(_go).parameter;
                RemoveGirlFromSelect(_girl);
                AddGirlToList(_girl);
                mNowHadMagicGirlNum--;
                UnitSort();
                for (int i = 0; i < mMagicGirlsList.Count; i++)
                {
                    if (mMagicGirlsList[i].mid == _girl.mBattleData.mid)
                    {
                        mMagicGirlsList.RemoveAt(i);
                    }
                }
                RefreshMsg();
            }
        }

        /// <summary>
        /// The list entry is only hidden. UnitSort skips it, and AddGirlToList shows it again.
        /// </summary>
        public void RemoveGirlFromList(MagicGirlForBattle m)
        {
    
            m.mBg.active = false;
        }

        /// <summary>
        /// Fills the first empty slot with a new entry built from the girl's net data. With no
        /// empty slot nothing changes, which PutMagicGirlUp's count check keeps from happening.
        /// </summary>
        public void AddGirlToSelect(MagicGirlForBattle m, bool hasUE)
        {
            for (int i = 0; i < mSelectedGirls.Length; i++)
            {
                if (mSelectedGirls[i].mClothTex == null)
                {
                    mSelectedGirls[i] = new MagicGirlForBattle(i, this, true, m.mNetdata, true,hasUE);
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the pair marks tied to the leaving girl. A listed partner loses its mark; a
        /// partner on the team gets its own slot's colour back. Her mClothTex then takes
        /// UtilG.Destroy's result, and AddGirlToSelect and Tick test that field to find empty
        /// slots.
        /// </summary>
        public void RemoveGirlFromSelect(MagicGirlForBattle m)
        {
            for (int i = 0; i < mGirls.Count; i++)
            {
                if (mGirls[i].mBattleData.mdata.ID == m.mFetteID)
                {
                    if (mGirls[i].mBg.active)
                    {
                        mGirls[i].mFette.active = false;
                    }
                    else
                    {
                        for (int j = 0; j < mSelectedGirls.Length; j++)
                        {
                            if (mSelectedGirls[j].mBattleData != null && mSelectedGirls[j].mBattleData.mdata.ID == mGirls[i].mBattleData.mdata.ID)
                            {
                                string _spName = string.Empty;
                                // The slot index picks the colour, so slot 2 gets battle_ph.
                                switch (j)
                                {
                                    case 0:
                                        _spName = "battle_rh";
                                        break;
                                    case 1:
                                        _spName = "battle_oh";
                                        break;
                                    case 2:
                                        _spName = "battle_ph";
                                        break;
                                    case 3:
                                        _spName = "battle_bh";
                                        break;
                                    case 4:
                                        _spName = "battle_yh";
                                        break;
                                    default:
                                        break;
                                }
                                mSelectedGirls[j].mFette.mUISprite.spriteName = _spName;
                            }
                        }
                    }
                    break;
                }
            }
            m.mClothTex = UtilG.Destroy<RgTexture>(m.mClothTex);
        }

        /// <summary>
        /// Shows her list entry again with its pair mark off. Then, for each filled slot, the first
        /// girl in mGirls whose partner is that slot's girl gets that slot's colour and a visible
        /// mark.
        /// </summary>
        public void AddGirlToList(MagicGirlForBattle m)
        {
            for (int i = 0; i < mGirls.Count; i++)
            {
                if (mGirls[i].mBattleData.mdata.ID == m.mBattleData.mdata.ID && !mGirls[i].mBg.active)
                {
                    mGirls[i].mBg.active = true;
                    mGirls[i].mFette.active = false;
                }
            }
            for (int i = 0; i < mSelectedGirls.Length; i++)
            {
                if (mSelectedGirls[i].mClothTex != null)
                {
                    for (int j = 0; j < mGirls.Count; j++)
                    {
                        if (mSelectedGirls[i].mBattleData.mdata.ID == mGirls[j].mFetteID)
                        {
                            mGirls[j].mFette.mUISprite.spriteName = mSelectedGirls[i].mFette.mUISprite.spriteName;
                            mGirls[j].mFette.active = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places shown list girls in rows of five, 115 apart across and 110 apart down. The
        /// seventh shown girl (index 6) moves to (-115, -50).
        /// </summary>
        public void UnitSort()
        {
            int _girlIndex = 0;
            foreach (MagicGirlForBattle _girl in mGirls)
            {
                if (_girl.mBg.active)
                {
                    _girl.mBg.SetTweenTowardPos(-230 + (_girlIndex % 5) * 115, 60 - (_girlIndex / 5) * 110, 0.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    
                    _girl.ShowMsg(mBattleHeadType);
                    _girlIndex++;
                }
            }
        }

        /// <summary>
        /// Moves chosen icons onto the plus grid in the order mSelectItems enumerates and hides one
        /// plus per icon. Four kinds hide pluses 0 to 3 and leave 4 to 8 visible.
        /// </summary>
        public void SelectItemSort()
        {
            int _itemIndex = 0;
            foreach (KeyValuePair<int, ItemForBattle> item in mSelectItems)
            {
                if (item.Value.mIcon.active)
                {
                    item.Value.mIcon.SetTweenTowardPos(-65 + ((_itemIndex % 3) * 65), 110 - ((_itemIndex / 3) * 70), 0.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    _itemIndex++;
                }
            }
            for (int i = 0; i < mItemPluses.Count; i++)
            {
                if (i < _itemIndex)
                {
                    mItemPluses[i].active = false;
                }
                else
                {
                    mItemPluses[i].active = true;
                }
            }
        }

        /// <summary>
        /// Places shown owned items four to a row, 110 apart. The fifth one (index 4) goes to
        /// (-165, -55).
        /// </summary>
        public void UnSelItemSort()
        {
            int _itemIndex = 0;
            foreach (KeyValuePair<int, ItemForBattle> item in mItems)
            {
                if (item.Value.mBg.active)
                {
                    item.Value.mBg.SetTweenTowardPos(-165 + (_itemIndex % 4) * 110, 55 - (_itemIndex / 4) * 110, 0.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    _itemIndex++;
                }
            }
        }

        /// <summary>
        /// Moves one of an owned item to the chosen side. At the total cap a prompt shows. A new
        /// kind beyond MAX_ITEM_TYPE is refused without a prompt, while more of a chosen kind still
        /// goes through.
        /// </summary>
        public void PutItemUp(GameObject _go)
        {
            if (mNowHadItemNum < MAX_UPITEM_NUM)
            {
                ItemForBattle _item = (ItemForBattle)RgView.GetListener(_go).parameter;
                if ((mNowHasItemType >= MAX_ITEM_TYPE && !mSelectItems.ContainsKey(_item.mid)) || mNowHadItemNum >= MAX_UPITEM_NUM)
                {
                    return;
                }
                StartPutItemUp(_item, 1);
            }
            else
            {
                UWinTool.ShowTextPrompt(UMain.mr, "背包已满");
            }
        }

        /// <summary>
        /// Takes num from the owned entry, adds num to the chosen entry, then redraws the count
        /// label.
        /// </summary>
        public void StartPutItemUp(ItemForBattle i, int num)
        {
            RemoveItemFromList(i, num);
            AddItemToSelect(i, num);
            RefreshHadItemNum();
        }

        /// <summary>
        /// A click on a chosen icon opens the items panel if it is closed, as the pluses do with
        /// null. Otherwise it moves one item back to the owned side.
        /// </summary>
        public void GetItemDown(GameObject _go)
        {
            if (!mItemsCont.active)
            {
                OpenItems();
                return;
            }
            if (_go == null)
            {
                return;
            }
            ItemForBattle _item = (ItemForBattle)RgView.GetListener(_go).parameter;
            RemoveItemFromSelect(_item);
            AddItemToList(_item);
            mNowHadItemNum--;
            RefreshHadItemNum();
        }


        /// <summary>
        /// An owned entry that runs out is hidden and the owned grid is laid out again. The entry
        /// stays in mItems so AddItemToList can show it again.
        /// </summary>
        public void RemoveItemFromList(ItemForBattle i, int num)
        {
            if (mItems.ContainsKey(i.mid))
            {
                ItemForBattle _item = mItems[i.mid];
                if (_item.mBattleData.mNum > 0)
            {
                    _item.mBattleData.mNum -= num;
                    _item.RefreshNum();
                    if (_item.mBattleData.mNum <= 0)
                    {
                        _item.mBg.active = false;
                        UnSelItemSort();
                    }
                }
            }
        }

        /// <summary>
        /// A new kind gets an icon whose index is the current chosen count and raises
        /// mNowHasItemType. A known kind just gains num. Either way the total rises by num.
        /// </summary>
        public void AddItemToSelect(ItemForBattle i, int num)
        {
            if (!mSelectItems.ContainsKey(i.mid))
            {
                mSelectItems.Add(i.mid, new ItemForBattle(mSelectItems.Count, this, true, i.mid, num));
                mNowHasItemType++;
            }
            else
            {
                mSelectItems[i.mid].mBattleData.mNum += num;
                mSelectItems[i.mid].RefreshNum();
            }
            mNowHadItemNum += num;
            SelectItemSort();
        }

        /// <summary>
        /// At 0 the icon is destroyed, the kind leaves mSelectItems and mNowHasItemType drops.
        /// SelectItemSort then closes the gap and shows the freed pluses.
        /// </summary>
        public void RemoveItemFromSelect(ItemForBattle i,int num = 1)
        {
            if (i.mBattleData.mNum > 0)
            {
                i.mBattleData.mNum -= num;
                i.RefreshNum();
                if (i.mBattleData.mNum <= 0)
                {
                    i.mIcon = UtilG.Destroy<RgSprite>(i.mIcon);
                    mSelectItems.Remove(i.mid);
                    if (mSelectItems.Count==0)
                    {
                        mSelectItems.Clear();
                    }
                    mNowHasItemType--;
                }
            }
            SelectItemSort();
        }

        /// <summary>
        /// Gives one back to the owned side and shows the entry again if it had run out. An id not
        /// owned before gets a new entry whose index is the owned count.
        /// </summary>
        public void AddItemToList(ItemForBattle i)
        {
            if (mItems.ContainsKey(i.mid))
            {
                if (!mItems[i.mid].mBg.active)
                {
                    mItems[i.mid].mBg.active = true;
                }
                mItems[i.mid].mBattleData.mNum += 1;
                mItems[i.mid].RefreshNum();
            }
            else
            {
                mItems.Add(i.mid, new ItemForBattle(mItems.Count, this, false, i.mid, 1));
            }
            UnSelItemSort();
        }

        /// <summary>
        /// Team totals for the team screen, taken from base stats: attack with pair bonuses, then
        /// the leader skill added as a share of the others' bases. Both totals are rounded up, and
        /// the stars show the head count.
        /// </summary>
        public void RefreshMsg()
        {
            float _totalHp = 0f;
            float _totalAtk = 0f;
            for (int i = 0; i < mMagicGirlsList.Count; i++)//我方人员
            {
                float _atk = mMagicGirlsList[i].mBaseAtk;
                _totalHp += mMagicGirlsList[i].mBaseHp;
                for (int j = 0; j < mMagicGirlsList.Count; j++)//精灵合击
                {
                    if (mMagicGirlsList[i].mdata.fette.Split(',')[0] == mMagicGirlsList[j].mdata.ID.ToString())
                    {
                        // fette holds "partner id,percent". A girl with "12,30" whose partner 12
                        // is on the team has her attack multiplied by 1.3, so 100 becomes 130.
                        _atk *= 1 + UtilG.ConvertToFloat(mMagicGirlsList[i].mdata.fette.Split(',')[1]) / 100;
                    }
                }
                _totalAtk+=_atk;
            }
            for (int i = 0; i < mMagicGirlsList.Count; i++)//计算队长
            {
                if (mMagicGirlsList[i].mcdata != null)
                {
                    #region 计算人物技能对队长属性克制
                    // leadera maps to a nature: 1→3, 2→2, 3→1, 4→4, and 5 means a team-wide skill.
                    // Any other value leaves n at -1 and logs, and the per-nature branch then
                    // compares natures against -1.
                    int n = -1;
                    string NatureString = mMagicGirlsList[i].mcdata.leadera;
                    if (NatureString != null)
                    {
                        switch (NatureString)
                        { 
                            case "1":
                                n = 3;
                                break;
                            case "2":
                                n = 2;
                                break;
                            case "3":
                                n = 1;
                                break;
                            case "4":
                                n = 4;
                                break;
                            case "5":
                                n = 5;
                                break;
                            default:
                                Debug.Log("属性错误");
                                break;
                        }
                    }
                    else
                    {
                        Debug.Log("属性错误");
                    }
                    #endregion
                    if (n == 5)
                    {
                        #region 计算人物技能对队长技能
                        NatureString = mMagicGirlsList[i].mcdata.leaderid;
                        if (NatureString != null)
                        {
                            switch (NatureString)
                            {
                                case "2001":
                                    for (int j = 1; j < mMagicGirlsList.Count; j++)
                                    {
                                        // Added here, not multiplied. With leadernum 20, another
                                        // girl's base attack of 150 adds 30 to the total.
                                        _totalAtk += mMagicGirlsList[j].mBaseAtk * UtilG.ConvertToFloat(mMagicGirlsList[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2002":
                                    // The screen shows only attack and health, so a speed skill
                                    // adds nothing here.
                                    break;
                                case "2003":
                                    for (int j = 1; j < mMagicGirlsList.Count; j++)
                                    {
                                        _totalHp += mMagicGirlsList[j].mBaseHp * UtilG.ConvertToFloat(mMagicGirlsList[i].mcdata.leadernum) / 100;
                                    }                             
                                    break;
                                default:
                                    Debug.Log("技能非全体效果");
                                    break;
                            }
                        }
                        else
                        {
                            Debug.Log("技能非全体效果");
                        }
                        #endregion
                    }
                    else
                    {
                        #region 计算人物技能对队长技能
                        NatureString = mMagicGirlsList[i].mcdata.leaderid;
                        for (int j = 1; j < mMagicGirlsList.Count; j++)
                        {
                            if (mMagicGirlsList[j].mdata.nature == n)
                            {
                                // Per-nature skills for the others of nature n: 2004 to 2007 add
                                // attack, 2012 to 2015 add health.
                                if (NatureString == "2004" || NatureString == "2005" || NatureString == "2006" || NatureString == "2007")
                                {
                                    _totalAtk += mMagicGirlsList[j].mBaseAtk * UtilG.ConvertToFloat(mMagicGirlsList[i].mcdata.leadernum) / 100;
                                }
                                if (NatureString == "2012" || NatureString == "2013" || NatureString == "2014" || NatureString == "2015")
                                {
                                    _totalHp += mMagicGirlsList[j].mBaseHp * UtilG.ConvertToFloat(mMagicGirlsList[i].mcdata.leadernum) / 100;

                                }
                            }
                        }
                        #endregion
                    }                    
                    // Only the first member with mcdata counts as leader; the loop stops there.
                    break;
                }
            }
            tMaxAtk.Text = Mathf.CeilToInt(_totalAtk).ToString();
            tMaxHp.Text = Mathf.CeilToInt(_totalHp).ToString();
            tDropPNum.Text = "出战人数：" + mMagicGirlsList.Count;
            // Stars 0 to count - 1 are shown and the rest hidden, so three members light three
            // stars.
            for (int i = 0; i < tDropStars.Count; i++)
            {
                if (i < mMagicGirlsList.Count)
                {
                    tDropStars[i].active = true;
                }
                else
                {
                    tDropStars[i].active = false;
                }
            }
        }

        /// <summary>
        /// The battle version of RefreshMsg. Finals reset to bases, the first member with mcdata
        /// applies her skill as multipliers to the others, BattleMgr gets index 0's defence, dodge
        /// and hit plus 10% of each other's, then pair bonuses are applied and mMaxHp is set.
        /// </summary>
        public void RefreshGirlsAtk(List<MagicGirlsForFight> mGirls)
        {
            #region 重置梦梦队员属性
            // Resetting first means repeated calls start from the bases and do not stack.
            for (int i = 0; i < mGirls.Count; i++)//我方人员
            {
                mGirls[i].matk = mGirls[i].mBaseAtk;
                mGirls[i].mHp = mGirls[i].mBaseHp;
                mGirls[i].mSpd = mGirls[i].mBaseSpd;
                mGirls[i].mBaoji = mGirls[i].mBaseBaoji;
                mGirls[i].mShanbi = mGirls[i].mBaseShanbi;
                mGirls[i].mMingzhong = mGirls[i].mBaseMingzhong;
                mGirls[i].mFangyu = mGirls[i].mBaseFangyu;
            }
            #endregion
            #region 梦梦属性设置

            #region 梦梦队长技能
            for (int i = 0; i < mGirls.Count; i++)//我方人员
            {
                if (mGirls[i].mcdata!=null)
                {
                    #region 计算梦梦队长对各个梦梦属性克制
                    int n = -1;
                    string NatureString = mGirls[i].mcdata.leadera;
                    if (NatureString!=null)
                    {
                        switch (NatureString)
                        {
                            case "1":
                                n = 3;
                                break;
                            case "2":
                                n = 2;
                                break;
                            case "3":
                                n = 1;
                                break;
                            case "4":
                                n = 4;
                                break;
                            case "5":
                                n = 5;
                                break;
                            default:
                                Debug.Log("属性错误");
                                break;
                        }
                    }
                    else
                    {
                        Debug.Log("属性错误");
                    }
                    #endregion
                    if (n == 5)
                    {
                        #region 梦梦队长对全体技能
                        NatureString = mGirls[i].mcdata.leaderid;
                        if (NatureString != null)
                        {
                            switch (NatureString)
                            {
                                case "2001":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        // Multiplied here, where RefreshMsg adds. With leadernum
                                        // 20, attack 150 becomes 180.
                                        mGirls[j].matk *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2002":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mSpd *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2003":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mHp *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2016":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mFangyu *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2017":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mBaoji *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2018":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mShanbi *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                case "2019":
                                    for (int j = 1; j < mGirls.Count; j++)
                                    {
                                        mGirls[j].mMingzhong *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    }
                                    break;
                                default:
                                    Debug.Log("技能非全体效果");
                                    break;
                            }
                        }
                        else
                        {
                            Debug.Log("技能非全体效果");
                        }
                        #endregion
                    }
                    else
                    {
                        #region 梦梦队长对固定梦梦技能
                        NatureString = mGirls[i].mcdata.leaderid;
                        // Only the others from index 1 with nature n. Here 2008 to 2011 also raise
                        // speed.
                        for (int j = 1; j < mGirls.Count; j++)
                        {
                            if (mGirls[j].mdata.nature == n)
                            {
                                if (NatureString == "2004" || NatureString == "2005" || NatureString == "2006" || NatureString == "2007")
                                {
                                    mGirls[j].matk *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                }
                                if (NatureString == "2008" || NatureString == "2009" || NatureString == "2010" || NatureString == "2011")
                                {
                                    mGirls[j].mSpd *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                }                                   
                                if (NatureString == "2012" || NatureString == "2013" || NatureString == "2014" || NatureString == "2015")
                                {
                                    mGirls[j].mHp *= 1 + UtilG.ConvertToFloat(mGirls[i].mcdata.leadernum) / 100;
                                    
                                }
                            }
                        }
                        #endregion
                    }                    
                    break;
                }
            }
            #endregion
            #endregion
            #region　战斗管理器数值对于梦梦数值设置
            // The totals start from index 0's values after the leader skill. Defence 40 with two
            // others at 20 gives 44.
            BattleMgr.inst.mFangyu = mGirls[0].mFangyu;
            BattleMgr.inst.mShanbi = mGirls[0].mShanbi;
            BattleMgr.inst.mMingzhong = mGirls[0].mMingzhong;

            if (mGirls.Count > 1)
            {
                for (int i = 1; i < mGirls.Count; i++)
                {
                    BattleMgr.inst.mShanbi += mGirls[i].mShanbi*0.1f;
                    BattleMgr.inst.mMingzhong += mGirls[i].mMingzhong * 0.1f;
                    BattleMgr.inst.mFangyu += mGirls[i].mFangyu * 0.1f;
                }
            }
            #endregion
            #region　锁队状态
            float PlayerHps = 0;
            for (int i = 0; i < mGirls.Count; i++)//我方人员
            {
                #region 精灵合击
                for (int j = 0; j < mGirls.Count; j++)//精灵合击
                {
                    if (mGirls[i].mdata.fette.Split(',')[0] == mGirls[j].mdata.ID.ToString())
                    {
                        // The pair bonus multiplies the already boosted attack: 100 × 1.2 × 1.3 =
                        // 156.
                        mGirls[i].matk *= 1 + UtilG.ConvertToFloat(mGirls[i].mdata.fette.Split(',')[1]) / 100;
                    }
                }
                #endregion
                PlayerHps += mGirls[i].mHp;//计算所有队员 的当前HP
            }
            // Health is summed after the boosts and rounded up, so 99.5 + 100 gives 200.
            mMaxHp = Mathf.CeilToInt(PlayerHps);
            #endregion
        }
    }
}
