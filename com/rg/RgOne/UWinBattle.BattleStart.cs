/*
 * Builds the pre-battle screen and the drop-item screen of the battle window, and computes the
 * team figures they show. GetStartBattle fades in a backdrop and, once that fade ends, lays out
 * enemy stats, rewards, team hit/dodge/defence and buttons. The start button leads to
 * SureToStartBattle, which rebuilds the fighter list from mTeamGirls and sends the matching
 * network request. GetDropItem copies the bag into mEventBagItems via InitEventBag and keys the
 * rewards into mEventItems. PutEventBagItemsToBag later writes counts back into mBagItems and
 * discards both working dictionaries, so it must follow GetDropItem.
 */
using System;
using System.Collections.Generic;
using obdelin;
using UnityEngine;
using Random = System.Random;

namespace com.rg.RgOne
{
    public partial class UWinBattle : UWin
    {
        /// <summary>
        /// Tears down any earlier info container and rebuilds it, switches the music, then defers
        /// the rest of the layout until the backdrop fade ends; isFirst is not read here.
        /// </summary>
        void GetStartBattle(bool isFirst)
        {
            // UtilG.Destroy's return value is stored back, so calling this again replaces the
            // previous container instead of stacking a second one.
            mTeamMsgCont = UtilG.Destroy(mTeamMsgCont);
            mTeamMsgCont = RgCreator.CreateContainer(mWinCont, "mGirlsCont", 0, 0, 10);
            // A nearly transparent cover layer fills the container, and depth 10 keeps this panel
            // above the scene.
            UtilUI.CreateCoverLayer(mTeamMsgCont, 0xFF, 0.01f);
            mTeamMsgCont.SetPanel().depth = 10;

            if (MazeMgr.inst.mIsMazeStart)
            {
                // Maze input is blocked while the pre-battle screen is up; the back button and the
                // later battle flow take over from here.
                MazeMgr.inst.CantInput();
            }

            // Any earlier music task is stopped before a new one starts, so two tracks never run
            // at once.
            if (mSoundTask != null)
            {
                TaskManager.inst.StopTask(mSoundTask);
                mSoundTask = null;
            }
            mSoundTask = TaskManager.inst.RunSimpleTask(Sound.instance.PlaySoundByFadeOut(3f, "internalSound/bgm_pvp_page"));
            // The backdrop sits one depth above the scene background and starts at 0.01 alpha, so
            // it fades in over 0.5 seconds.
            tBattleBg = RgCreator.CreateTexture(mWinCont, "externalNGUI/Textures/battle2_mesh", "battle2_mesh", 0, 0, tSceneBg.Depth + 1, UIWidget.Pivot.Center);
            tBattleBg.SetAlpha(0.01f);
            var t = tBattleBg.SetTweenTowardAlpha(1, 0.5f);
            // Everything below is built only after the fade finishes, so nothing is laid out over
            // a half-visible backdrop.
            EventDelegate.Add(t.onFinished, () =>
                {
                    var tMsgBotBg = RgCreator.CreateSprite(mTeamMsgCont, "internalNGUI/Atlas/Base2/Base2", "battle2_msgbot", -50, -205, tBattleBg.Depth + 1);
                    tMsgBotBg.SetStyle(UIBasicSprite.Type.Sliced);
                    tMsgBotBg.SetWH(700, 210);

                    var numBot1 = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_numbot", -225, -65, tMsgBotBg.Depth + 1);
                    int hpNum = 0;
                    // HP and ATK are summed across every enemy, with each value truncated to int
                    // before adding; SPD and the name shown below come from enemy 0 alone, so
                    // mSendMonsters must not be empty.
                    for (int i = 0; i < mSendMonsters.Count; i++)
                    {
                        hpNum += (int)mSendMonsters[i].mHp;
                    }
                    var tHp = RgCreator.CreateText(numBot1.tf, "HP : " + hpNum, 0, 0, numBot1.Depth + 1, 25, UIWidget.Pivot.Center);
                    tHp.SetColor(0xfb4146ff);
                    tHp.SetOutline(Color.white, 2, 2);

                    var numBot2 = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_numbot", 0, -65, tMsgBotBg.Depth + 1);
                    int atkNum = 0;
                    for (int i = 0; i < mSendMonsters.Count; i++)
                    {
                        atkNum += (int)mSendMonsters[i].matk;
                    }
                    var tAtk = RgCreator.CreateText(numBot2.tf, "ATK : " + atkNum, 0, 0, numBot1.Depth + 1, 25, UIWidget.Pivot.Center);
                    tAtk.SetColor(0xfb4146ff);
                    tAtk.SetOutline(Color.white, 2, 2);

                    var numBot3 = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_numbot", 225, -65, tMsgBotBg.Depth + 1);
                    var tSpd = RgCreator.CreateText(numBot3.tf, "SPD : " + mSendMonsters[0].mSpd.ToString("G7"), 0, 0, numBot1.Depth + 1, 25, UIWidget.Pivot.Center);
                    tSpd.SetColor(0xfb4146ff);
                    tSpd.SetOutline(Color.white, 2, 2);

                    var tName = RgCreator.CreateText(tMsgBotBg.tf, mSendMonsters[0].mgirldata.name, -330, 70, tMsgBotBg.Depth + 1, 30, UIWidget.Pivot.Left);
                    tName.SetColor(0x2596cbff);
                    tName.SetOutline(Color.white, 2, 2);

                    // Seven star slots are drawn at x = -80, -35, … 190; slot i also gets a filled
                    // star when i < mlv, so level 3 fills slots 0 to 2.
                    for (int i = 0; i < 7; i++)
                    {
                        var tStar1 = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base3/Base3", "battle_blackstar", -80 + i * 45, 70, tMsgBotBg.Depth + 1);

                        if (i < mSendMonsters[0].mlv)
                        {
                            var tStar2 = RgCreator.CreateSprite(tStar1.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_stars", 0, 0, tStar1.Depth + 1);
                        }
                    }

                    // mNowE.item is a ';'-separated list of comma-separated entries whose first
                    // field is an item id. At most five entries are shown; e.g. "a,1;b,2" gives 2,
                    // then 3 after the +1, so the loop draws two icons.
                    int itemlength = 0;
                    if (mNowE.item.Split(';').Length > 5)
                    {
                        itemlength = 5;
                    }
                    else
                    {
                        itemlength = mNowE.item.Split(';').Length;
                    }
                    itemlength += 1;
                    for (int i = 0; i < itemlength - 1; i++)
                    {
                        string[] _stuff = mNowE.item.Split(';')[i].Split(',');
                        CONFIG_ITEM _item = TableMgr.inst.GetItemData(UtilG.ConvertToInt32(_stuff[0]));
                        var mStuffBg = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base2/Base2", "binfo_03", -280 + i * 100, 5, tMsgBotBg.Depth + 1);
                        var mIcon = RgCreator.CreateSprite(mStuffBg.tf, "externalNGUI/Atlas/Item/Item" + _item.iconteam, _item.icon, 0, 0, mStuffBg.Depth + 1);
                        mIcon.SetScale(0.6f);
                    }

                    // The extra item goes in the slot right after the listed ones: with two listed
                    // items, itemlength is 3 and it lands at x = -280 + 2*100 = -80.
                    CONFIG_ITEM _elseitem = TableMgr.inst.GetItemData(UtilG.ConvertToInt32(mNowE.elseitem));
                    var elsemStuffBg = RgCreator.CreateSprite(tMsgBotBg.tf, "internalNGUI/Atlas/Base2/Base2", "binfo_03", -280 + (itemlength - 1) * 100, 5, tMsgBotBg.Depth + 1);
                    var elsemIcon = RgCreator.CreateSprite(elsemStuffBg.tf, "externalNGUI/Atlas/Item/Item" + _elseitem.iconteam, _elseitem.icon, 0, 0, elsemStuffBg.Depth + 1);
                    elsemIcon.SetScale(0.6f);

                    var proBg = BattleMgr.inst.CreateProSprite(tMsgBotBg.tf, mSendMonsters[0].mdata.type.ToString(), mSendMonsters[0].mgirldata.nature, 300, 55, tMsgBotBg.Depth + 1);
                    // In friend mode, board input is blocked, and mTeamGirls is rebuilt only while
                    // the friend-home window exists; otherwise it keeps whatever array it already
                    // held. Each MagicGirlForMsg gets its index, its fighter data and this window.
                    if (MazeMgr.inst.mIsFriend)
                    {
                        UMain.mr.newBoard.CantInputForUI();
                        if (UMain.mr.uWinFriendHome != null)
                        {
                            mTeamGirls = new MagicGirlForMsg[mMagicGirlsList.Count];
                            for (int i = 0; i < mTeamGirls.Length; i++)
                            {
                                mTeamGirls[i] = new MagicGirlForMsg(i, mMagicGirlsList[i], this);
                            }
                        }
                    }
                    else
                    {
                        mTeamGirls = new MagicGirlForMsg[mMagicGirlsList.Count];
                        for (int i = 0; i < mTeamGirls.Length; i++)
                        {
                            mTeamGirls[i] = new MagicGirlForMsg(i, mMagicGirlsList[i], this);
                        }
                    }
                    // The leader panel shows TeamMingzhong, TeamShanbi and TeamFangyu, all
                    // computed from the new mTeamGirls. The labels are stored on entry 0 so they
                    // can be updated later.
                    var tHeadBg = RgCreator.CreateSprite(mTeamMsgCont, "internalNGUI/Atlas/Base2/Base2", "battle2_teamtip", -375, 230, 1);
                    var tHeadT = RgCreator.CreateText(tHeadBg.tf, "队长提醒", 0, 55, tHeadBg.Depth + 1, 20);

                    tHeadT.SetOutline(0x199bcdff, 1, 1);
                    mTeamGirls[0].tMingzhong = RgCreator.CreateText(tHeadBg.tf, "[2eabed]团队命中:[-][5fb15d]" + TeamMingzhong() + "%[-]", 0, 20, tHeadBg.Depth + 1, 18, UIWidget.Pivot.Left);
                    mTeamGirls[0].tShanbi = RgCreator.CreateText(tHeadBg.tf, "[2eabed]团队闪避:[-][5fb15d]" + TeamShanbi() + "%[-]", -170, 20, tHeadBg.Depth + 1, 18, UIWidget.Pivot.Left);
                    mTeamGirls[0].tFangyu = RgCreator.CreateText(tHeadBg.tf, "[2eabed]团队防御:[-][5fb15d]+" + TeamFangyu() + "[-]", -170, -3, tHeadBg.Depth + 1, 18, UIWidget.Pivot.Left);


                    mTeamGirls[0].tSkillDesc = RgCreator.CreateText(tHeadBg.tf, "[2eabed]队长技能:[-][5fb15d]" + mTeamGirls[0].mbattledata.mcdata.leaderdes + "[-]", -170, -40, tHeadBg.Depth + 1, 18, UIWidget.Pivot.TopLeft);
                    mTeamGirls[0].tSkillDesc.SetMaxWidth(340);
                    // ShowProDesc gets the leader's type and nature and returns the percentage
                    // printed on the line below.
                    int proNum = mTeamGirls[0].ShowProDesc(mTeamGirls[0].mbattledata.mcdata.type, mTeamGirls[0].mbattledata.mdata.nature.ToString(), this);

                    mTeamGirls[0].tProDesc = RgCreator.CreateText(tHeadBg.tf, "[2eabed]克制目标:[-][5fb15d]" + proNum + "%[-]", -170, -26, tHeadBg.Depth + 2, 18, UIWidget.Pivot.Left);

                    // The enemy's actor is created with mWinkTasks passed by ref, so the animation
                    // task it starts is tracked there and stopped in Dispose.
                    mSendMonsters[0].mActor = UtilUI.CreateStaticActor(mTeamMsgCont.tf, -50, 0, tBattleBg.Depth + 1, null, ref mWinkTasks, UtilG.ConvertToInt32(mSendMonsters[0].mdata.acter), 2);
                    mSendMonsters[0].mActor.SetScale(0.5f);

                    var tNameBg = RgCreator.CreateSprite(mTeamMsgCont, "externalNGUI/Atlas/Names/Names", mSendMonsters[0].mgirldata.nameicon, 300, -50, tBattleBg.Depth + 2, UIWidget.Pivot.Right);


                    var groupFormBtn = RgCreator.CreateSprite(mTeamMsgCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", 430, -175, tBattleBg.Depth + 1);
                    var tFormTxt = RgCreator.CreateText(groupFormBtn.tf, "队形调整", 0, 0, groupFormBtn.Depth + 1, 24);
                    tFormTxt.SetOutline(0x1b71abff, 1, 1);
                    groupFormBtn.GetEventLis().onClick += (go) =>
                        {
                            OpenTeam();
                        };

                    var sendAtkBtn = RgCreator.CreateSprite(mTeamMsgCont, "internalNGUI/Atlas/Base2/Base2", "battle2_startbtn", 430, -260, tBattleBg.Depth + 1);
                    RgLabel tStartTxt;
                    // In AnLei mode, or when asking a friend, the button shows only the label.
                    // Otherwise it also shows the bread cost from mNowE.cost, and the label shifts
                    // right to make room.
                    if (mIsAnLei || (UMain.mr.uHomeInfo != null && UMain.mr.uHomeInfo.IsAskFriend))
                    {
                        tStartTxt = RgCreator.CreateText(sendAtkBtn.tf, "开始战斗", 0, 0, sendAtkBtn.Depth + 1, 30);
                    }
                    else
                    {
                        tStartTxt = RgCreator.CreateText(sendAtkBtn.tf, "开始战斗", 50, 0, sendAtkBtn.Depth + 1, 25);
                        var mbdBg = RgCreator.CreateSprite(sendAtkBtn.tf, "internalNGUI/Atlas/Base5/Base5", "mbd", -50, 0, sendAtkBtn.Depth + 1);
                        var mbdSp = RgCreator.CreateSprite(mbdBg.tf, "externalNGUI/Atlas/Item/Item", "bread", -20, 0, mbdBg.Depth + 1);
                        var mbdTxt = RgCreator.CreateText(mbdBg.tf, "×" + mNowE.cost, 20, -2, mbdBg.Depth + 2, 20);
                        mbdTxt.SetColor(0xf0739bff);
                        mbdSp.SetScale(0.7f);
                    }

                    tStartTxt.SetOutline(0xac4451ff, 2, 2);
                    sendAtkBtn.GetEventLis().onClick += (go) =>
                        {
                            // The bread check is skipped only when asking a friend; if mBreadNum
                            // is below the cost, a prompt is shown and the battle does not start.
                            if (mBreadNum < UtilG.ConvertToInt32(mNowE.cost) && !(UMain.mr.uHomeInfo != null && UMain.mr.uHomeInfo.IsAskFriend))
                            {
                                UWinTool.ShowTextPrompt(UMain.mr, "面包不足，请返回学园生产");
                                return;
                            }
                            MazeMgr.inst.SetClickBtn(true);
                            SureToStartBattle();

                        };

                    var backBtn = RgCreator.CreateSprite(mTeamMsgCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", -475, -275, tBattleBg.Depth + 1);
                    var backTxt = RgCreator.CreateText(backBtn.tf, "返 回", 0, 0, backBtn.Depth + 1, 25);
                    backTxt.SetOutline(0x1b71abff, 1, 1);
                    backBtn.GetEventLis().onClick += (go) =>
                        {
                            // Going back hands control to MazeMgr and sets isBattleOver, which
                            // SureToStartBattle checks before it sends anything.
                            MazeMgr.inst.BattleWinBack(false);
                            isBattleOver = true;
                        };
                }, true);
        }

        /// <summary>
        /// 计算团队命中率，当团队中有多个人物，则其余玩家10%，队长技能加成
        /// </summary>
        public int TeamMingzhong()
        {
            float myteam = 0f;//我方团队
            float enemy = 0f;//敌方团队
            myteam = mTeamGirls[0].mbattledata.mBaseMingzhong;
            if (mTeamGirls.Length > 1)//队长
            {
                float _leadernum = 1f;
                // Only this leader id adds leadernum percent to the multiplier; any other id keeps
                // it at 1.
                if (mTeamGirls[0].mbattledata.mcdata.leaderid == "2019")//队长技能
                {
                    _leadernum += UtilG.ConvertToFloat(mTeamGirls[0].mbattledata.mcdata.leadernum) / 100;
                }
                for (int i = 1; i < mTeamGirls.Length; i++)
                {
                    myteam += mTeamGirls[i].mbattledata.mBaseMingzhong * 0.1f * _leadernum;
                }
            }
            // The enemy's dodge is pooled the same way, with its own leader id check.
            enemy = mSendMonsters[0].mBaseShanbi;
            if (mSendMonsters.Count > 1)//队长
            {
                float _leadernum = 1f;
                if (mSendMonsters[0].mdata.leaderid == "2018")//队长技能
                {
                    _leadernum += UtilG.ConvertToFloat(mSendMonsters[0].mdata.leadernum) / 100;
                }
                for (int i = 1; i < mSendMonsters.Count; i++)
                {
                    enemy += mSendMonsters[i].mBaseShanbi * 0.1f * _leadernum;
                }
            }
            // Hit% = mine / (mine + enemy) * 100, truncated. With 112 against an enemy dodge of
            // 40, that is 112/152 = 73.
            return (int)((myteam / (myteam + enemy)) * 100);
        }

        /// <summary>
        /// 计算团队闪避率，当团队中有多个人物，则其余玩家10%，队长技能加成
        /// </summary>
        public int TeamShanbi()
        {
            float myteam = 0f;//我方团队
            float enemy = 0f;//敌方团队
            // Here myteam holds the enemy side and enemy holds our side, so the names are reversed
            // compared with TeamMingzhong.
            myteam = mSendMonsters[0].mBaseMingzhong;
            if (mSendMonsters.Count > 1)//队长
            {
                float _leadernum = 1f;
                if (mSendMonsters[0].mdata.leaderid == "2019")//队长技能
                {
                    _leadernum += UtilG.ConvertToFloat(mSendMonsters[0].mdata.leadernum) / 100;
                }
                for (int i = 1; i < mSendMonsters.Count; i++)
                {
                    myteam += mSendMonsters[i].mBaseMingzhong * 0.1f * _leadernum;
                }
            }
            enemy = mTeamGirls[0].mbattledata.mBaseShanbi;
            if (mTeamGirls.Length > 1)//队长
            {
                float _leadernum = 1f;
                if (mTeamGirls[0].mbattledata.mcdata.leaderid == "2018")//队长技能
                {
                    _leadernum += UtilG.ConvertToFloat(mTeamGirls[0].mbattledata.mcdata.leadernum) / 100;
                }
                for (int i = 1; i < mTeamGirls.Length; i++)
                {
                    enemy += mTeamGirls[i].mbattledata.mBaseShanbi * 0.1f * _leadernum;
                }
            }
            // Our dodge% is 100 minus the enemy's hit%. For enemy hit 80 against our dodge 20,
            // 80/100*100 = 80, so this returns 20.
            return 100 - (int)((myteam / (myteam + enemy)) * 100);
        }

        /// <summary>
        /// 计算团队防御
        /// </summary>
        public int TeamFangyu()
        {
            float num = 0f;
            num = mTeamGirls[0].mbattledata.mBaseFangyu;
            if (mTeamGirls.Length > 1)//队长
            {
                float _leadernum = 1f;
                if (mTeamGirls[0].mbattledata.mcdata.leaderid == "2016")//队长技能
                {
                    // Example: leader 50, members 30 and 20, leadernum "10" gives 1.1; the total
                    // is 50 + 3.3 + 2.2 = 55.5, returned as 55.
                    _leadernum += UtilG.ConvertToFloat(mTeamGirls[0].mbattledata.mcdata.leadernum) / 100;
                }
                for (int i = 1; i < mTeamGirls.Length; i++)
                {
                    num += mTeamGirls[i].mbattledata.mBaseFangyu * 0.1f * _leadernum;
                }
            }
            return (int)num;
        }

        /// <summary>
        /// Does a linear search of the actor table, comparing each numeric ID's string form with
        /// id; returns the first match, or null when none matches.
        /// </summary>
        public CONFIG_ACTER GetActerDataByID(string id)
        {
            foreach (var _arc in TableMgr.inst.TalkActorArray.items)
            {
                if (_arc.ID.ToString() == id)
                {
                    return _arc;
                }
            }
            return null;
        }

        /// <summary>
        /// The flag set here decides the start button's layout and which request SureToStartBattle
        /// sends.
        /// </summary>
        public void SetBattleIsAnLei(bool isAnLei)
        {
            mIsAnLei = isAnLei;
        }

        /// <summary>
        /// Runs only while isBattleOver is true and clears it at once, so repeated clicks send one
        /// request until something sets it again.
        /// </summary>
        public void SureToStartBattle()
        {
            if (isBattleOver)
            {
                if (MazeMgr.inst.mIsMazeStart)
                {
                    MazeMgr.inst.CantInput();
                }
                isBattleOver = false;
                // The fighter list is rebuilt from mTeamGirls in their current order, so changes
                // made on the team screen are what get sent.
                mMagicGirlsList.Clear();
                for (int i = 0; i < mTeamGirls.Length; i++)
                {
                    mMagicGirlsList.Add(new MagicGirlsForFight(mTeamGirls[i].mbattledata.mNetData));
                }
                // Ids are joined with commas and the trailing comma is cut: ids 5 and 7 give
                // "5,7," then "5,7". An empty team sends an empty d.
                string _ids = string.Empty;
                if (mMagicGirlsList != null)
                {
                    for (int i = 0; i < mMagicGirlsList.Count; i++)
                    {
                        _ids += mMagicGirlsList[i].mid + ",";
                    }
                }
                if (!string.IsNullOrEmpty(_ids))
                {
                    _ids = _ids.Substring(0, _ids.Length - 1);
                }
                isShowingItem = false;
                isShowingTeam = false;

                RefreshGirlsAtk(mMagicGirlsList);
                // Friend mode sends friend and board ids. AnLei picks k14 or j14 by battle form.
                // Otherwise k1 or j1 is sent with the current event grid's x,y in b.
                if (MazeMgr.inst.mIsFriend)
                {
                    RgNetwork.SendHttp(mRt, "action", "&key=i12&fid=" + Dt.inst.dFhome.fid + "&a=" + UMain.mr.uWinFriendHome.mBid + "&d=" + _ids);
                }
                else if (mIsAnLei)
                {
                    if (BattleMgr.inst.mBattleForm == BattleMgr.BattleForm.Battle)
                    {
                        RgNetwork.SendHttp(mRt, "action", "&key=k14&d=" + _ids);
                    }
                    else
                    {
                        RgNetwork.SendHttp(mRt, "action", "&key=j14&d=" + _ids);
                    }

                }
                else
                {
                    if (BattleMgr.inst.mBattleForm == BattleMgr.BattleForm.Battle)
                    {
                        RgNetwork.SendHttp(mRt, "action", "&key=k1&b=" + MazeMgr.inst.mNowEventGrid.mCoordinate.x + "," + MazeMgr.inst.mNowEventGrid.mCoordinate.y + "&d=" + _ids);
                    }
                    else
                    {
                        RgNetwork.SendHttp(mRt, "action", "&key=j1&b=" + MazeMgr.inst.mNowEventGrid.mCoordinate.x + "," + MazeMgr.inst.mNowEventGrid.mCoordinate.y + "&d=" + _ids);
                    }

                }
            }
        }

        /// <summary>
        /// Toggles the team list: each member container slides to x 430 (shown) or 1000 (hidden),
        /// with durations of 0.3, 0.4 … seconds so they arrive one after another.
        /// </summary>
        public void OpenTeam()
        {
            if (!isShowingTeam)
            {
                for (int i = 0; i < mTeamGirls.Length; i++)
                {
                    mTeamGirls[i].mCont.SetTweenTowardPos(430, mTeamGirls[i].mCont.Y, 0.3f + i * 0.1f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    // The flag is set inside the loop, so with no members it is never flipped.
                    isShowingTeam = true;
                }
            }
            else
            {
                for (int i = 0; i < mTeamGirls.Length; i++)
                {
                    mTeamGirls[i].mCont.SetTweenTowardPos(1000, mTeamGirls[i].mCont.Y, 0.3f + i * 0.1f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    isShowingTeam = false;
                }
            }
        }

        /// <summary>
        /// Releases what this window holds: subscriptions, containers, the result effect, wink
        /// tasks and the bread task. Each step checks for null first, so it can run on a partly
        /// built window.
        /// </summary>
        public void Dispose()
        {
            if (mBattleEndSub != null)
            {
                mBattleEndSub.Unsubscribe();
            }
            if (mResultCont != null)
            {
                mResultCont = UtilG.Destroy(mResultCont);
            }
            if (mWinCont != null)
            {
                mWinCont = UtilG.Destroy(mWinCont);
            }
            if (eForResult != null)
            {
                EffectMgr.inst.DestroyEffect(eForResult);
            }
            if (mBattleEndSub != null)
            {
                mBattleEndSub.Unsubscribe();
            }
            if (mChooseEndSub != null)
            {
                mChooseEndSub.Unsubscribe();
            }
            if (mWinkTasks != null)
            {
                TalkMgr.inst.StopWinkTask(mWinkTasks);
            }
            if (mLeaderWinkTasks != null)
            {
                TalkMgr.inst.StopWinkTask(mLeaderWinkTasks);
            }
            if (mGetBreadTask != null)
            {
                TaskManager.inst.StopTask(mGetBreadTask);
                mGetBreadTask = null;
            }
        }
        /// <summary>
        /// 开始战斗手术时候 初始化
        /// </summary>
        public void InitEventBag(bool battleEnd)
        {
            if (mEventBagItems != null)
            {
                mEventBagItems.Clear();
                mEventBagItems = null;
            }
            mEventBagItems = new Dictionary<string, ItemsForMaze>();
            int index = 0;
            // Each ItemsForMaze keeps the same key as its mBagItems entry, which is how
            // PutEventBagItemsToBag matches them later.
            foreach (var item in mBagItems)
            {
                mEventBagItems.Add(item.Key, new ItemsForMaze(index, this, item.Value, false, battleEnd, item.Key));
                index++;
            }

        }

        /// <summary>
        /// 把背包中可丢弃选中取得的物品返还到背包中
        /// </summary>
        public void PutEventBagItemsToBag()
        {
            //把可丢弃背包中的物品放回到背包中
            foreach (var item in mEventBagItems)
            {
                // The count for this key is also copied into MazeMgr.mBreadNum, so the maze keeps
                // the same total.
                if (item.Key == "3002i")
                {
                    MazeMgr.inst.mBreadNum = item.Value.mBattleData.mNum;
                }

                // Items already in the bag are removed when their count drops to 0 or below, and
                // updated otherwise; new keys are added only with a positive count.
                if (mBagItems.ContainsKey(item.Key))
                {
                    //移除此物品
                    if (item.Value.mBattleData.mNum <= 0)
                    {
                        mBagItems.Remove(item.Key);
                    }
                    else
                    {
                        mBagItems[item.Key].mNum = item.Value.mBattleData.mNum;
                    }

                }
                else
                {
                    if (item.Value.mBattleData.mNum > 0)
                    {
                        mBagItems.Add(item.Key, new FightItem(item.Value.mBattleData.mid, item.Value.mBattleData.mNum, item.Value.mBattleData.mIsItem));
                    }
                }

            }
            // Both working dictionaries are cleared and nulled, so this must run after GetDropItem
            // has created them; the bag total is then recounted.
            mEventBagItems.Clear();
            mEventBagItems = null;
            mEventItems.Clear();
            mEventItems = null;
            RefreshNowBagHadNum();
        }

        /// <summary>
        /// Closes the window, releases its resources, tells mRt to drop this battle window, stops
        /// the battle music and restarts the weather sound.
        /// </summary>
        public override void CloseWin(GameObject _go)
        {
            base.CloseWin(_go);
            Dispose();
            mRt.RemoveWinBattle();
            if (mSoundTask != null)
            {
                TaskManager.inst.StopTask(mSoundTask);
                mSoundTask = null;
            }
            WeatherEffect.inst.StartSoundTask();
        }

        /// <summary>
        /// Does a linear search of the entrust table by id; returns null when none matches.
        /// </summary>
        public CONFIG_ENTRUST GetEntrustDataByID(int id)
        {
            foreach (var _entrust in TableMgr.inst.EntrustArray.items)
            {
                if (_entrust.id == id)
                {
                    return _entrust;
                }
            }
            return null;
        }

        /// <summary>
        /// Sums the counts of every stack in mBagItems into tNowBagHadNum, which the bag label in
        /// GetDropItem shows against Dt.inst.dChoose.n.
        /// </summary>
        public void RefreshNowBagHadNum()
        {
            int tTotalNum = 0;
            foreach (var _bag in mBagItems)
            {
                tTotalNum += _bag.Value.mNum;
            }
            tNowBagHadNum = tTotalNum;
        }

        /// <summary>
        /// Sums the working bag's counts and, if the end-of-battle label exists, shows it as
        /// "selected/limit".
        /// </summary>
        public void RefreshNowSelectNum()
        {
            int tTotalNum = 0;
            foreach (var _bag in mEventBagItems)
            {
                tTotalNum += _bag.Value.mBattleData.mNum;
            }
            tNowSelectNum = tTotalNum;
            if (tBattleEndBagNum != null)
            {
                tBattleEndBagNum.Text = tNowSelectNum + "/" + Dt.inst.dChoose.n;
            }
        }

        /// <summary>
        /// 第一步 
        /// 出现掉落信息
        /// </summary>
        public void GetDropItem()
        {
            // With no rewards, a prompt is shown and maze input is re-enabled, so the player is
            // not left locked.
            if (Dt.inst.dRewards.ks.Count == 0)
            {
                UWinTool.ShowTextPrompt(UMain.mr, "这间房屋已经什么都没有了");
                MazeMgr.inst.CanInput();
                return;
            }
            mGetSilver = false;
            mGetGold = false;
            // The container is parented to the battle window, so its own destruction in Dispose
            // also removes this one.
            mDropCont = RgCreator.CreateContainer(UMain.mr.uWinBattle.mWinCont, "mDropCont", 0, 0, 0);
            mDropCont.SetPanel().depth = 10;
            UtilUI.CreateCoverLayer(mDropCont, 0xff, 0.01f);
            var dropBg = RgCreator.CreateTexture(mDropCont, "externalNGUI/Textures/tc4", "tc4", 0, 0, mDropCont.Depth + 1);
            var msgBg = RgCreator.CreateTexture(dropBg.tf, "externalNGUI/Textures/maintip_listbot", "maintip_listbg", -11, 10, dropBg.Depth + 1);
            msgBg.SetWH(730, 380);

            var msgBotBg = RgCreator.CreateSprite(msgBg.tf, "internalNGUI/Atlas/Base2/Base2", "ishop_msgbot", 0, 0, msgBg.Depth + 1);
            msgBotBg.SetStyle(UIBasicSprite.Type.Sliced);
            msgBotBg.SetWH(710, 360);
            var tInfoLabel = RgCreator.CreateText(dropBg.tf, "废弃小屋", -9, 270, dropBg.Depth + 1, 35, UIWidget.Pivot.Center);
            tInfoLabel.SetColor(0x4381aaff);

            tMiddleBag = RgCreator.CreateText(msgBotBg.tf, "背包 " + tNowBagHadNum + "/" + Dt.inst.dChoose.n, 0, -10, msgBotBg.Depth + 1, 30);
            tMiddleBag.SetColor(0xa7805cff);
            var proDes1Img = RgCreator.CreateSprite(msgBotBg.tf, "internalNGUI/Atlas/Base5/Base5", "g5_1", 0, 90, msgBotBg.Depth + 1);
            // Two soft-clipped masks make horizontal scroll strips, one above for rewards and one
            // below for the bag. Each gets a nearly invisible drag background, so drags anywhere
            // in the strip scroll it.
            mHouseEventMask = UtilUI.CreateMask(mDropCont, new Vector3(-11, 100, 0), new Vector4(0, 0, 682, 155), mDropCont.SetPanel().depth + 1, UIDrawCall.Clipping.SoftClip);
            mHouseEventScroll = mHouseEventMask.parent.SetDragScrollView(UIScrollView.Movement.Horizontal, UIWidget.Pivot.Top, 5f, true);

            var dragBg1 = RgCreator.CreateSprite(mDropCont, "internalNGUI/Atlas/Base/Base", "bg_white", 0, 135, mHouseEventMask.Depth + 1);
            dragBg1.SetStyle(UIBasicSprite.Type.Sliced);
            dragBg1.SetWH(700, 155);
            dragBg1.SetAlpha(0.01f);
            dragBg1.SetDrag(mHouseEventScroll);

            var proDes2Img = RgCreator.CreateSprite(msgBotBg.tf, "internalNGUI/Atlas/Base5/Base5", "g5_2", 0, -100, msgBotBg.Depth + 1);
            proDes2Img.SetStyle(UIBasicSprite.Type.Sliced);
            proDes2Img.SetWH(688, 130);
            mHouseBagMask = UtilUI.CreateMask(mDropCont, new Vector3(-11, -90, 0), new Vector4(0, 0, 682, 155), mDropCont.SetPanel().depth + 1, UIDrawCall.Clipping.SoftClip);
            mHouseBagScroll = mHouseBagMask.parent.SetDragScrollView(UIScrollView.Movement.Horizontal, UIWidget.Pivot.Top, 5f, true);

            var dragBg2 = RgCreator.CreateSprite(mDropCont, "internalNGUI/Atlas/Base/Base", "bg_white", 0, -75, mHouseBagMask.Depth + 1);

            dragBg2.SetStyle(UIBasicSprite.Type.Sliced);
            dragBg2.SetWH(700, 155);
            dragBg2.SetAlpha(0.01f);
            dragBg2.SetDrag(mHouseBagScroll);
            // The working bag copy is built before the rewards, so both strips start from current
            // counts.
            InitEventBag(false);
            if (mEventItems != null)
            {
                mEventItems.Clear();
                mEventItems = null;
            }
            mEventItems = new Dictionary<string, ItemsForMaze>();
            // Reward keys are the id plus "r" when t is 1, and "i" otherwise: id 5 with t = 1
            // gives "5r". Two rewards with the same key would make Dictionary.Add throw.
            for (int i = 0; i < Dt.inst.dRewards.ks.Count; i++)
            {
                string _iKey = string.Empty;
                if (Dt.inst.dRewards.ks[i].t == 1)
                {
                    _iKey = Dt.inst.dRewards.ks[i].i + "r";
                }
                else
                {
                    _iKey = Dt.inst.dRewards.ks[i].i + "i";
                }
                mEventItems.Add(_iKey, new ItemsForMaze(i, this, Dt.inst.dRewards.ks[i], _iKey));
            }

            // Closing goes through EmptyLeave, and the bottom button through GetAll; both are
            // defined outside this section.
            var cancelBtn = RgCreator.CreateSprite(dropBg.tf, "internalNGUI/Atlas/Base4/Base4", "maintip_close", 364, 258, dropBg.Depth + 1);
            cancelBtn.GetEventLis().onClick += (go) =>
                {
                    EmptyLeave();
                };
            var getAllItemBtnBg = RgCreator.CreateSprite(dropBg.tf, "internalNGUI/Atlas/Base3/Base3", "maze_btnr", 0, -230, dropBg.Depth + 1);
            getAllItemBtnBg.SetStyle(UIBasicSprite.Type.Sliced);
            getAllItemBtnBg.SetWH(180, 67);
            var txt = RgCreator.CreateText(getAllItemBtnBg.tf, "全部收取", 0, 0, getAllItemBtnBg.Depth + 1, 25);
            txt.SetOutline(0xac4451ff, 2, 2);
            getAllItemBtnBg.GetEventLis().onClick += (go) =>
                {
                    GetAll();
                };
        }

        /// <summary>
        /// Restores maze input and destroys the drop container once it is finished.
        /// </summary>
        public void UpdateDropItem()
        {
            MazeMgr.inst.CanInput();
            mDropCont = UtilG.Destroy(mDropCont);
        }
    }
}
