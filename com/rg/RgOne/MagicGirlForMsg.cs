/*
 * Builds and updates one team-member card in the battle team panel, holding a MagicGirlsForFight
 * with a head texture and a property icon. Clicking a card that is not in slot 0 swaps its girl
 * with the leader's. Both cards get fresh fight data rebuilt from the other's network record, plus
 * new head and property sprites, and the leader card's text labels are refreshed. ShowProDesc
 * works out the leader's bonus percent against the first sent monster, using the rank and nature
 * tables.
 */
using System;
using UnityEngine;

namespace com.rg.RgOne 
{
    /// <summary>
    /// 玩家队伍魔法少女
    /// </summary>
    public class MagicGirlForMsg
    {
        public MagicGirlsForFight mbattledata;
        public RgTexture mHd;
        public RgContainer mCont;
        public RgLabel tSkillDesc;
        public RgLabel tProDesc;
        public RgLabel tMingzhong;
        public RgLabel tShanbi;
        public RgLabel tFangyu;
        public RgSprite tPro;
        public RgSprite mBg;

        public int mid;//在队伍中的ID
        public MagicGirlForMsg (int id, MagicGirlsForFight mdata, UWinBattle uWinBattle)
        {
            mbattledata = mdata;
            mid = id;
            int curLength = uWinBattle.mMagicGirlsList.Count;//魔法少女数量

            // Cards stack 90 apart downward from y 260, so id 2 sits at y 80.
            mCont = RgCreator.CreateContainer (uWinBattle.mTeamMsgCont, "mCont", 1000, 260 - id * 90);
            mBg = RgCreator.CreateSprite (mCont, "internalNGUI/Atlas/Base2/Base2", "battle2_cardbot", 0, 0, uWinBattle.tBattleBg.Depth + 1, UIWidget.Pivot.Center);
            mHd = RgCreator.CreateTexture (mBg.tf, "externalNGUI/Textures/MagicHead/" + mbattledata.mcdata.head, mbattledata.mcdata.head, 0, 0, mBg.Depth + 1, UIWidget.Pivot.Center);
            tPro = BattleMgr.inst.CreateProSprite (mCont.tf, mbattledata.mcdata.id, 100, 15, mHd.Depth + 1);
            tPro.SetScale (0.7f);
            if (id == 0)
            {
                //队长
                RgSprite tPt = RgCreator.CreateSprite (
                    mCont, "internalNGUI/Atlas/Base2/Base2", "battle2_first", -90, 0, mHd.Depth + 1, UIWidget.Pivot.Center);
            }

            // Every card gets this listener, but ChangeLeader returns at once for slot 0.
            mCont.GetEventLis ().onClick += (GameObject _go) =>
            {
                ChangeLeader (uWinBattle);
            };
        }
        /// <summary>
        /// A data-only instance with no widgets. ChangeLeader uses it to hold this card's old data
        /// during the swap.
        /// </summary>
        public MagicGirlForMsg (MagicGirlsForFight mdata)
        {
            mbattledata = mdata;
        }

        /// <summary>
        /// 左右交换队长
        /// </summary>
        public void ChangeLeader (UWinBattle uWinBattle)
        {
            if (mid == 0)
                return;
            // The leader card is read from mTeamGirls[0] before anything changes. mTempGirl keeps
            // this card's old data so the leader can receive it after this card is overwritten.
            MagicGirlForMsg tLeader = uWinBattle.mTeamGirls [0];

            uWinBattle.mTempGirl = new MagicGirlForMsg (mbattledata);

            // Both sides are rebuilt from the network records through new MagicGirlsForFight
            // objects, so stats are recomputed from the tables rather than moved.
            mbattledata = new MagicGirlsForFight (uWinBattle.mTeamGirls [0].mbattledata.mNetData);
            mHd = UtilG.Destroy (mHd);
            // Each old sprite is destroyed before its replacement is made. The new head is
            // parented to mCont, and the property icon goes under mBg at 95,0.
            mHd = RgCreator.CreateTexture (mCont, "externalNGUI/Textures/MagicHead/" + mbattledata.mcdata.head, mbattledata.mcdata.head, 0, 0, mBg.Depth + 1, UIWidget.Pivot.Center);
            tPro = UtilG.Destroy (tPro);
            tPro = BattleMgr.inst.CreateProSprite (mBg.tf, mbattledata.mcdata.id, 95, 0, mHd.Depth + 1);
            tPro.SetScale (0.7f);

            tLeader.mbattledata = new MagicGirlsForFight (uWinBattle.mTempGirl.mbattledata.mNetData);
            tLeader.mHd = UtilG.Destroy (tLeader.mHd);
            tLeader.mHd = RgCreator.CreateTexture (tLeader.mCont, "externalNGUI/Textures/MagicHead/" + tLeader.mbattledata.mcdata.head, tLeader.mbattledata.mcdata.head, 0, 0, tLeader.mBg.Depth + 1, UIWidget.Pivot.Center);
            tLeader.tPro = UtilG.Destroy (tLeader.tPro);
            tLeader.tPro = BattleMgr.inst.CreateProSprite (tLeader.mCont.tf, tLeader.mbattledata.mcdata.id, 95, 0, tLeader.mHd.Depth + 1);
            tLeader.tPro.SetScale (0.7f);

            // The constructors here never set the leader card's text labels, so they must already
            // be assigned on mTeamGirls[0] before a swap is clicked. mid and the leader badge stay
            // with the slot; only the girl data moves.
            tLeader.tSkillDesc.Text = "[2eabed]队长技能:[-][5fb15d]" + tLeader.mbattledata.mcdata.leaderdes + "[-]";
            tLeader.tProDesc.Text = "[2eabed]克制目标:[-][5fb15d]" + ShowProDesc (
                tLeader.mbattledata.mcdata.type, tLeader.mbattledata.mdata.nature.ToString (), uWinBattle) + "%[-]";
            tLeader.tMingzhong.Text = "[2eabed]团队命中:[-][5fb15d]" + uWinBattle.TeamMingzhong () + "%[-]";
            tLeader.tShanbi.Text = "[2eabed]团队闪避:[-][5fb15d]" + uWinBattle.TeamShanbi () + "%[-]";
            tLeader.tFangyu.Text = "[2eabed]团队防御:[-][5fb15d]+" + uWinBattle.TeamFangyu () + "[-]";
        }

