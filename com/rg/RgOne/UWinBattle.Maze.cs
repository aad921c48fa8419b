/*
 * Drives the maze side of the battle window: the key counters, the scrolling maze log with the
 * leader's changing face, the bag built from the chosen items, and the popup shown when the player
 * steps on an event grid. ShowMazeEvent builds that popup. Its enter button checks the bread count
 * and the needed key, then calls Ready2Battle, or BlendKey when the key is missing. Ready2Battle
 * takes one key from the bag through RemoveKey, rebuilds mWinCont as the battle scene and starts
 * the opening talk group, whose end handler calls GetStartBattle. mBagItems is shared state:
 * InitBag fills it, and KeyNumInfo, RemoveKey and the popup read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using obdelin;

namespace com.rg.RgOne
{
    public partial class UWinBattle : UWin
    {
        /// <summary>
        /// Sets the three key counters from the bag. Every counter is first reset to 0, so a key
        /// missing from mBagItems shows 0 and not a stale count. The three fixed keys map to label
        /// slots 0, 1 and 2, so mBagKeyList needs at least three labels.
        /// </summary>
        private void KeyNumInfo()
        {
            foreach (RgLabel tKeyLabel in mBagKeyList)
            {
                tKeyLabel.Text = 0 + "";
            }
            foreach (KeyValuePair<string, FightItem> tData in mBagItems)
            {
                if (tData.Key == "1001i")
                {
                    mBagKeyList[0].Text = tData.Value.mNum + "";
                    continue;
                }
                if (tData.Key == "1002i")
                {
                    mBagKeyList[1].Text = tData.Value.mNum + "";
                    continue;
                }
                if (tData.Key == "1003i")
                {
                    mBagKeyList[2].Text = tData.Value.mNum + "";
                    continue;
                }
            }
        }
        /// <summary>
        /// Bobs an NPC forever. It tweens the scale to 1 over 0.2s, then the position to (0,-3)
        /// over 2.3s, then the scale again, then the position to (0,3), and then calls itself. Each
        /// onFinished handler is added with the one-shot flag, so every tween fires its next step
        /// once and handlers do not pile up across loops.
        /// </summary>
        public void NPCUpDown(RgContainer npc)
        {
            TweenScale tw1 = npc.SetTweenTowardScale(1f, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
            EventDelegate.Add(tw1.onFinished, delegate
            {
                TweenPosition tw = npc.SetTweenPos(0f, -3f, 2.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
                EventDelegate.Add(tw.onFinished, delegate
                {
                    TweenScale tw2 = npc.SetTweenTowardScale(1f, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    EventDelegate.Add(tw2.onFinished, delegate
                    {
                        TweenPosition tw3 = npc.SetTweenPos(0f, 3f, 2.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
                        EventDelegate.Add(tw3.onFinished, delegate
                        {
                            NPCUpDown(npc);
                        }, true);
                    }, true);
                }, true);
            }, true);
        }
        public void InitMazeLog()
        {
            // Rebuilds the log labels from the manager's stored log, walking from the last entry
            // to the first so the line total grows from the newest entry outward.
            List<MazeLogItem> tLogList = MazeMgr.inst.mMazeLogs;
            int tLinesNum = 0;
            for (int i = tLogList.Count - 1; i >= 0; i--)
            {
                string tText = MultiLanguage.inst.Format(
                    tLogList[i].mLog, tLogList[i].mParam);
                // Estimates wrapped lines as characters times font size 18 over the 330 max width,
                // rounded up. A 40-character entry gives 720/330 = 2.18, so 3 lines.
                tLinesNum += Mathf.CeilToInt((tText.Length * 18) / 330f);
                // The label's y comes from the running line total at 23 units per line with a -90
                // base. A total of 3 gives (3-1)*23-90 = -44.
                RgLabel tLogText = RgCreator.CreateText(mLogBg.tf, tText, -165, (tLinesNum - 1) * 23 - 90, mLogBg.Depth + 1, 18,
                    UIWidget.Pivot.TopLeft);
                tLogText.SetColor(new Color(0.1764706f, 0.1764706f, 0.1764706f));
                tLogText.SetMaxWidth(330);
                // The stored line count is the cumulative total up to and including this entry.
                // AddMazeLog relies on that total when it shifts every label up by the height of a
                // new entry. Each older entry goes in front, so index 0 is the oldest, as in AddMazeLog.
                mLogText.Insert(0, new LogTextItem(tLogText, tLinesNum));
            }
        }

        /// <summary>
        /// Appends one log entry and then redraws the leader's face from that entry's expression
        /// and bubble. It returns early when the log background or its transform is gone, so
        /// nothing is built on a closed window.
        /// </summary>
        public void AddMazeLog(MazeLogItem mli)
        {
            if (mLogBg == null || mLogBg.tf == null)
            {
                return;
            }
            string tText = MultiLanguage.inst.Format(
                    mli.mLog, mli.mParam);
            int icount = Mathf.CeilToInt((tText.Length * 18) / 330f);
            // Keeps the log short. Once more than six labels exist, the oldest label at index 0 is
            // destroyed before the new one is added, so the count stays at seven.
            if (mLogText.Count > 6 && mLogText[0] != null)
            {
                mLogText[0].mLogText = UtilG.Destroy(mLogText[0].mLogText);
                mLogText[0] = null;
                mLogText.RemoveAt(0);
            }
            for (int i = 0; i < mLogText.Count; i++)
            {
                if (mLogText[i].mLogText == null || mLogText[i].mLogText.tf == null)
                {
                    continue;
                }
                // Every older label's line total grows by the new entry's line count, and its
                // target y is recomputed with the same 23-per-line, -90-base formula used by
                // InitMazeLog. The old labels slide over 0.5s to make room.
                mLogText[i].mLines += icount;
                int tY = (mLogText[i].mLines - 1) * 23 - 90;
                float tX = mLogText[i].mLogText.X;
                mLogText[i].mLogText.SetTweenTowardPos(tX, tY, 0.5f, UITweener.Style.Once,
                    UITweener.Method.EaseOut);
            }
            // The new label starts one line below the base, at -113, and tweens into its own slot.
            // That slot uses only its own line count, because nothing sits below it.
            RgLabel tLogText = RgCreator.CreateText(mLogBg.tf, tText, -165, -90 - 23, mLogBg.Depth + 1, 18,
                    UIWidget.Pivot.TopLeft);
            tLogText.SetColor(new Color(0.1764706f, 0.1764706f, 0.1764706f));
            tLogText.SetMaxWidth(330);
            tLogText.SetTweenTowardPos(-165, (icount - 1) * 23 - 90, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
            mLogText.Add(new LogTextItem(tLogText, icount));
            // A running wink task, the old mouth and eye and the feeling icon are all cleared
            // first, so the new face parts do not stack on the old ones.
            if (mLeaderWinkTasks != null)
            {
                TalkMgr.inst.StopWinkTask(mLeaderWinkTasks);
            }
            mActorMouth = UtilG.Destroy(mActorMouth);
            mActorEye = UtilG.Destroy(mActorEye);
            mMazeActorFeelIcon = UtilG.Destroy(mMazeActorFeelIcon);
            // The face data comes from the first girl in mMagicGirlsList. Her actor's feeldesc is
            // a comma list, and the log entry's expression is parsed as an index into it to pick
            // the brow data id.
            CONFIG_ACTER act = TalkMgr.inst.GetTalkActorData(UtilG.ConvertToInt32(mMagicGirlsList[0].mcdata.acter));
            string route = act.route;
            string isflip = act.flip;
            string[] feelDesc = act.feeldesc.Split(',');
            CONFIG_BROW browData = TalkMgr.inst.GetBrowData(UtilG.ConvertToInt32(feelDesc[int.Parse(mli.mData.expression)]));
            // The talk resource path is built from the actor route with "_stand" removed, used as
            // both the folder and the file name.
            string routeforshort = route.Replace("_stand", string.Empty);
            string resPath = "ActorTalk/" + routeforshort + "/" + routeforshort;
            // A flip value of "1" mirrors the leader on the x axis before the 0.5 scale is
            // applied.
            if (isflip == "1")
            {
                mLeaderActor.SetScale(new Vector3(-1, 1, 1));
            }
            else
            {
                mLeaderActor.SetScale(new Vector3(1, 1, 1));
            }
            mLeaderActor.SetScale(0.5f);
            mActorMouth = TalkMgr.inst.GetFace(mLeaderActor, resPath, browData.mouth, browData.flipm, browData.positionm, false);
            mActorEye = TalkMgr.inst.GetFace(mLeaderActor, resPath, browData.eye, browData.flipe, browData.positione, false);
            mMazeActorFeelIcon = TalkMgr.inst.GetFaceIcon(int.Parse(mli.mData.bubble), mLeaderActor, mActorEye, TalkDirection.Right, true);
        }


        /// <summary>
        /// Rebuilds the bag dictionary from the selected items. Keys are the id plus "i" for items
        /// or "r" otherwise, so an item and a non-item with the same id do not collide.
        /// </summary>
        public void InitBag()
        {
            mSelectItemsList.Clear();
            foreach (KeyValuePair<int, ItemForBattle> item in mSelectItems)
            {
                mSelectItemsList.Add(item.Value.mBattleData);
            }
            if (mBagItems != null)
            {
                mBagItems.Clear();
                mBagItems = null;
            }
            mBagItems = new Dictionary<string, FightItem>();
            // Bread goes into the bag under its own key only when some bread is carried.
            // Dictionary.Add throws on a repeated key, so no selected entry may produce that key,
            // or repeat another entry's key.
            if (mBreadNum > 0)
            {
                mBagItems.Add("3002i", new FightItem(3002, mBreadNum, true));
            }
            for (int i = 0; i < mSelectItemsList.Count; i++)
            {
                string key = string.Empty;
                if (mSelectItemsList[i].mIsItem)
                {
                    key = mSelectItemsList[i].mid + "i";
                }
                else
                {
                    key = mSelectItemsList[i].mid + "r";
                }
                mBagItems.Add(key, new FightItem(mSelectItemsList[i].mid, mSelectItemsList[i].mNum, mSelectItemsList[i].mIsItem));
            }
            RefreshNowBagHadNum();
        }

        /// <summary>
        /// 迷宫mag中的信息更新
        /// </summary>
        public void RefreshMazeMsg()
        {
            // Fills the maze status labels. The bag label shows the current bag count over the
            // limit from Dt.inst.dChoose.n. RefreshNowBagHadNum runs first so that count is
            // current.
            tMazeBreadNum.Text = MazeMgr.inst.mBreadNum + "";
            tSearchNum.Text = Dt.inst.dMaze.a + "%";
            tGotNum.Text = Dt.inst.dMaze.d + "";
            RefreshNowBagHadNum();
            tVolume.Text = tNowBagHadNum + "/" + Dt.inst.dChoose.n;
            if (tMiddleBag != null)
            {
                tMiddleBag.Text = "背包 " + tNowBagHadNum + "/" + Dt.inst.dChoose.n;
            }
        }
        /// <summary>
        /// 选择的过程中刷新的信息
        /// </summary>
        public void RefreshWhenChoosing()
        {
            // Shows the count being selected, not the bag count, against the same limit while the
            // player is still choosing.
            RefreshNowSelectNum();
            tVolume.Text = tNowSelectNum + "/" + Dt.inst.dChoose.n;
            if (tMiddleBag != null)
            {
                tMiddleBag.Text = "背包 " + tNowSelectNum + "/" + Dt.inst.dChoose.n;
            }
        }

        /// <summary>
        /// 消耗面包的效果
        /// </summary>
        public void ShowBreadDown()
        {
            // Spawns a "-" label and a bread icon at a fixed spot. It tweens the container while
            // both fade to alpha 0 over 0.5s. The position tween's end handler destroys the
            // container, so each call cleans up after itself.
            RgContainer tBreadDownCont = RgCreator.CreateContainer(mWinCont, "tBreadDownCont", -525, -200f, 1, 0);
            RgLabel tBreadText = RgCreator.CreateText(tBreadDownCont, "-", 0, 0, 1, 40, UIWidget.Pivot.Right, true);
            tBreadText.SetColor(Color.black);
            RgSprite tItem = RgCreator.CreateSprite(tBreadDownCont, "externalNGUI/Atlas/Item/Item", "bread", 0, 0, 1,
                    UIWidget.Pivot.Left);
            tItem.SetScale(0.5f);
            TweenPosition tw = tBreadDownCont.SetTweenPos(0f, 50f, 0.5f, UITweener.Style.Once, UITweener.Method.Linear);
            tItem.SetTweenTowardAlpha(0, 0.5f, UITweener.Style.Once);
            tBreadText.SetTweenTowardAlpha(0, 0.5f, UITweener.Style.Once);
            EventDelegate.Add(tw.onFinished, delegate
            {
                if (tBreadDownCont != null)
                {
                    tBreadDownCont = UtilG.Destroy(tBreadDownCont);
                }
            }, true);
        }

        public void BtnPress(GameObject _go, bool onPress)
        {
            // Reports a click to the maze manager on press-down only; release is ignored.
            if (onPress)
            {
                MazeMgr.inst.SetClickBtn(true);
            }
        }
        /// <summary>
        /// 展示迷宫事件
        /// </summary>
        public void ShowMazeEvent(int battleID, string monsterList)
        {
            // The entrust data for the battle gives the difficulty stars. The popup reads the
            // current event grid from the maze manager.
            CONFIG_ENTRUST findGridEntrust = GetEntrustDataByID(battleID);
            if (mWinCont == null)
            {
                mWinCont = RgCreator.CreateContainer(this, "mWinCont", 0, 0);
            }
            // Maze input is blocked while the popup is open. Both the close button and the
            // BlendKey close button call CanInput to restore it.
            MazeMgr.inst.CantInput();
            MazeGrid mNowGrid = MazeMgr.inst.mNowEventGrid;
            mEventCont = RgCreator.CreateContainer(mWinCont, "mEventCont", 0, 0, 1, 0);
            // The cover layer and panel depth 10 put the popup above the maze and catch clicks
            // behind it.
            UtilUI.CreateCoverLayer(mEventCont, 255, 0.01f, -1);
            mEventCont.SetPanel().depth = 10;
            RgTexture mNormalTextureBg = RgCreator.CreateTexture(mEventCont, "externalNGUI/Textures/tc2", "tc2", 0, 0, 1,
                UIWidget.Pivot.Center, false);
            UtilUI.WinScaleEffect2(null, mNormalTextureBg, null);
            RgContainer mContentCont = RgCreator.CreateContainer(mNormalTextureBg.tf, "tShowCont",
                -13, 0f, mNormalTextureBg.Depth + 1);
            RgTexture mTc1 = RgCreator.CreateTexture(mContentCont.tf, "externalNGUI/Textures/tc1",
                "tc1", 0, 50, mNormalTextureBg.Depth + 1, UIWidget.Pivot.Center, false);
            RgSprite mSpecialSprite = RgCreator.CreateSprite(mTc1.tf, "internalNGUI/Atlas/Base5/Base5",
                "g5_11", 0, -33, mTc1.Depth + 1, UIWidget.Pivot.Center);
            mSpecialSprite.SetWHScale(0.8f);
            RgSprite mLeftPic = RgCreator.CreateSprite(mSpecialSprite.tf, "internalNGUI/Atlas/Base5/Base5",
                "g5_12", -108, 50, mSpecialSprite.Depth + 1, UIWidget.Pivot.Center);
            RgSprite mRightPic = RgCreator.CreateSprite(mSpecialSprite.tf, "internalNGUI/Atlas/Base5/Base5",
                "g5_12", 90, 8, mSpecialSprite.Depth + 3, UIWidget.Pivot.Center);
            mRightPic.RY = 180;
            string tBuildName = string.Empty;
            string tBuildDesc = string.Empty;
            // The title, description and picture come from the maze grid's data in a normal maze.
            // In friend mode they come from the friend home's current building.
            if (!MazeMgr.inst.mIsFriend)
            {
                tBuildName = mNowGrid.mData.name;
                tBuildDesc = mNowGrid.mData.desc;
                RgSprite mMiddlePic = RgCreator.CreateSprite(mSpecialSprite.tf, "externalNGUI/Atlas/MazeBuild/MazeBuild",
                    mNowGrid.mData.icon, 0, 52, mSpecialSprite.Depth + 2, UIWidget.Pivot.Center);
                mMiddlePic.SetScale(1.2f);
            }
            else
            {
                Build tBuild = mRt.uWinFriendHome.mBuild;
                tBuildName = MultiLanguage.inst.Format(tBuild.mData.name);
                tBuildDesc = MultiLanguage.inst.Format(tBuild.mData.desc);
                RgTexture mMiddlePic;
                // A building skin string is a ';' list indexed by level minus one; level 2 picks
                // the second entry. With no skin, the texture name is "build_" plus the building
                // id.
                if (!string.IsNullOrEmpty(tBuild.mData.buildskin))
                    mMiddlePic = RgCreator.CreateTexture(mSpecialSprite.tf, "externalNGUI/Textures/Build/" + tBuild.mData.buildskin.Split(';')[tBuild.mLevel - 1]
                     , tBuild.mData.buildskin.Split(';')[tBuild.mLevel - 1], 0, 40, mSpecialSprite.Depth + 2, UIWidget.Pivot.Center, false);
                else
                    mMiddlePic = RgCreator.CreateTexture(mSpecialSprite.tf, "externalNGUI/Textures/Build/build_" + tBuild.mId
                        , "build_" + tBuild.mId, 0, 40, mSpecialSprite.Depth + 2, UIWidget.Pivot.Center, false);
                mMiddlePic.SetScale(UtilG.ConvertToFloat(mRt.uWinFriendHome.mBuild.mData.iconsize));
            }
            if (!string.IsNullOrEmpty(findGridEntrust.difficulty))
            {
                RgContainer mStarCont = RgCreator.CreateContainer(mContentCont, "tHardCont", -110, 150, mNormalTextureBg.Depth + 1, 0);
                RgSprite mStarTitle = RgCreator.CreateSprite(mStarCont, "internalNGUI/Atlas/Base5/Base5", "g5_7",
                    -20, 12, 1, UIWidget.Pivot.Center);
                // Draws as many stars as the difficulty value, 28 units apart from x -70. A
                // difficulty of 3 places them at -70, -42 and -14.
                for (int i = 0; i < UtilG.ConvertToInt32(findGridEntrust.difficulty); i++)
                {
                    RgSprite mStarSprite = RgCreator.CreateSprite(mStarCont, "internalNGUI/Atlas/Base2/Base2",
                    "battle2_stars", -70 + i * 28, 10, 2, UIWidget.Pivot.Center);
                    mStarSprite.SetScale(0.7f);
                }
            }
            RgLabel mTitleText = RgCreator.CreateText(mContentCont, tBuildName, 0, 205f, mNormalTextureBg.Depth + 1,
                40, UIWidget.Pivot.Center, true);
            mTitleText.SetColor(Color.white);
            mTitleText.SetOutline(0x358cb9ff, 2f, 2f);
            mTitleText.SpacingX = 5;
            RgSprite mTextBg = RgCreator.CreateSprite(mTc1.tf, "internalNGUI/Atlas/Base/Base", "atk_bot", 0, -160,
                mTc1.Depth + 1, UIWidget.Pivot.Center);
            mTextBg.SetStyle(UIBasicSprite.Type.Sliced);
            mTextBg.SetWH(440f, 80f);
            RgLabel mContentText = RgCreator.CreateText(mTextBg.tf, tBuildDesc, -205, 0f, mTextBg.Depth + 1, 24, UIWidget.Pivot.Left);
            mContentText.SetMaxWidth(410);
            mContentText.SpacingY = 5;
            mContentText.SetColor(0x2aaacfff);
            mContentText.SetOutline(Color.white, 1, 1);
            bool isLocked = false;
            RgSprite mCloseWinBt = null;
            RgSprite mContinueBt = null;
            // A grid counts as locked when its locked field is anything but "0". That field also
            // names the key item.
            if (mNowGrid != null && mNowGrid.mData != null && mNowGrid.mData.locked != "0")
                isLocked = true;
            mCloseWinBt = RgCreator.CreateSprite(mNormalTextureBg.tf, "internalNGUI/Atlas/Base4/Base4",
               "maintip_close", 225, 238, mNormalTextureBg.Depth + 1, UIWidget.Pivot.Center);
            mContinueBt = RgCreator.CreateSprite(mContentCont, "internalNGUI/Atlas/Base/Base",
                "btn_04", 0, -205, mNormalTextureBg.Depth + 1, UIWidget.Pivot.Center);
            mContinueBt.SetStyle(UIBasicSprite.Type.Sliced);
            mContinueBt.SetWH(180, 77);
            if (mCloseWinBt != null)
            {
                mCloseWinBt.GetEventLis(true, false, true).onClick +=
                (GameObject _go) =>
                {
                    // Closing the popup clears the ready and get-over flags and turns input back
                    // on. In friend mode it also clears the friend-home build sign, so the same
                    // event can be opened again.
                    MazeMgr.inst.SetClickBtn(true);
                    if (MazeMgr.inst.mIsFriend)
                        UMain.mr.uWinFriendHome.BuildEventSign(false);
                    MazeMgr.inst.CanInput();
                    MazeMgr.inst.mIsReady2Battle = false;
                    MazeMgr.inst.mIsGetOver = false;
                    mEventCont = UtilG.Destroy(mEventCont);
                };
            }
            if (mContinueBt != null)
            {
                RgLabel mReadyLabel = RgCreator.CreateText(mContinueBt.tf, "进入", 0, 0, mContinueBt.Depth + 1,
                    35, UIWidget.Pivot.Center);
                mReadyLabel.SpacingX = 5;
                mReadyLabel.SetOutline(0xac4451ff, 2f, 2f);
                bool hasKey = true;
                string key = string.Empty;
                if (mNowGrid != null && mNowGrid.mData != null)
                {
                    // The key is built from the locked field plus "i" even when the grid is
                    // unlocked. An unlocked grid gives "0i", which RemoveKey ignores unless the
                    // bag holds that key.
                    key = mNowGrid.mData.locked + "i";
                }
                if (isLocked)
                {
                    RgSprite tKeyIcon = RgCreator.CreateSprite(mContinueBt.tf, "externalNGUI/Atlas/Item/Item",
                        mNowGrid.mData.locked, 65, 0, mContinueBt.Depth + 1, UIWidget.Pivot.Center);
                    tKeyIcon.SetScale(0.5f);
                    // hasKey is decided when the popup opens, from the bag as it is at that
                    // moment.
                    if (!mBagItems.ContainsKey(key))
                    {
                        hasKey = false;
                    }
                }
                mContinueBt.GetEventLis(true, false, true).onClick +=
                (GameObject _go) =>
                {
                    // In the ask-friend flow, entering needs at least one girl selected on the
                    // friend home.
                    if (mRt.uHomeInfo != null && mRt.uHomeInfo.IsAskFriend == true)
                    {
                        if (mRt.uWinFriendHome.mSelectGirlList.Count == 0)
                        {
                            UWinTool.ShowTextPrompt(mRt, "学园长, 当前您没有魔女去参加战斗哦", 10, 0f);
                            return;
                        }
                    }
                    // Outside friend mode, an empty bread count blocks entry. The code searches
                    // the built buildings for data id 300004 and stores that building's key in
                    // mResBid. The dialog then offers BackHome when none is found, or
                    // BackHomeFromMazeToBread when one is.
                    if (MazeMgr.inst.mBreadNum <= 0 && !MazeMgr.inst.mIsFriend)
                    {
                        bool hasBreadShop = false;
                        if (UMain.mr.newBoard != null)
                        {
                            foreach (KeyValuePair<Int32, Build> tData in UMain.mr.newBoard.mDicHadBuild)
                            {
                                if (tData.Value.mData.id == 300004)
                                {
                                    hasBreadShop = true;
                                    mResBid = tData.Key;
                                    break;
                                }
                            }
                        }
                        if (hasBreadShop == false)
                        {
                            UWinTool.ConfirmWinNew(mRt, "面包不足", "您携带的面包不足, 无法进入战斗事件。(面包可以通过‘西餐店’进行生产)",
                                  BackHome, false, "返回学园",
                                  string.Empty, string.Empty, "取消");
                        }
                        else
                        {
                            UWinTool.ConfirmWinNew(mRt, "面包不足", "您携带的面包不足, 无法进入战斗事件。(面包可以通过‘西餐店’进行生产)",
                              BackHomeFromMazeToBread, false, "前往生产",
                              string.Empty, string.Empty, "取消");
                        }
                        return;
                    }
                    MazeMgr.inst.SetClickBtn(true);
                    if (!MazeMgr.inst.mIsFriend)
                    {
                        if (hasKey)
                        {
                            // With the key in hand, the battle starts and the grid's event is
                            // replaced by its afterwar value. Without it, the missing-key panel
                            // opens, but only when the grid is locked.
                            Ready2Battle(battleID, 0, key, monsterList);
                            MazeMgr.inst.mMazeGridDic[MazeMgr.inst.mNowEventGrid.mCoordinate].SetEvent(UtilG.
                                ConvertToInt32(MazeMgr.inst.mMazeGridDic[MazeMgr.inst.mNowEventGrid.mCoordinate].mData.afterwar));
                        }
                        else
                        {
                            if (mNowGrid.mData.locked != "0")
                            {
                                int tKeyId = int.Parse(mNowGrid.mData.locked);
                                BlendKey(tKeyId);
                            }
                        }
                    }
                    else
                    {
                        // In friend mode the fighters are rebuilt from the friend home's selected
                        // girls. The battle then uses base depth 8010 and the "0i" key.
                        mMagicGirlsList.Clear();
                        List<SelectGirlItem> tData = UMain.mr.uWinFriendHome.mSelectGirlList;
                        for (int i = 0; i < tData.Count; i++)
                        {
                            mMagicGirlsList.Add(new MagicGirlsForFight(tData[i].netData));
                        }
                        Ready2Battle(battleID, 8010, "0i", monsterList);
                    }
                };
            }
        }
        /// <summary>
        /// Closes the maze with code 0, but only while a maze run is active.
        /// </summary>
        private void BackHome()
        {
            if (MazeMgr.inst.mIsMazeStart)
            {
                MazeMgr.inst.CloseMaze(0);
            }
        }
        /// <summary>
        /// Same as BackHome, with close code 4; the bread dialog's "前往生产" button uses it.
        /// </summary>
        private void BackHomeFromMazeToBread()
        {
            if (MazeMgr.inst.mIsMazeStart)
            {
                MazeMgr.inst.CloseMaze(4);
            }
        }

        private void BackHomeWhenMakeTeam()
        {
            CloseMakeTeam(null);
            CloseWin(null);
        }
        /// <summary>
        /// Closes the team and window, then sends an HTTP request with the building key stored in
        /// mResBid by the bread check in ShowMazeEvent.
        /// </summary>
        private void BackHomeGoBread()
        {
            CloseMakeTeam(null);
            CloseWin(null);
            RgNetwork.SendHttp(UMain.mr, "bdata", "&a=" + mResBid, 0);
        }
        /// <summary>
        /// Replaces the event popup with a "missing key" panel at depth 11, so it sits above where
        /// the popup was. The key id picks both the item sprite and the item table entry whose name
        /// is shown.
        /// </summary>
        public void BlendKey(int key)
        {
            if (mEventCont != null)
            {
                mEventCont = UtilG.Destroy(mEventCont);
            }
            RgContainer tBlendKeyCont = RgCreator.CreateContainer(mWinCont, "tBlendKeyCont", 0, 0);
            tBlendKeyCont.SetPanel().depth = 11;
            UtilUI.CreateCoverLayer(tBlendKeyCont, 255, 0.5f, -1);
            RgTexture Bg = RgCreator.CreateTexture(tBlendKeyCont, "externalNGUI/Textures/battlebot_small", "battlebot_small", 0, 0, 0, UIWidget.Pivot.Center, false);
            RgSprite blueBot = RgCreator.CreateSprite(Bg.tf, "internalNGUI/Atlas/Base4/Base4", "blendkey_01", 0, 15, Bg.Depth + 1, UIWidget.Pivot.Center);
            RgSprite mCloseWinBt = RgCreator.CreateSprite(Bg.tf, "internalNGUI/Atlas/Base2/Base2", "beibao_05", 320, 170, Bg.Depth + 1, UIWidget.Pivot.Center);
            mCloseWinBt.GetEventLis(true, false, true).onClick +=
               (GameObject _go) =>
               {
                   // Closing this panel resets the same maze flags and input as closing the event
                   // popup, so the player goes back to the maze.
                   tBlendKeyCont = UtilG.Destroy(tBlendKeyCont);
                   MazeMgr.inst.CanInput();
                   MazeMgr.inst.mIsReady2Battle = false;
                   MazeMgr.inst.mIsGetOver = false;
               };
            RgLabel mTitleText1 = RgCreator.CreateText(Bg.tf, "缺少钥匙", 0, 125, Bg.Depth + 1, 35, UIWidget.Pivot.Center);
            mTitleText1.SetOutline(0x2097b7ff, 1f, 1f);
            RgSprite mKeyBg = RgCreator.CreateSprite(blueBot.tf, "internalNGUI/Atlas/Base2/Base2", "make_starbot1", 0, 25, blueBot.Depth + 1, UIWidget.Pivot.Center);
            RgSprite tItem = RgCreator.CreateSprite(mKeyBg.tf, "externalNGUI/Atlas/Item/Item", key.ToString(), 0, 0, mKeyBg.Depth + 1, UIWidget.Pivot.Center);
            CONFIG_ITEM tData = TableMgr.inst.GetItemData(key);
            RgLabel mTitleText = RgCreator.CreateText(mKeyBg.tf, MultiLanguage.inst.Format(tData.name), 0, -66, mKeyBg.Depth + 1, 20
                , UIWidget.Pivot.Center);
            mTitleText.SetColor(0x2c5f7eff);
            RgLabel mTitleText2 = RgCreator.CreateText(blueBot.tf, "是否返回学园合成钥匙？", 0, -68, blueBot.Depth + 1, 20,
                UIWidget.Pivot.Center);
            mTitleText2.SetOutline(0x6d3100ff, 1f, 1f);
            RgSprite blue = RgCreator.CreateSprite(Bg.tf, "internalNGUI/Atlas/Base3/Base3", "maze_btnb", 0, -115, Bg.Depth + 1, UIWidget.Pivot.Center);
            blue.SetStyle(UIBasicSprite.Type.Sliced);
            blue.SetWH(170, 67);
            RgLabel mBackHomeText = RgCreator.CreateText(blue.tf, "返回合成", 0, 0, blue.Depth + 1, 30, UIWidget.Pivot.Center);
            mBackHomeText.SetOutline(0xac4451ff, 2f, 2f);
            // The return button closes the maze with code 1 and leaves the panel to be torn down
            // with the maze.
            blue.GetEventLis(true, false, true).onClick +=
                (GameObject _go) =>
                {
                    MazeMgr.inst.CloseMaze(1);
                };
        }
        /// <summary>
        /// Starts a battle straight away, without the event popup. It first sets the battle flag,
        /// makes sure mWinCont exists and then uses the "0i" key at base depth 0.
        /// </summary>
        public void StartAnLei(int battleID, string monsterList)
        {
            SetBattleIsAnLei(true);
            if (mWinCont == null)
            {
                mWinCont = RgCreator.CreateContainer(this, "mWinCont", 0, 0);
            }
            Ready2Battle(battleID, 0, "0i", monsterList);

        }
        //删除相应的key
        public void RemoveKey(string needKey)
        {
            if (mBagItems == null)
            {
                return;
            }
            if (mBagItems.ContainsKey(needKey))
            {
                mBagItems[needKey].mNum -= 1;
                // Only the three fixed keys have counter labels. Other keys change the bag count
                // but no label.
                if (needKey == "1001i")
                {
                    mBagKeyList[0].Text = mBagItems[needKey].mNum + "";
                }
                else if (needKey == "1002i")
                {
                    mBagKeyList[1].Text = mBagItems[needKey].mNum + "";
                }
                else if (needKey == "1003i")
                {
                    mBagKeyList[2].Text = mBagItems[needKey].mNum + "";
                }
                if (mBagItems[needKey].mNum <= 0)
                {
                    mBagItems.Remove(needKey);
                }
            }

        }
        public void Ready2Battle(int battleId, int baseDepth, string needKey, string monsterList)
        {
            // One key is taken before the scene is torn down. mWinCont is destroyed and recreated,
            // which drops any popup built under it.
            RemoveKey(needKey);
            mWinCont = UtilG.Destroy(mWinCont);
            mWinCont = RgCreator.CreateContainer(this, "mAttackNewCont", 0, 0);
            string tBgName = string.Empty;
            if (mFieldData != null)
            {
                tBgName = mFieldData.picb;
            }
            // When both field records exist, the act field's background wins, because it is
            // checked second.
            if (mActFieldData != null)
            {
                tBgName = mActFieldData.picb;
            }
            tSceneBg = RgCreator.CreateTexture(mWinCont, "externalNGUI/Textures/" + tBgName, tBgName, 0, 0, baseDepth, UIWidget.Pivot.Center, false);
            UtilUI.CreateCoverLayer(mWinCont, 255, 0.5f, -1);
            mNowE = GetEntrustDataByID(battleId);
            mSendMonsters.Clear();
            string[] MonsterStr = new string[0];
            // Monsters come first from the entrust's comma list and then from the extra
            // monsterList. Monster i takes its level and affection level from mMagicGirlsList[i].
            // The extra monsters are offset by the entrust count, so the girl list needs an entry
            // for every monster. With entrust "5,6" and list "7", the girls used are 0, 1 and 2.
            if (!string.IsNullOrEmpty(mNowE.monster))
            {
                MonsterStr = mNowE.monster.Split(',');
                for (int i = 0; i < MonsterStr.Length; i++)
                {
                    mSendMonsters.Add(new FightMonster(UtilG.ConvertToInt32(MonsterStr[i]), mNowE, mMagicGirlsList[i].lv, mMagicGirlsList[i].qinmidulv));
                }
            }
            if (!string.IsNullOrEmpty(monsterList))
            {
                string[] tMonsterList = monsterList.Split(',');
                for (int j = 0; j < tMonsterList.Length; j++)
                {
                    mSendMonsters.Add(new FightMonster(UtilG.ConvertToInt32(tMonsterList[j]), mNowE, mMagicGirlsList[j + MonsterStr.Length].lv
                        , mMagicGirlsList[j + MonsterStr.Length].qinmidulv));
                }
            }
            RefreshMonstersAtk(mSendMonsters);
            mHasSkip = true;
            // The entrust's talk group plays before the fight. Its end handler starts the battle,
            // and it is told not to give input back to the maze.
            TalkGroup tTalkGroup = TalkMgr.inst.AddTalkGroups(UtilG.ConvertToInt32(mNowE.talk), -1, false);
            tTalkGroup.mShouldReturnMazeInput = false;
            tTalkGroup.mOnEnd = delegate { GetStartBattle(true); };
            // The scene camera is turned off only outside friend mode. The maze camera is turned
            // off in both modes.
            if (!MazeMgr.inst.mIsFriend)
            {
                SetSceneCam(false);
            }
            SetMazeCam(false);
        }
    }
}
