/*
 * Turns one girl record from the server into battle stats. The constructor copies the ids, level,
 * intimacy and training string, then looks up the girl row and the clothes row. The skill lookup
 * and the base stats need the clothes row. Level-scaled attack, HP and speed come from the clothes
 * row through BattleMgr, intimacy adds per-level bonuses from the girl row, and each positive
 * training slot adds BattleMgr.GetIntensifyValue to one stat. Fields such as matk are not computed
 * here.
 */
using System;

namespace com.rg.RgOne 
{
    public class MagicGirlsForFight
    {
        public int mid;//表中的ID
        public obdelin.CONFIG_MAGICGIRL mdata;
        public int cid;//表中的ID
        public obdelin.CONFIG_CLOTHES mcdata;
        public string tmsg;
        public float mBaseAtk;//以下各种值都是加了特训之后的
        public float mBaseHp;
        public float mBaseSpd;
        public float mBaseBaoji;
        public float mBaseShanbi;
        public float mBaseMingzhong;
        public float mBaseFangyu;
        public float mBaseBaojiShanghai;

        public float matk;//仅仅只是基础值
        public float mHp;
        public float mSpd;
        public float mBaoji;
        public float mShanbi;
        public float mMingzhong;
        public float mFangyu;
        public int qinmidulv;

        public int lv;//等级
        public RDChoose.Gs mNetData;//后台传过来的数据
        public string mSkillName;//技能名称
        public MagicGirlsForFight (RDChoose.Gs netdata)
        {
            // From the record, i is the girl id, t the clothes id, l the level, b the intimacy
            // level and p the training string.
            mid = netdata.i;
            cid = netdata.t;
            lv = netdata.l;
            tmsg = netdata.p;

            qinmidulv = netdata.b;
            mNetData = netdata;//存下数据
            GetMagicGirlDataByID ();
            GetClothDataByID ();
            // A clothes id with no row leaves mcdata null: no skill and no clothes stats.
            if (mcdata != null)
                GetSkillDataByID ();
            if (netdata != null && mcdata != null)
            {
                mBaseAtk = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (netdata.l, mcdata.atks));
                mBaseHp = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (netdata.l, mcdata.hps));
                mBaseSpd = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (netdata.l, mcdata.speeds));
                mBaseBaoji = UtilG.ConvertToFloat (mcdata.baoji);
                mBaseShanbi = UtilG.ConvertToFloat (mcdata.shanbi);
                mBaseMingzhong = UtilG.ConvertToFloat (mcdata.mingzhong);
                mBaseFangyu = UtilG.ConvertToFloat (mcdata.fangyu);
            }
            if (qinmidulv > 0)
            {
                // Intimacy bonuses index comma lists by level minus one, so they need the girl
                // row: level 3 reads the third entry.
                mBaseAtk = mBaseAtk + UtilG.ConvertToFloat (mdata.atk.Split (new char[] { ',' }) [qinmidulv - 1]);
                mBaseHp = mBaseHp + UtilG.ConvertToFloat (mdata.hp.Split (new char[] { ',' }) [qinmidulv - 1]);
                mBaseSpd = mBaseSpd + UtilG.ConvertToFloat (mdata.speed.Split (new char[] { ',' }) [qinmidulv - 1]);
            }
            // Training is skipped for an empty string and for the string of eight zeros.
            if (!string.IsNullOrEmpty (tmsg) && tmsg != "0,0,0,0,0,0,0,0")
            {
                // 1,5,2,0,1,3,4,0
                string[] strArray = tmsg.Split (new char[] { ',' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    int value = UtilG.ConvertToInt32 (strArray [i]);
                    if (value > 0)
                    {
                        // Slots map in order to mBaseAtk, mBaseFangyu, mBaseHp, mBaseShanbi,
                        // mBaseMingzhong, mBaseBaoji, mBaseBaojiShanghai and mBaseSpd, and slot
                        // index plus one is passed as the type. In 1,5,2,0,1,3,4,0, mBaseAtk gets
                        // GetIntensifyValue(1, 1) and mBaseFangyu gets GetIntensifyValue(2, 5).
                        // Zero slots add nothing, and slots past the eighth are ignored.
                        switch (i)
                        {
						case 0:
							this.mBaseAtk += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 1:
							this.mBaseFangyu += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 2:
							this.mBaseHp += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 3:
							this.mBaseShanbi += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 4:
							this.mBaseMingzhong += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 5:
							this.mBaseBaoji += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 6:
							this.mBaseBaojiShanghai += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
						case 7:
							this.mBaseSpd += BattleMgr.inst.GetIntensifyValue (i + 1, value);
							break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A linear search by girl id; mdata stays null if no row matches.
        /// </summary>
        public void GetMagicGirlDataByID ()
        {
            foreach (obdelin.CONFIG_MAGICGIRL data in TableMgr.inst.MagicGirlArray.items)
            {
                if (data.ID == mid)
                {
                    mdata = data;
                    break;
                }
            }
        }

        public void GetClothDataByID ()
        {
            foreach (obdelin.CONFIG_CLOTHES data in TableMgr.inst.ClothesArray.items)
            {
                if (data.id == cid)
                {
                    mcdata = data;
                    break;
                }
            }
        }

        public void GetSkillDataByID ()
        {
            foreach (obdelin.CONFIG_SKILL data in TableMgr.inst.SkillArray.items)
            {
                // The skill id is the entry at index lv of the clothes row's '|' list, so level 0
                // takes the first entry. A level past the end of the list throws.
                if (data.id.ToString () == mcdata.skills.Split (new char[] { '|' }) [lv])
                {
                    mSkillName = data.flybig;
                    break;
                }
            }

        }
    }
}
