/*
 * Runs timed status effects in battle. Each Buff links a caster (mFighter) and a target, and every
 * frame Tick re-applies the effect chosen by its config type, then ends the buff once elapsed time
 * reaches mMaxTime. Most effects write a value either onto the target fighter or into a per-side
 * slot on BattleMgr.inst. BuffEnd zeroes that same slot, destroys the timer icon, raises
 * "Battle:OnBuffEnd" and removes the buff from the list picked by the target's side. Damage and
 * healing over time are paid as "Battle:OnDamage" events, once per elapsed whole second.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.rg.RgOne
{
    public class Buff
    {
        public int mID;
        /// <summary>
        /// The caster. Its side decides which BattleMgr slot or team list Shield, Dedication,
        /// Fighting, Ill, Curse, SpeedUp and Inspire write to.
        /// </summary>
        public Fighter mFighter;
        /// <summary>
        /// The fighter the buff sits on. Its side picks the icon position, and also the buff list
        /// that BuffEnd removes this buff from.
        /// </summary>
        public Fighter mTarget;
        public obdelin.CONFIG_BUFF mBuffData;
        /// <summary>
        /// Duration in seconds. A value of -1 makes Tick apply the effect on one frame and then
        /// stop ticking.
        /// </summary>
        public float mMaxTime;
        /// <summary>
        /// The meaning depends on type: total damage or healing for types 1 and 9, stun length for
        /// 2, a speed factor for 7, and otherwise the value copied into the effect's slot.
        /// </summary>
        public int mBuffValue;
        /// <summary>
        /// Seconds elapsed, grown by Time.deltaTime in Tick only while the buff is running and not
        /// paused.
        /// </summary>
        private float mTempTime;
        /// <summary>
        /// Per-second DoT amounts already paid; they are summed to size the final payment.
        /// </summary>
        private List<int> mDotDamages;
        private List<int> mHotDamages;
        /// <summary>
        /// The next whole second at which a DoT or HoT payment is due. It starts at 1, so the first
        /// payment comes one second in.
        /// </summary>
        private int mSingleDotCount = 1;
        /// <summary>
        /// Once this is set, Tick returns at once and the buff does nothing more.
        /// </summary>
        private bool mBuffEnd;
        private Effect mBuffEffect;
        /// <summary>
        /// Timer icon on the blood bar. It stays null when the config has no icon name.
        /// </summary>
        private RgSprite mBuffIcon;

        public Buff(obdelin.CONFIG_BUFF data, int buffValue, Fighter target, Fighter fighter)
        {
            mBuffData = data;
            mID = data.id;
            mFighter = fighter;
            mTarget = target;
            mBuffValue = buffValue;
            mMaxTime = mBuffData.time;
            if (mBuffData.type == 2)
            {
                // Stun length is derived from buffValue rather than from the config time. A value
                // of 1000 gives 2 seconds. A value of 20 gives 0.04, which is raised to the 0.1
                // floor.
                mMaxTime = Mathf.Max(mBuffValue / 500f, 0.1f);
            }

            // The icon starts at the outer end of the blood bar: x -320 for a hero target, x 320
            // for an enemy. Its depth is 5 above the bar so it draws on top of it.
            switch (target.mType)
            {
                case FighterType.MagicGirl:
                    if (!string.IsNullOrEmpty(mBuffData.icon))
                    {
                        mBuffIcon = RgCreator.CreateSprite(BattleMgr.inst.tBloodBg.tf,
                        "internalNGUI/Atlas/Base5/Base5",
                        mBuffData.icon,
                        -320f,
                        -50f,
                        BattleMgr.inst.tBloodBg.Depth + 5,
                        UIWidget.Pivot.Center);
                    }
                    break;
                case FighterType.Enemy:
                    if (!string.IsNullOrEmpty(mBuffData.icon))
                    {
                        mBuffIcon = RgCreator.CreateSprite(BattleMgr.inst.tBloodBg.tf,
                        "internalNGUI/Atlas/Base5/Base5",
                        mBuffData.icon,
                        320f,
                        -50f,
                        BattleMgr.inst.tBloodBg.Depth + 5,
                        UIWidget.Pivot.Center);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only destroys the icon. It neither resets the effect's values nor removes the buff from
        /// BattleMgr's lists; BuffEnd does both.
        /// </summary>
        public void Dispose()
        {
            if (mBuffIcon != null)
            {
                mBuffIcon = UtilG.Destroy<RgSprite>(mBuffIcon);
            }
        }
        public void Tick()
        {
            // Pauses while the target's energy skill has stopped play, so elapsed time and
            // per-second payments don't advance during it.
            if (mBuffEnd || mTarget.mSkillController.mIsEnergySkillStop)
            {
                return;
            }
            mTempTime += Time.deltaTime;
            // The effect is re-applied on every frame, not once. A slot value that another buff's
            // BuffEnd zeroes is therefore written again on the next tick while this buff lives.
            switch (mBuffData.type)
            {
                case 1:
                    DotDamage();
                    break;
                case 2:
                    Stun();
                    break;
                case 3:
                    Decrease();
                    break;
                case 4:
                    Shield();
                    break;
                case (int)BuffType.Dedication:
                    Dedication();
                    break;
                case (int)BuffType.Fighting:
                    Fighting();
                    break;
                case 7:
                    SpeedUp();
                    break;
                case 8:
                    Inspire();
                    break;
                case 9:
                    HotDamage();
                    break;
                case 10:
                    Ill();
                    break;
                case 11:
                    Curse();
                    break;
                case 12:
                    Clean();
                    break;
                default:
                    break;
            }
            // The end check runs after the effect, so on the last frame the effect applies once
            // more and BuffEnd then undoes it. For a DoT, this is the frame that pays the
            // remainder.
            if (mMaxTime != -1)
            {
                if (mTempTime >= mMaxTime)
                {
                    BuffEnd();
                }
                else if (mBuffIcon != null)
                {
                    switch (mTarget.mType)
                    {
                        case FighterType.MagicGirl:
                            // The icon slides 280 units toward the middle over the duration. A
                            // hero-side icon moves from -320 to -40 and an enemy-side icon from
                            // 320 to 40. Halfway through, a hero icon sits at -320 + 0.5 * 280 =
                            // -180.
                            mBuffIcon.SetPos(-320 + (mTempTime / mMaxTime) * 280, -50);
                            break;
                        case FighterType.Enemy:
                            mBuffIcon.SetPos(320 - (mTempTime / mMaxTime) * 280, -50);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // With -1, the buff stops ticking here without calling BuffEnd. Its written
                // values, icon and list entry therefore stay as they are.
                mBuffEnd = true;
            }
        }

        /// <summary>
        /// buff结束
        /// </summary>
        public void BuffEnd()
        {
            // The flag is set first so Tick ignores this buff from now on.
            mBuffEnd = true;
            // Each case zeroes the slot that the matching effect method writes, using the same
            // side choice: the target for stun and attack decrease, the caster for the rest.
            switch (mBuffData.type)
            {
                case 2:
                    mTarget.mIsStun = false;
                    break;
                case 3:
                    mTarget.mDecreaseAtk = 0;
                    break;
                case 4:

                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            BattleMgr.inst.mShieldValue = 0;
                            break;
                        case FighterType.Enemy:
                            BattleMgr.inst.mEShieldValue = 0;
                            break;
                        default:
                            break;
                    }
                    break;

                case (int)BuffType.Dedication:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            BattleMgr.inst.mDedicationValue = 0;
                            break;
                        case FighterType.Enemy:
                            BattleMgr.inst.mEDedicationValue = 0;
                            break;
                        default:
                            break;
                    }
                    break;

                case (int)BuffType.Fighting:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            BattleMgr.inst.mFightingValue = 0;
                            break;
                        case FighterType.Enemy:
                            BattleMgr.inst.mEFightingValue = 0;
                            break;
                        default:
                            break;
                    }
                    break;

                // Speed-up and inspire reset every fighter on the caster's team, not just the
                // target.
                case 7:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            foreach (var item in BattleMgr.inst.mFighters)
                            {
                                item.mSpeedUp = 0;
                            }
                            break;
                        case FighterType.Enemy:
                            foreach (var item in BattleMgr.inst.mEnemys)
                            {
                                item.mSpeedUp = 0;
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                case 8:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            foreach (var item in BattleMgr.inst.mFighters)
                            {
                                item.mInspireAtk = 0;
                            }
                            break;
                        case FighterType.Enemy:
                            foreach (var item in BattleMgr.inst.mEnemys)
                            {
                                item.mInspireAtk = 0;
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                // Ill writes to the opposite side's slot, mirroring Ill(): a hero caster clears
                // mEIllValue.
                case 10:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            BattleMgr.inst.mEIllValue = 0;
                            break;
                        case FighterType.Enemy:
                            BattleMgr.inst.mIllValue = 0;
                            break;
                        default:
                            break;
                    }
                    break;

                case 11:
                    switch (mFighter.mType)
                    {
                        case FighterType.MagicGirl:
                            BattleMgr.inst.mCurseValue = 0;
                            break;
                        case FighterType.Enemy:
                            BattleMgr.inst.mECurseValue = 0;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            if (mBuffIcon != null)
            {
                mBuffIcon = UtilG.Destroy<RgSprite>(mBuffIcon);
            }
            // Listeners receive the buff itself, so they can read its type, caster and target.
            BattleOnBuffEnd mEvent = new BattleOnBuffEnd();
            mEvent.mBuff = this;
            EventManager.Notify("Battle:OnBuffEnd", mEvent);

            // Removing the buff changes the list. Code that walks these lists while ending buffs
            // has to go backward, as Clean does.
            switch (mTarget.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mFighterBuffs.Remove(this);
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mEnemyBuffs.Remove(this);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The list is created lazily on the first tick, since only DoT buffs need it.
        /// </summary>
        private void DotDamage()
        {
            if (mDotDamages == null)
            {
                mDotDamages = new List<int>();
            }
            // At most one payment happens per frame, because mSingleDotCount rises by exactly 1
            // each time.
            if (mTempTime >= mSingleDotCount)
            {
                BattleOnDamageEvent mDotEvent = new BattleOnDamageEvent();
                mDotEvent.mSkillType = SkillType.Damage;
                // Worked example with mMaxTime 3 and mBuffValue 100: at 1s and at 2s it pays
                // (int)(100/3) = 33 each. At 3s it pays 100 - 66 = 34, so the total is exactly
                // 100.
                if (mSingleDotCount < mMaxTime)
                {
                    mDotEvent.mDamage = (int)(mBuffValue / mMaxTime);
                    mDotDamages.Add(mDotEvent.mDamage);
                }
                else
                {
                    int dotDamage = 0;
                    for (int i = 0; i < mDotDamages.Count; i++)
                    {
                        dotDamage += mDotDamages[i];
                    }
                    mDotEvent.mDamage = mBuffValue - dotDamage;
                }
                // The damage is sent with no source fighter.
                mDotEvent.mAttacker = null;
                mDotEvent.mTarget = mTarget;
                EventManager.Notify("Battle:OnDamage", mDotEvent);
                mSingleDotCount += 1;
            }
        }

        /// <summary>
        /// Uses the same schedule and remainder rule as DotDamage, on its own list. The event goes
        /// through the same "Battle:OnDamage" channel but is tagged SkillType.Revive instead of
        /// Damage.
        /// </summary>
        private void HotDamage()
        {
            if (mHotDamages == null)
            {
                mHotDamages = new List<int>();
            }
            if (mTempTime >= mSingleDotCount)
            {
                BattleOnDamageEvent mDotEvent = new BattleOnDamageEvent();
                mDotEvent.mSkillType = SkillType.Revive;
                if (mSingleDotCount < mMaxTime)
                {
                    mDotEvent.mDamage = (int)(mBuffValue / mMaxTime);
                    mHotDamages.Add(mDotEvent.mDamage);
                }
                else
                {
                    int dotDamage = 0;
                    for (int i = 0; i < mHotDamages.Count; i++)
                    {
                        dotDamage += mHotDamages[i];
                    }
                    mDotEvent.mDamage = mBuffValue - dotDamage;
                }
                mDotEvent.mAttacker = null;
                mDotEvent.mTarget = mTarget;
                EventManager.Notify("Battle:OnDamage", mDotEvent);
                mSingleDotCount += 1;
            }
        }

        /// <summary>
        /// Set again on every tick. BuffEnd clears it, and a Clean buff on the same side can end it
        /// early.
        /// </summary>
        private void Stun()
        {
            mTarget.mIsStun = true;
        }

        /// <summary>
        /// A single field on the target, so a later decrease buff overwrites an earlier one, and
        /// whichever ends first resets it to 0.
        /// </summary>
        private void Decrease()
        {
            mTarget.mDecreaseAtk = mBuffValue;
        }

        /// <summary>
        /// There is one shield slot per side. A later shield buff overwrites it, and whichever
        /// shield buff ends first zeroes it.
        /// </summary>
        private void Shield()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mShieldValue = mBuffValue;
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mEShieldValue = mBuffValue;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// The side is inverted compared with the other slot effects: a hero caster writes
        /// mEIllValue and an enemy caster writes mIllValue.
        /// </summary>
        private void Ill()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mEIllValue = mBuffValue;
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mIllValue = mBuffValue;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Writes the caster's side curse slot. BuffEnd zeroes the same slot.
        /// </summary>
        private void Curse()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mCurseValue = mBuffValue;
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mECurseValue = mBuffValue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cleansing ends every stun buff on the caster's side. BuffEnd takes the buff out of the
        /// list, so the loops run from the end.
        /// </summary>
        private void Clean()
        {
            // Runs on every tick while this buff lasts, so stuns added during its lifetime are
            // also removed. Its own type is 12, so it never ends itself here.
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:

                    for (int i = BattleMgr.inst.mFighterBuffs.Count - 1; i >= 0; i--)
                        if (BattleMgr.inst.mFighterBuffs[i].mBuffData.type == 2)
                            BattleMgr.inst.mFighterBuffs[i].BuffEnd();
                    break;
                case FighterType.Enemy:
                    for (int i = BattleMgr.inst.mEnemyBuffs.Count - 1; i >= 0; i--)
                        if (BattleMgr.inst.mEnemyBuffs[i].mBuffData.type == 2)
                            BattleMgr.inst.mEnemyBuffs[i].BuffEnd();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// One dedication slot per side, keyed on the caster and cleared by BuffEnd.
        /// </summary>
        private void Dedication()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mDedicationValue = mBuffValue;
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mEDedicationValue = mBuffValue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// One fighting slot per side, keyed on the caster and cleared by BuffEnd.
        /// </summary>
        private void Fighting()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    BattleMgr.inst.mFightingValue = mBuffValue;
                    break;
                case FighterType.Enemy:
                    BattleMgr.inst.mEFightingValue = mBuffValue;
                    break;
                default:
                    break;
            }
        }

        private void SpeedUp()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    foreach (var item in BattleMgr.inst.mFighters)
                    {
                        // Fighter.Tick adds this to mSpeed. A value of 500 gives 0.5. A value of
                        // 50 would give 0.05, which is raised to 0.1.
                        item.mSpeedUp = Mathf.Max(mBuffValue / 1000f, 0.1f);
                    }
                    break;
                case FighterType.Enemy:
                    foreach (var item in BattleMgr.inst.mEnemys)
                    {
                        item.mSpeedUp = Mathf.Max(mBuffValue / 1000f, 0.1f);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the same inspire value on every fighter of the caster's team. BuffEnd sets each
        /// back to 0.
        /// </summary>
        private void Inspire()
        {
            switch (mFighter.mType)
            {
                case FighterType.MagicGirl:
                    foreach (var item in BattleMgr.inst.mFighters)
                    {
                        item.mInspireAtk = mBuffValue;
                    }
                    break;
                case FighterType.Enemy:
                    foreach (var item in BattleMgr.inst.mEnemys)
                    {
                        item.mInspireAtk = mBuffValue;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