        /// <summary>
        /// 队长技能描述的加成情况
        /// </summary>
        /// <returns>The pro desc.</returns>
        /// <param name="gtype">Gtype.</param>
        /// <param name="gnature">Gnature.</param>
        public int ShowProDesc (string gtype, string gnature, UWinBattle uWinBattle)
        {
            // Only the first sent monster is compared: its type against the rank row's lists, and
            // its girl nature against the nature row.
            string tType = uWinBattle.mSendMonsters [0].mdata.type.ToString ();
            string tNature = uWinBattle.mSendMonsters [0].mgirldata.nature.ToString ();
            obdelin.CONFIG_RANK tRankData = GetRankDataByType (gtype);
            float tNum = 0;
            if (!string.IsNullOrEmpty (tRankData.g))
            {
                string[] tType_Arr = tRankData.g.Split (new char[] { ',' });
                for (int j = 0; j < tType_Arr.Length; j++)
                {
                    if (tType_Arr [j] == tType)
                    {
                        // Each table number is a multiplier, so 1 is subtracted to get the bonus.
                        // Every matching list entry adds once, so duplicate entries add again:
                        // numg 1.3 with one match gives 0.3, returned as 30.
                        tNum += (UtilG.ConvertToFloat (tRankData.numg) - 1);
                    }
                }
            }
            if (!string.IsNullOrEmpty (tRankData.bg))
            {
                string[] tType_Arr = tRankData.bg.Split (new char[] { ',' });
                for (int j = 0; j < tType_Arr.Length; j++)
                {
                    if (tType_Arr [j] == tType)
                    {
                        tNum += (UtilG.ConvertToFloat (tRankData.numbg) - 1);
                    }
                }
            }

            obdelin.CONFIG_NATURE tNatureData = GetNatureDataByNature (gnature);
            // A nature match needs the whole field to equal the monster's nature; these fields are
            // not split into lists.
            if (!string.IsNullOrEmpty (tNatureData.g)
                && tNatureData.g == tNature)
            {
                tNum += (UtilG.ConvertToFloat (tNatureData.numg) - 1);
            }
            if (!string.IsNullOrEmpty (tNatureData.bg)
                && tNatureData.bg == tNature)
            {
                tNum += (UtilG.ConvertToFloat (tNatureData.numbg) - 1);
            }
            // Rounded, since a float sum such as 0.30000001 is a whole percent.
            return Mathf.RoundToInt (tNum * 100);
        }

        /// <summary>
        /// A linear search by id compared as a string, returning null when no row matches.
        /// </summary>
        public obdelin.CONFIG_RANK GetRankDataByType (string type)
        {
            foreach (obdelin.CONFIG_RANK data in TableMgr.inst.RankArray.items)
            {
                if (data.id.ToString () == type)
                {
                    return data;
                }
            }
            return null;
        }
        public obdelin.CONFIG_NATURE GetNatureDataByNature (string nature)
        {
            foreach (obdelin.CONFIG_NATURE data in TableMgr.inst.NatureArray.items)
            {
                if (data.id.ToString () == nature)
                {
                    return data;
                }
            }
            return null;
        }
    }
}
