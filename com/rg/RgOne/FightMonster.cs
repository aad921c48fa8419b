/*
 * Builds an enemy monster's battle stats from config tables. The constructor fixes the level, then
 * looks up the monster row. The skill and girl lookups both read that row, so GetMonsterDataByID
 * has to run first. Base attack, HP and speed come from per-level table strings through BattleMgr,
 * while mBaseBaoji, mBaseShanbi, mBaseMingzhong and mBaseFangyu are taken straight from the row.
 * An intimacy level above zero adds a per-level bonus from the girl row. The final-value fields
 * such as matk are not filled here.
 */
using System;
using UnityEngine;

namespace com.rg.RgOne 
{
    /// <summary>
    /// 敌人怪兽
    /// </summary>
    public class FightMonster
    {
        public int mid;//表中的ID
        public obdelin.CONFIG_MONSTER mdata;
        public obdelin.CONFIG_MAGICGIRL mgirldata;
        public int mlv;//级别
        public RgSprite mActor;//怪兽模型
        public RgContainer mMonsterCont;//怪兽容器

        public float mBaseAtk;//其他都是表中配置的
        public float mBaseHp;
        public float mBaseSpd;
        public float mBaseBaoji;
        public float mBaseShanbi;
        public float mBaseMingzhong;
        public float mBaseFangyu;

        public string mSkillName;//技能名称
        public int qinmidulvl;//亲密度等级
        public float matk;//真正的最终值
        public float mHp;
        public float mSpd;
        public float mBaoji;
        public float mShanbi;
        public float mMingzhong;
        public float mFangyu;

        public FightMonster (int id, obdelin.CONFIG_ENTRUST edata, int lvl, int qinlvl)
        {
            mid = id;
            // The level is never below the entrust row's star value: star 3 with lvl 1 gives level
            // 3.
            mlv = Mathf.Max (UtilG.ConvertToInt32 (edata.star), lvl);
            qinmidulvl = qinlvl;
            GetMonsterDataByID ();
            GetSkillDataByID ();
            GetGirlDataByID ();
            mBaseAtk = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (mlv, mdata.atks));
            mBaseHp = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (mlv, mdata.hps));
            mBaseSpd = UtilG.ConvertToFloat (BattleMgr.inst.GetLvBattleData (mlv, mdata.speeds));
            mBaseBaoji = UtilG.ConvertToFloat (mdata.baoji);
            mBaseShanbi = UtilG.ConvertToFloat (mdata.shanbi);
            mBaseMingzhong = UtilG.ConvertToFloat (mdata.mingzhong);
            mBaseFangyu = UtilG.ConvertToFloat (mdata.fangyu);
            if (qinlvl > 0)
            {
                // Intimacy bonuses are comma lists indexed by level minus one: with qinlvl 2 and
                // atk "5,10,20" the bonus is 10. A qinlvl past the end of the list throws.
                mBaseAtk += UtilG.ConvertToFloat (mgirldata.atk.Split (new char[] { ',' }) [qinlvl - 1]);
                mBaseHp += UtilG.ConvertToFloat (mgirldata.hp.Split (new char[] { ',' }) [qinlvl - 1]);
                mBaseSpd += UtilG.ConvertToFloat (mgirldata.speed.Split (new char[] { ',' }) [qinlvl - 1]);
            }
        }

        public void GetMonsterDataByID ()
        {
            foreach (obdelin.CONFIG_MONSTER data in TableMgr.inst.MonsterArray.items)
            {
                if (data.id == mid)
                {
                    mdata = data;
                    break;
                }
            }
        }

        public void GetSkillDataByID ()
        {
            foreach (obdelin.CONFIG_SKILL data in TableMgr.inst.SkillArray.items)
            {
                // The skill id is the entry at index mlv of the '|' list, so level 0 takes the
                // first entry: skills "101|102|103" at mlv 1 picks 102. Without a match,
                // mSkillName stays null.
                if (data.id.ToString () == mdata.skills.Split (new char[] { '|' }) [mlv])
                {
                    mSkillName = data.flybig;
                    break;
                }
            }

        }
        public void GetGirlDataByID ()
        {
            foreach (obdelin.CONFIG_MAGICGIRL data in TableMgr.inst.MagicGirlArray.items)
            {
                if (data.ID.ToString () == mdata.girlid)
                {
                    mgirldata = data;
                    break;
                }
            }
        }
    }
}
