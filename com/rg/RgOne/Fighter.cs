/*
 * Represents one battle participant, built either from a hero (MagicGirlsForFight) or from a
 * monster (FightMonster). It holds combat stats, the status fields that Buff writes (stun, attack
 * decrease, speed up, inspire) and its card widgets under BattleMgr's card slots. Each frame, Tick
 * advances mTime by speed times frame time and drives a looping timeline bar and card pulse,
 * unless the fighter is stunned or in an energy fight. Hero cards start the energy skill on click
 * through Bisha once shared energy is full, and ShowHuo marks that readiness. Skills run through
 * the SkillController made in each constructor; Dispose freezes the fighter and releases that
 * controller.
 */
using System;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The side of a fighter. Buff uses it to choose per-side BattleMgr slots, team lists and icon
    /// positions.
    /// </summary>
    public enum FighterType
    {
        MagicGirl,
        Enemy,
    }

    public class Fighter
    {
        public int mClothesID;
        public int mGirlID;
        public int mMonsterID;

        public obdelin.CONFIG_CLOTHES mData;
        public obdelin.CONFIG_MAGICGIRL mGirlData;
        public obdelin.CONFIG_MONSTER mMonsterData;

        public string mFighterName;
        public float mSpeed;
        public SkillController mSkillController;
        public float mTime;
        public int mLv;

        public float mAllAtk;
        public float baoji;
        public float shanbi;
        public float mingzhong;
        public float fangyu;
        public FighterType mType;

        /// <summary>
        /// Set by stun buffs and by Dispose. While true, Tick advances neither mTime nor the
        /// timeline bar.
        /// </summary>
        public bool mIsStun;
        public int mDecreaseAtk;
        /// <summary>
        /// Added to mSpeed in Tick. Buff.SpeedUp sets it to at least 0.1, and BuffEnd sets it back
        /// to 0.
        /// </summary>
        public float mSpeedUp;
        public RgSprite mCard;

        private float mTimeLineWidth;
        public bool mIsCanAttack = true;
        public int mInspireAtk;
        public RgSprite mMonster;
        public Vector3 mSpawnPos;
        public int mIndex;
        public RgSprite mFighterEye;
        public RgSprite mFighterMouth;
        public ITask mReviveFaceTask;
        public bool isEnergyFight;

        public FightMonster mFm;
        public MagicGirlsForFight mMg;
        public Effect mReadyEnergyEffect;
        public RgSprite mFaceIcon;
        /// <summary>
        /// Seconds a face icon stays before Tick destroys it. It is reset to 1 after each removal.
        /// </summary>
        private float mFaceIconCD = 1f;

        /// <summary>
        /// Builds a hero fighter. The skill controller gets false here, where the enemy constructor
        /// passes true.
        /// </summary>
        public Fighter(MagicGirlsForFight mg, int index)
        {
            mMg = mg;
            mType = FighterType.MagicGirl;
            mClothesID = mg.cid;
            mData = mg.mcdata;
            mGirlID = mg.mid;
            mGirlData = mg.mdata;
            mLv = mg.lv;
            mAllAtk = mg.matk;
            baoji = mg.mBaoji;
            shanbi = mg.mShanbi;
            mingzhong = mg.mMingzhong;
            fangyu = mg.mFangyu;

            mFighterName = BattleMgr.inst.GetLvBattleData(mg.lv, mData.names);
            mSpeed = mg.mSpd;
            mSkillController = new SkillController(this, false);
            mIndex = index;
            mTimeLineWidth = BattleMgr.inst.mTimeLine.Width;

            int depth = BattleMgr.inst.mTimeLine.Depth;
            // While the first-play flag in PlayerPrefs is still 0, the head comes from a bundled
            // atlas. After that, it comes from an external atlas chosen by the clothes' iconteam.
            if (PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0) == 0)
            {
                mCard = RgCreator.CreateSprite(BattleMgr.inst.mCardBgList[index].tf,
                   "internalNGUI/Atlas/FirstPlayBase/FirstPlayBase",
                   mData.smallhead,
                   0,
                   4,
                   depth + 2,
                   UIWidget.Pivot.Bottom);
            }
            else 
            {
                mCard = RgCreator.CreateSprite(BattleMgr.inst.mCardBgList[index].tf,
                  "externalNGUI/Atlas/Head/Head" + mData.iconteam,
                  mData.smallhead,
                  0,
                  4,
                  depth + 2,
                  UIWidget.Pivot.Bottom);
            }
            
            mCard.SetScale(0.6f);
            // Clicking the card tries the energy skill. Bisha ignores the click until shared
            // energy is full.
            mCard.GetEventLis(true, false, true).onClick += (go) =>
            {
                Bisha();
            };
            // A sliced background and a horizontally filled bar on top of it form the card's
            // timeline bar. Tick sets its fill amount.
            RgSprite timeBg = RgCreator.CreateSprite(BattleMgr.inst.mCardBgList[index].tf,
                   "internalNGUI/Atlas/Base3/Base3",
                   "fight_22",
                   0,
                   0,
                   BattleMgr.inst.mCardBgList[index].Depth + 1,
                   UIWidget.Pivot.Top);

            timeBg.SetStyle(UIBasicSprite.Type.Sliced);
            timeBg.SetWH(104f, 28f);
            timeBg.SetScale(0.8f);

            mTimeCD = RgCreator.CreateSprite(timeBg.tf,
                "internalNGUI/Atlas/Base3/Base3",
                "fight_21",
                0,
                -4.8f,
                timeBg.Depth + 1,
                UIWidget.Pivot.Top);
            mTimeCD.SetStyle(UIBasicSprite.Type.Filled);
            mTimeCD.SetWH(95, 18);
            mTimeCD.SetFillAmountDir(UIBasicSprite.FillDirection.Horizontal);
            mTimeCD.SetFillAmount(0);
            // Called last because it reads mGirlData and mIndex, which are assigned above.
            SetEffectCustomName();
        }

        public Fighter(FightMonster enemy, int index)
        {
            mFm = enemy;
            mType = FighterType.Enemy;
            mMonsterData = enemy.mdata;
            mMonsterID = mMonsterData.id;
            mGirlData = enemy.mgirldata;

            mLv = enemy.mlv;
            mFighterName = enemy.mgirldata.name;
            mSpeed = enemy.mSpd;
            mIndex = index;
            mAllAtk = enemy.matk;
            baoji = enemy.mBaoji;
            shanbi = enemy.mShanbi;
            mingzhong = enemy.mMingzhong;
            fangyu = enemy.mFangyu;

            mSkillController = new SkillController(this, true);
            // Only the monster at index 0 gets an on-screen actor sprite with a bobbing tween.
            // Other enemies appear only as cards.
            if (index == 0)
            {
                if (PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0) == 0)
                {
                    // The result is dereferenced without a check, so the monster's acter id must
                    // exist in the talk actor table.
                    var item = GetActerDataByID(mMonsterData.acter);
                    string idx;
                    // The "_stand" suffix is dropped to get the folder and atlas name, while the
                    // full route stays the sprite name. For example, a route "X_stand" gives the
                    // path "ActorTalk/X/X" with sprite "X_stand".
                    if (item.route.Contains("_stand"))
                    {
                        idx = item.route.Replace("_stand", string.Empty);
                    }
                    else
                    {
                        idx = item.route;
                    }

                    string path = "ActorTalk/" + idx + "/" + idx;
                    mMonster = RgCreator.CreateSprite(BattleMgr.inst.mWinCont,
                    "internalNGUI/Atlas/" + path,
                    item.route,
                    400,
                    -100,
                    2,
                    UIWidget.Pivot.Center);
                    TalkMgr.inst.GetDecorations(mMonster, path, item.decorations, item.flipf, item.position, false);
                    if (item.flip == "1")
                    {
                        mMonster.SetScale(new Vector3(-1f, 1f, 1f));
                    }
                    mMonster.SetScale(0.5f);
                    mSpawnPos = mMonster.tf.position;
                }
                else
                {
                    // int.Parse throws FormatException when acter is not an integer string.
                    mMonster = BattleMgr.inst.CreateLeaderActor(BattleMgr.inst.mWinCont,
                      400,
                     -100,
                      int.Parse(mMonsterData.acter),
                     out mFighterEye,
                     out mFighterMouth,
                     mMonsterData.relex,
                     true,
                     0.45f);
                    mSpawnPos = mMonster.tf.position;
                }
                mMonster.SetTweenPos(0, 15, 1, UITweener.Style.PingPong, UITweener.Method.EaseOut);
            }

            if (PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0) == 0)
            {
                mCard = RgCreator.CreateSprite(BattleMgr.inst.mECardBgList[index].tf,
                  "internalNGUI/Atlas/FirstPlayBase/FirstPlayBase",
                  mMonsterData.smallhead,
                  0,
                  4,
                  BattleMgr.inst.mECardBgList[index].Depth + 2,
                  UIWidget.Pivot.Bottom);
            }
            else
            {
                mCard = RgCreator.CreateSprite(BattleMgr.inst.mECardBgList[index].tf,
               "externalNGUI/Atlas/Head/Head" + mMonsterData.iconteam,
               mMonsterData.smallhead,
               0,
               4,
               BattleMgr.inst.mECardBgList[index].Depth + 2,
               UIWidget.Pivot.Bottom);
            }
            mCard.SetScale(0.6f);
            // 计时
            RgSprite timeBg = RgCreator.CreateSprite(BattleMgr.inst.mECardBgList[index].tf,
                    "internalNGUI/Atlas/Base3/Base3",
                    "fight_22",
                    0,
                    0,
                    BattleMgr.inst.mECardBgList[index].Depth + 1,
                    UIWidget.Pivot.Top);

            timeBg.SetStyle(UIBasicSprite.Type.Sliced);
            timeBg.SetWH(104f, 28f);
            timeBg.SetScale(0.8f);
            // The enemy bar is centred and placed lower (-14) than the hero bar, which uses a top
            // pivot at -4.8.
            mTimeCD = RgCreator.CreateSprite(timeBg.tf,
                "internalNGUI/Atlas/Base3/Base3",
                "fight_21",
                0,
                -14f,
                timeBg.Depth + 1,
                UIWidget.Pivot.Center);
            mTimeCD.SetStyle(UIBasicSprite.Type.Filled);
            mTimeCD.SetWH(95, 18);
            mTimeCD.SetFillAmountDir(UIBasicSprite.FillDirection.Horizontal);
            mTimeCD.SetFillAmount(0);
            // Enemies always use the big circle name, with no nature lookup.
            mEffectCustomName = "Shifa_fazhen_big";
        }

        public void Bisha()
        {
            // Energy is a single pool on BattleMgr, not per card, so any hero's card can use it.
            if (BattleMgr.inst.mFighterEnergy >= BattleMgr.inst.mMaxFighterEnergy)
            {
                BattleMgr.inst.RemoveFightGirlsEffect();

                // The card's own effect is removed before ClickEnergySkill runs.
                if (mEffect != null)
                {
                    EffectMgr.inst.DestroyEffect(mEffect, 0);
                }
                BattleMgr.inst.ClickEnergySkill(this);
            }
        }

        /// <summary>
        /// A linear scan that compares the numeric ID as text. It returns the first match, or null
        /// when there is none.
        /// </summary>
        public obdelin.CONFIG_ACTER GetActerDataByID(string id)
        {
            foreach (var data in TableMgr.inst.TalkActorArray.items)
            {
                if (data.ID.ToString() == id)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// A linear scan by id. It returns the first match, or null when there is none.
        /// </summary>
        public obdelin.CONFIG_CLOTHES GetClothesData(int id)
        {
            foreach (var data in TableMgr.inst.ClothesArray.items)
            {
                if (data.id == id)
                {
                    return data;
                }
            }
            return null;
        }
        private float viewTime;

        public void Tick()
        {
            if (mFaceIcon != null)
            {
                // The face icon countdown sits before the stun check, so an icon still expires
                // while the fighter is stunned.
                mFaceIconCD -= Time.deltaTime;
                if (mFaceIconCD <= 0f)
                {
                    mFaceIcon = UtilG.Destroy<RgSprite>(mFaceIcon);
                    mFaceIcon = null;
                    mFaceIconCD = 1f;
                }
            }
            if (mIsStun || isEnergyFight)
            {
                return;
            }
            // Dividing by (1 / deltaTime) is multiplying by deltaTime: speed 10, speedUp 0.5 and
            // dt 0.02 give 10.5 * 0.02 = 0.21 per frame. When dt is 0, 1/0 is infinity in float
            // and the step is 0.
            mTime += (mSpeed + mSpeedUp) / (1 / Time.deltaTime);

            viewTime += (mSpeed + mSpeedUp) / (1 / Time.deltaTime);
            // The view timer wraps to 0 and drops any overshoot. The card then pulses to scale
            // 0.65 over 0.2s and back to 0.6 over 0.1s, with the return tween added as a one-shot
            // callback.
            if (viewTime >= BattleMgr.TIME_LINE_MAX)
            {
                viewTime = 0;
                if (mCard != null)
                {
                    TweenScale twScale = mCard.SetTweenTowardScale(0.65f, 0.2f);
                    EventDelegate.Add(twScale.onFinished, () =>
                    {
                        mCard.SetTweenTowardScale(0.6f, 0.1f);
                    }, true);
                }
            }
            if (mTimeCD != null)
            {
                // The fill stays in [0, 1) because viewTime wraps at TIME_LINE_MAX.
                mTimeCD.SetFillAmount(viewTime / BattleMgr.TIME_LINE_MAX);
            }
        }

        private void SetEffectCustomName()
        {
            // Natures 1 to 4 map to their sub circle effects. Any other nature leaves the name
            // unset unless index 0 overrides it below.
            switch (mGirlData.nature)
            {
                case 1:
                    mEffectCustomName = "Shifa_fazhen_sub_shui";
                    break;
                case 2:
                    mEffectCustomName = "Shifa_fazhen_sub_huo";
                    break;
                case 3:
                    mEffectCustomName = "Shifa_fazhen_sub_feng";
                    break;
                case 4:
                    mEffectCustomName = "Shifa_fazhen_sub_di";
                    break;
                default:
                    break;
            }
            // The first hero always gets the big circle, whatever its nature.
            if (mIndex == 0)
            {
                mEffectCustomName = "Shifa_fazhen_big";
            }
        }

        /// <summary>
        /// Adds the "special ready" glow to a hero card once energy is full. It is never added
        /// twice while mReadyEnergyEffect is still set, and enemies never get it.
        /// </summary>
        public void ShowHuo()
        {
            if (mType == FighterType.MagicGirl)
            {
                if (mReadyEnergyEffect == null)
                {
                    if (BattleMgr.inst.mFighterEnergy >= BattleMgr.inst.mMaxFighterEnergy)
                    {
                        mReadyEnergyEffect = EffectMgr.inst.AddEffect(Vector3.zero, EffectType.SceneEffect, "Icon_out_effect", 0);
                        mReadyEnergyEffect.Go.transform.parent = mCard.tf;
                        // The glow is parented to the card and offset half a width left and half a
                        // height up from the card's local origin.
                        mReadyEnergyEffect.Go.transform.localPosition = new Vector3(-mCard.Width / 2, mCard.Height / 2, 0);
                    }
                }
            }

        }
        public string mEffectCustomName;
        public Effect mEffect;

        /// <summary>
        /// Only one face icon shows at a time. Further calls are ignored until Tick's one-second
        /// timer destroys the current icon.
        /// </summary>
        public void ChangeFaceIcon(int id, RgSprite npc, RgSprite face, TalkDirection dir)
        {
            if (npc == null || face == null)
            {
                return;
            }
            if (mFaceIcon == null)
            {
                mFaceIcon = TalkMgr.inst.GetFaceIcon(id, npc, face, dir, false);
            }
        }
        public RgSprite mTimeCD;
        public RgSprite mEnemyTimeCD;

        public void FlyOut()
        {
        }

        public void FlyIn()
        {
        }

        /// <summary>
        /// Hands the skill to this fighter's SkillController with the given attacker, target and
        /// energy flag.
        /// </summary>
        public void RunSkill(Fighter fighter, Fighter target, bool isEnergySkill)
        {
            mSkillController.RunSkill(fighter, target, isEnergySkill);
        }

        public void Dispose()
        {
            mTime = 0;
            // Setting stun makes Tick return early, freezing this fighter's timeline. Card and
            // actor sprites are not destroyed here.
            mIsStun = true;
            if (mReviveFaceTask != null)
                TaskManager.inst.StopTask(mReviveFaceTask);
            if (mSkillController != null)
            {
                mSkillController.Dispose();
            }
        }
    }
}
