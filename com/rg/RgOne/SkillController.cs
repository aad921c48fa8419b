/*
 * Runs one fighter's skill in battle, from the flying effect through the damage events to the buff
 * afterwards. The constructor reads the fighter's level values and the skill's CONFIG_SKILL row.
 * RunSkill calls InitEffect, which spawns the effects and starts SmallFly or BigFly; for a
 * non-energy revive skill that has a hit effect, it calls Hit at once instead. When a flying
 * effect gets within 0.2 units of its target, Hit plays the knockback and, once the battle has
 * started, starts the Run coroutine. Run fills the energy meters, works out attack with the rank
 * and nature bonuses, and sends Battle:OnDamage events at the times set in the table. Effects are
 * kept in fields and lists so Dispose can destroy them, and mIsEnergySkillStop pauses both fly
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using obdelin;

namespace com.rg.RgOne
{
	public class SkillController
	{
		public Fighter mFighter;
		public int mSkillID;
		/// <summary>
		/// Weights that split each hit between the type1 part and the type2 part. With weights 3
		/// and 1, the first part gets 3/4 of the attack and the second part 1/4.
		/// </summary>
		private int mSkillAtk1;
		private int mSkillAtk2;

		/// <summary>
		/// The last part amounts computed by Run for each timed hit. They are overwritten on every
		/// hit, and a zero amount means that part sends no event.
		/// </summary>
		public int mSkillDamage1;

		public int mSkillDamage2;

		public string mSkillName;

		/// <summary>
		/// Passed to BattleMgr.AddBuff together with the skill row's buff id after the last hit of
		/// Run.
		/// </summary>
		public int mBuffValue;

		public CONFIG_SKILL mSkillData;

		public ITask mSkillTask;

		/// <summary>
		/// While true, SmallFly and BigFly yield every frame without moving their effect.
		/// </summary>
		public bool mIsEnergySkillStop;

		/// <summary>
		/// Effects recorded here are destroyed by Dispose. InitEffect adds the current flyEffect
		/// and bigFlyEffect every time it spawns a flying skill, and each hit effect is added when
		/// it is created.
		/// </summary>
		private List<Effect> mFlySkillEffect = new List<Effect>();
		private List<Effect> mHitSkillEffect = new List<Effect>();
		/// <summary>
		/// Moved each frame by SmallFly; that coroutine stops once this effect or its Go is null.
		/// </summary>
		private Effect flyEffect;
		private ITask mSmallTask;
		/// <summary>
		/// Moved each frame by BigFly at the table speed; that coroutine stops once this effect or
		/// its Go is null.
		/// </summary>
		private Effect bigFlyEffect;
		private ITask mBigTask;

		/// <summary>
		/// Spawned at the caster's spawn position for a normal flying skill and destroyed 2 seconds
		/// later; Dispose also destroys it if it is still set.
		/// </summary>
		private Effect portal;

		/// <summary>
		/// Players read from mData and enemies from mMonsterData. Each value comes from
		/// GetLvBattleData for the fighter's level and is parsed with int.Parse, so a non-numeric
		/// entry throws. mSkillData is null when no skill row has the parsed id, and every method
		/// after the constructor reads it without a check.
		/// </summary>
		public SkillController(Fighter fighter, bool isEnemy = false)
		{
			this.mFighter = fighter;
			if (!isEnemy)
			{
				this.mBuffValue = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mData.buffs));
				this.mSkillID = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mData.skills));
				this.mSkillAtk1 = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mData.skill1s));
				this.mSkillAtk2 = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mData.skill2s));
				this.mSkillName = BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mData.skillnames);
			}
			else
			{
				this.mBuffValue = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mMonsterData.buffs));
				this.mSkillID = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mMonsterData.skills));
				this.mSkillAtk1 = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mMonsterData.skill1s));
				this.mSkillAtk2 = int.Parse(BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mMonsterData.skill2s));
				this.mSkillName = BattleMgr.inst.GetLvBattleData(this.mFighter.mLv, this.mFighter.mMonsterData.skillnames);
			}
			this.mSkillData = GetSkillData(this.mSkillID);
		}

		/// <summary>
		/// Linear search of the skill table; returns the first row whose id matches, or null.
		/// </summary>
		private CONFIG_SKILL GetSkillData(int id)
		{
			for (int i = 0; i < TableMgr.inst.SkillArray.items.Count; i++)
			{
				if (TableMgr.inst.SkillArray.items[i].id == id)
				{
					return TableMgr.inst.SkillArray.items[i];
				}
			}
			return null;
		}

		public void RunSkill(Fighter fighter, Fighter target, bool isEnergySkill)
		{
			this.InitEffect(fighter, target, isEnergySkill);
		}

		/// <summary>
		/// Destroys every tracked effect at once and empties both lists. The skill tasks are not
		/// stopped here.
		/// </summary>
		public void Dispose()
		{
			if (this.mFlySkillEffect.Count > 0)
			{
				for (int i = 0; i < this.mFlySkillEffect.Count; i++)
				{
					EffectMgr.inst.DestroyEffect(this.mFlySkillEffect[i], 0f);
				}
			}
			this.mFlySkillEffect.Clear();
			if (this.mHitSkillEffect.Count > 0)
			{
				for (int j = 0; j < this.mHitSkillEffect.Count; j++)
				{
					EffectMgr.inst.DestroyEffect(this.mHitSkillEffect[j], 0f);
				}
			}
			this.mHitSkillEffect.Clear();
			if (this.flyEffect != null)
			{
				EffectMgr.inst.DestroyEffect(this.flyEffect, 0f);
			}
			if (this.bigFlyEffect != null)
			{
				EffectMgr.inst.DestroyEffect(this.bigFlyEffect, 0f);
			}
			if (this.portal != null)
			{
				EffectMgr.inst.DestroyEffect(this.portal, 0f);
			}
		}

		/// <summary>
		/// Sends all damage for one skill use and returns after the last timed hit. timenormal
		/// holds the hit times in seconds, separated by commas, counted from when this coroutine
		/// starts. Each entry is parsed with float.Parse, so an empty string throws. hit stays true
		/// only while no part misses, and a single miss cancels the buff at the end.
		/// </summary>
		private IEnumerator Run(Fighter fighter, Fighter target, bool isEnergySkill)
		{
			float tempTime = 0f;
			string[] timesStr = this.mSkillData.timenormal.Split(new char[]
			{
				','
			});
			float[] times = new float[timesStr.Length];
			bool hit = true;
			for (int i = 0; i < times.Length; i++)
			{
				times[i] = float.Parse(timesStr[i]);
			}
			int index = 0;
			List<int> damage1 = new List<int>();
			List<int> damage2 = new List<int>();
			// The side that was hit gains 5 energy. The player meter is only clamped to its
			// maximum, while a full enemy meter starts an enemy ultimate and resets to 0.
			if (target.mType == FighterType.MagicGirl)
			{
				BattleMgr.inst.mFighterEnergy += 5;
				if (BattleMgr.inst.mFighterEnergy >= BattleMgr.inst.mMaxFighterEnergy)
				{
					BattleMgr.inst.mFighterEnergy = BattleMgr.inst.mMaxFighterEnergy;
				}
				BattleMgr.inst.SetEnergyAmount(BattleMgr.inst.mFighterEnergySprite, (float)BattleMgr.inst.mFighterEnergy / BattleMgr.inst.mMaxFighterEnergy);
			}
			else
			{
				BattleMgr.inst.mEnemyEnergy += 5;
				if (BattleMgr.inst.mEnemyEnergy >= BattleMgr.inst.mMaxEnemyEnergy)
				{
					List<Fighter> candidates = new List<Fighter>();
					// When the enemy meter fills, the ultimate caster is picked from type1==2
					// enemies first if the enemies' HP is at or under half, then from the other
					// enemies if the fighters' HP is at or under a third. Each list is sorted by
					// mAllAtk from highest, so the top one is used. If no list applies, a random
					// enemy is used.
					if (BattleMgr.inst.mEnemysHp <= BattleMgr.inst.mMaxEnemysHp / 2)
					{
						for (int j = 0; j < BattleMgr.inst.mEnemys.Count; j++)
						{
							if (BattleMgr.inst.mEnemys[j].mSkillController.mSkillData.type1 == (int)SkillType.Revive)
							{
								candidates.Add(BattleMgr.inst.mEnemys[j]);
							}
						}
					}
					if (BattleMgr.inst.mFightersHp <= BattleMgr.inst.mMaxFightersHp / 3 && candidates.Count == 0)
					{
						for (int k = 0; k < BattleMgr.inst.mEnemys.Count; k++)
						{
							if (BattleMgr.inst.mEnemys[k].mSkillController.mSkillData.type1 != (int)SkillType.Revive)
							{
								candidates.Add(BattleMgr.inst.mEnemys[k]);
							}
						}
					}
					Fighter caster;
					if (candidates.Count == 0)
					{
						caster = BattleMgr.inst.mEnemys[UnityEngine.Random.Range(0, BattleMgr.inst.mEnemys.Count)];
					}
					else
					{
						candidates.Sort(delegate(Fighter m1, Fighter m2)
							{return -m1.mAllAtk.CompareTo(m2.mAllAtk);});
						caster = candidates[0];
					}
					Fighter skillTarget = null;
					// A revive caster aims at the first enemy, which is on its own side. Any other
					// caster aims at the first player fighter.
					if(caster.mSkillController.mSkillData.type1 == (int)SkillType.Revive){
						skillTarget = BattleMgr.inst.mEnemys[0];
					}
					else{
						skillTarget = BattleMgr.inst.mFighters[0];
					}
					// The ultimate runs as a separate task through BattleMgr.EnergySkillDelay,
					// with isEnergySkill set to true.
					BattleMgr.inst.mEnergySkillTask = TaskManager.inst.RunSimpleTask(BattleMgr.inst.EnergySkillDelay(caster, skillTarget, true), 0u);
					BattleMgr.inst.mEnemyEnergy = 0;
				}
				BattleMgr.inst.SetEnergyAmount(BattleMgr.inst.mEnemyEnergySprite, (float)BattleMgr.inst.mEnemyEnergy / BattleMgr.inst.mMaxEnemyEnergy);
			}
			float allAtk = this.mFighter.mAllAtk;
			// Only a player attacking an enemy takes this branch. Each match in the rank row's
			// comma-separated g list adds numg minus 1, and each match in bg adds numbg minus 1.
			// The row comes from the attacker's type and is compared with the target's monster
			// type. The lookup must find a row, because data.g is read without a null check.
			if (target.mType == FighterType.Enemy && this.mFighter.mType == FighterType.MagicGirl)
			{
				//属性
				CONFIG_RANK data = GetRankDataByType(this.mFighter.mData.type);
				string tMonType = target.mMonsterData.type.ToString();
				float upPer = 0f;
				if (!string.IsNullOrEmpty(data.g))
				{
					string[] gs = data.g.Split(new char[]
					{
						','
					});
					for (int i = 0; i < gs.Length; i++)
					{
						if (gs[i] == tMonType)
						{
							upPer += UtilG.ConvertToFloat(data.numg) - 1f;
						}
					}
				}
				if (!string.IsNullOrEmpty(data.bg))
				{
					string[] bgs = data.bg.Split(new char[]
					{
						','
					});
					for (int i = 0; i < bgs.Length; i++)
					{
						if (bgs[i] == tMonType)
						{
							upPer += UtilG.ConvertToFloat(data.numbg) - 1f;
						}
					}
				}
				//属性
				CONFIG_NATURE Ndata = GetNatureDataByNature(this.mFighter.mGirlData.nature.ToString());
				// Nature rows hold a single value, not a list, so each of g and bg adds at most
				// once. Example: rank numg 1.5 matched (+0.5) and nature numbg 0.8 matched (-0.2)
				// give upPer 0.3, so attack 100 becomes 130.
				string tMonNature = target.mGirlData.nature.ToString();
				if (!string.IsNullOrEmpty(Ndata.g))
				{
					if (Ndata.g == tMonNature)
					{
						upPer += UtilG.ConvertToFloat(Ndata.numg) - 1f;
					}
				}
				if (!string.IsNullOrEmpty(Ndata.bg))
				{
					if (Ndata.bg == tMonNature)
					{
						upPer += UtilG.ConvertToFloat(Ndata.numbg) - 1f;
					}
				}
				allAtk *= (1 + upPer);
			}
			// The mirror branch for an enemy attacking a player. The rank row comes from the
			// monster's type and is compared with the player's type, while the nature comparison
			// still uses mGirlData on both fighters.
			if (target.mType == FighterType.MagicGirl && this.mFighter.mType == FighterType.Enemy)
			{
				//属性
				CONFIG_RANK data = GetRankDataByType(this.mFighter.mMonsterData.type.ToString());
				string tLeaderType = target.mData.type;
				float upPer = 0f;
				if (!string.IsNullOrEmpty(data.g))
				{
					string[] gs = data.g.Split(new char[]
					{
						','
					});
					for (int i = 0; i < gs.Length; i++)
					{
						if (gs[i] == tLeaderType)
						{
							upPer += UtilG.ConvertToFloat(data.numg) - 1f;
						}
					}
				}
				if (!string.IsNullOrEmpty(data.bg))
				{
					string[] bgs = data.bg.Split(new char[]
					{
						','
					});
					for (int i = 0; i < bgs.Length; i++)
					{
						if (bgs[i] == tLeaderType)
						{
							upPer += UtilG.ConvertToFloat(data.numbg) - 1f;
						}
					}
				}
				//属性
				CONFIG_NATURE Ndata = GetNatureDataByNature(this.mFighter.mGirlData.nature.ToString());
				string tLeaderNature = target.mGirlData.nature.ToString();
				if (!string.IsNullOrEmpty(Ndata.g))
				{
					if (Ndata.g == tLeaderNature)
					{
						upPer += UtilG.ConvertToFloat(Ndata.numg) - 1f;
					}
				}
				if (!string.IsNullOrEmpty(Ndata.bg))
				{
					if (Ndata.bg == tLeaderNature)
					{
						upPer += UtilG.ConvertToFloat(Ndata.numbg) - 1f;
					}
				}
				allAtk *= (1 + upPer);
			}
			// Rounded up before the energy doubling. Example: 130.2 becomes 131, and then 262 for
			// an energy skill.
			allAtk = Mathf.CeilToInt(allAtk);
			if (isEnergySkill)
				allAtk *= 2f;
			// At most one timed hit fires per frame, because index rises by 1 per pass. If several
			// times have passed in one long frame, the hits still fire on later frames.
			while (true)
			{
				tempTime += Time.deltaTime;
				if (index < times.Length)
				{
					
					if (tempTime >= times[index])
					{
						int id = mFighter.mGirlID;
						if (mFighter.mType == FighterType.Enemy)
							id = mFighter.mMonsterID;
						
						BattleOnDamageEvent bode = new BattleOnDamageEvent();
						// The base is the attack minus mDecreaseAtk plus mInspireAtk, split by the
						// two weights. Example: base 100 with weights 3 and 1 gives 75 and 25. The
						// first part is never below 1 before the per-hit split, but the split can
						// truncate it to 0.
						this.mSkillDamage1 = Mathf.Max(Mathf.CeilToInt((allAtk - this.mFighter.mDecreaseAtk + mFighter.mInspireAtk) * ((float)this.mSkillAtk1 / (this.mSkillAtk1 + this.mSkillAtk2))),1);
						this.mSkillDamage2 = Mathf.CeilToInt((allAtk - this.mFighter.mDecreaseAtk + mFighter.mInspireAtk) * ((float)this.mSkillAtk2 / (this.mSkillAtk1 + this.mSkillAtk2)));
						if (index < times.Length - 1)
						{
							// Each non-final part takes 1/count of the full damage. With 3 parts
							// and 90 total: parts 0 and 1 deal (int)(90*1/3)=30.
							this.mSkillDamage1 = (int)(this.mSkillDamage1 * (1f / times.Length));
							damage1.Add(this.mSkillDamage1);
							
							this.mSkillDamage2 = (int)(this.mSkillDamage2 * (1f / times.Length));
							damage2.Add(this.mSkillDamage2);
						}
						else if (index == times.Length - 1)
						{
							// The last part deals the full amount minus what earlier parts dealt,
							// so the parts add up to the full damage. In the 3-part example the
							// last part deals 90-30-30=30.
							int sumDmg1 = 0;
							foreach (int dmg in damage1)
							{
								sumDmg1 += dmg;
							}
							this.mSkillDamage1 = this.mSkillDamage1 - sumDmg1;
							
							int sumDmg2 = 0;
							foreach (int dmg in damage2)
							{
								sumDmg2 += dmg;
							}
							this.mSkillDamage2 = this.mSkillDamage2 - sumDmg2;
						}
						// Only Damage-type skills roll to hit. Every other type1 always sends its
						// event.
						if (this.mSkillDamage1 != 0)
						{
							bode.mSkillType = (SkillType)this.mSkillData.type1;
							int mzl1;
							if (bode.mSkillType == SkillType.Damage)
							{
								mzl1 = 100;
								if(mFighter.mType == FighterType.MagicGirl)
								{
									
									// The hit chance in percent is the attacker side's accuracy
									// divided by accuracy plus the defender side's evasion.
									// Random.Range(0,100) returns an integer from 0 to 99, so the
									// attack hits when the roll is below that value.
									mzl1 = (int)((BattleMgr.inst.mMingzhong / (BattleMgr.inst.mMingzhong + BattleMgr.inst.mEShanbi) * 100f));
								}
								else if(mFighter.mType == FighterType.Enemy)
								{
									mzl1 = (int)((BattleMgr.inst.mEMingzhong / (BattleMgr.inst.mEMingzhong + BattleMgr.inst.mShanbi) * 100f));
								}
								if(UnityEngine.Random.Range(0,100)<mzl1)
								{
									bode.mDamage = this.mSkillDamage1;
									bode.mAttacker = mFighter;
									bode.mTarget = target;
									EventManager.Notify("Battle:OnDamage", bode);
								}
								else
								{
									// A miss sends no damage event and flies an "s" text from the
									// target's position instead.
									hit = false;
									switch(target.mType)
									{
										case FighterType.MagicGirl:
											BattleMgr.inst.DamageTextFly(BattleMgr.inst.mLeaderTexture.GetPos(),"s",NumType.AtkNum,new Vector2(600f,600f),false);
											break;
										case FighterType.Enemy:
											BattleMgr.inst.DamageTextFly(target.mMonster.GetPos(),"s",NumType.AtkNum,new Vector2(-600f,600f),false);
											break;
									}
								}
							}
							else
							{
								bode.mDamage = this.mSkillDamage1;
								bode.mAttacker = mFighter;
								bode.mTarget = target;
								EventManager.Notify("Battle:OnDamage", bode);
							}
						}
						// The second part goes to the attacker's own side: the first player
						// fighter for a player attacker, or the first enemy for an enemy attacker.
						// It reuses the same event object with type2.
						if (this.mSkillDamage2 != 0)
						{
							bode.mSkillType = (SkillType)this.mSkillData.type2;
							bode.mDamage = this.mSkillDamage2;
							bode.mAttacker = mFighter;
							switch (mFighter.mType)
							{
							case FighterType.MagicGirl:
								bode.mTarget = BattleMgr.inst.mFighters[0];
								break;
							case FighterType.Enemy:
								bode.mTarget = BattleMgr.inst.mEnemys[0];
								break;
							}
							EventManager.Notify("Battle:OnDamage", bode);
						}
						index++;
					}
				}
				else
				{
					// Runs once, after the last time in the list. A missing buff, "0", or any
					// earlier miss means no buff is added.
					if (!string.IsNullOrEmpty(this.mSkillData.buff) && this.mSkillData.buff != "0")
					{
						if(hit == true)
						{
							BattleMgr.inst.AddBuff(int.Parse(this.mSkillData.buff), this.mBuffValue, this.mFighter);
						}
					}
					break;
				}
				yield return null;
			}
			yield break;
		}
		/// <summary>
		/// Rows are matched by their id turned into a string, so the type must be passed in that
		/// same text form. Returns null when no row matches.
		/// </summary>
		public CONFIG_RANK GetRankDataByType(string type)
		{
			for (int i = 0; i < TableMgr.inst.RankArray.items.Count; i++)
			{
				if (TableMgr.inst.RankArray.items[i].id.ToString() == type)
				{
					return TableMgr.inst.RankArray.items[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Same string match as GetRankDataByType, applied to the nature table.
		/// </summary>
		public CONFIG_NATURE GetNatureDataByNature(string nature)
		{
			for (int i = 0; i < TableMgr.inst.NatureArray.items.Count; i++)
			{
				if (TableMgr.inst.NatureArray.items[i].id.ToString() == nature)
				{
					return TableMgr.inst.NatureArray.items[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Called when a flying effect arrives, or directly for a non-energy revive skill. The
		/// camera shake comes before the null check, so an energy hit shakes the camera even with
		/// no target.
		/// </summary>
		private void Hit(Fighter fighter, Fighter target, bool isEnergySkill)
		{
			if (isEnergySkill)
			{
				UMain.mr.ShakeCam(0.5f);
			}
			if (target == null)
			{
				return;
			}
			// The knockback plays only when the two fighters are on opposite sides. The target
			// moves out and back over two 0.25-second tweens, then starts its idle bob.
			if (target.mType != this.mFighter.mType)
			{
				if (target.mType == FighterType.Enemy)
				{
					target.mMonster.Y = -100f;
					TweenPosition posT = target.mMonster.SetTweenTowardPos(420f, target.mMonster.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
					EventDelegate.Add(posT.onFinished, delegate()
					{
						TweenPosition posT2 = target.mMonster.SetTweenTowardPos(400f, target.mMonster.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
						EventDelegate.Add(posT2.onFinished, delegate()
						{
							target.mMonster.SetTweenPos(0f, 15f,1f, UITweener.Style.PingPong, UITweener.Method.EaseOut);
						}, true);
					}, true);
				}
				else
				{
					if (BattleMgr.inst.mLeaderTexture != null && BattleMgr.inst.mLeaderTexture.tf != null)
					{
						BattleMgr.inst.mLeaderTexture.Y = -100f;
						TweenPosition posT3 = BattleMgr.inst.mLeaderTexture.SetTweenTowardPos(-370f, BattleMgr.inst.mLeaderTexture.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
						EventDelegate.Add(posT3.onFinished, delegate()
						{
							BattleMgr inst2 = BattleMgr.inst;
							TweenPosition posT4 = inst2.mLeaderTexture.SetTweenTowardPos(-350f, inst2.mLeaderTexture.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
							EventDelegate.Add(posT4.onFinished, delegate()
							{
							inst2.mLeaderTexture.SetTweenPos(0f, 15f,1f, UITweener.Style.PingPong, UITweener.Method.EaseOut);
							}, true);
						}, true);
					}
				}
			}
			// Damage needs mIsStartBattle. Otherwise the effects play but Run never starts, so no
			// damage, energy or buff is applied.
			if (BattleMgr.inst.mIsStartBattle)
			{
				this.mSkillTask = TaskManager.inst.RunSimpleTask(this.Run(fighter, target, isEnergySkill), 0u);
			}
		}

		/// <summary>
		/// Does nothing but the caster's lunge when the chosen fly path is empty: no effect, no Hit
		/// and no damage follow. An energy skill uses the big paths for both the flying effect and
		/// the hit effect.
		/// </summary>
		public void InitEffect(Fighter fighter, Fighter target, bool isEnergySkill)
		{
			string flyPath = this.mSkillData.flynormal;
			string hitPath = this.mSkillData.hitnormal;
			if (isEnergySkill)
			{
				flyPath = this.mSkillData.flybig;
				hitPath = this.mSkillData.hitbig;
			}
			Vector3 spawnPos = new Vector3(-0.06f, 0f, 0f);
			if (!string.IsNullOrEmpty(flyPath))
			{
				// Enemy 0 fires from a fixed point. Other enemies use a random coordinate row with
				// x negated and shifted by 0.1. Players use the row whose ID equals their index,
				// and that row must exist. Offsets are "x,y" strings.
				if (this.mFighter.mType == FighterType.Enemy)
				{
					if (this.mFighter.mIndex == 0)
					{
						spawnPos = new Vector3(0.5f, 0f, -1f);
					}
					else
					{
						CONFIG_COORDINATE randomCoord = TableMgr.inst.CoordinateArray.items[UnityEngine.Random.Range(0, TableMgr.inst.CoordinateArray.items.Count)];
						spawnPos = new Vector3(-float.Parse(randomCoord.offset.Split(new char[]
						{
							','
						})[0]) + 0.1f, float.Parse(randomCoord.offset.Split(new char[]
						{
							','
						})[1]), -1f);
					}
				}
				else
				{
					CONFIG_COORDINATE coord = GetCoordinateData(this.mFighter.mIndex);
					spawnPos = new Vector3(float.Parse(coord.offset.Split(new char[]
					{
						','
					})[0]), float.Parse(coord.offset.Split(new char[]
					{
						','
					})[1]), -1f);
				}
				if (this.mFighter.mType == FighterType.Enemy || this.mFighter.mIndex == 0)
				{
					if (flyPath != this.mSkillData.flybig)
					{
						flyPath = this.mSkillData.flynormal;
					}
				}
				// An energy skill ignores the spawn point computed above and starts the big effect
				// at (0, 1.5).
				if (isEnergySkill)
				{
					spawnPos = new Vector3(0f, 1.5f, 0f);
					this.bigFlyEffect = EffectMgr.inst.AddEffect(new Vector3(spawnPos.x, spawnPos.y, -1f), EffectType.SceneEffect, flyPath, 0);
					this.mBigTask = TaskManager.inst.RunSimpleTask(this.BigFly(fighter, target, spawnPos, hitPath), 0u);
				}
				else if (this.mFighter.mSkillController.mSkillData.type1 != (int)SkillType.Revive)
				{
					this.flyEffect = EffectMgr.inst.AddEffect(new Vector3(spawnPos.x, spawnPos.y, -1f), EffectType.SceneEffect, flyPath, 0);
					portal = EffectMgr.inst.AddEffect(spawnPos,EffectType.SceneEffect,this.mFighter.mEffectCustomName, 0);
					Sound.instance.PlaySoundOneShotSpecial("internalSound/attack");
					EffectMgr.inst.DestroyEffect(portal,2f);
					this.mSmallTask = TaskManager.inst.RunSimpleTask(this.SmallFly(fighter, target, spawnPos, hitPath), 0u);
				}
				else
				{
					Vector3 spawnPos2 = new Vector3(-1.1f, 0.66f, -1f);
					if (this.mFighter.mType == FighterType.Enemy)
					{
						spawnPos2 = new Vector3(1f, 0.66f, -1f);
					}
					Sound.instance.PlaySoundOneShotSpecial("internalSound/attack");
					if (!string.IsNullOrEmpty(hitPath))
					{
						Vector3 castPos = target.mSpawnPos;
						if (target.mType == FighterType.MagicGirl)
						{
							castPos = BattleMgr.inst.mLeaderSpawn;
						}
						if (isEnergySkill || this.mSkillData.type1 == (int)SkillType.Revive)
						{
							castPos = new Vector3(castPos.x, castPos.y, -1f);
						}
						else
						{
							castPos = new Vector3(castPos.x, spawnPos.y, -1f);
						}
						Effect hitEffect = EffectMgr.inst.AddEffect(castPos, EffectType.SceneEffect, hitPath, 0);
						if (this.mFighter.mType == FighterType.Enemy || this.mFighter.mIndex == 0)
						{
							if (!string.IsNullOrEmpty(this.mSkillData.bighitsound))
							{
								Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.bighitsound);
							}
						}
						else if (!string.IsNullOrEmpty(this.mSkillData.hitsound))
						{
							Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.hitsound);
						}
						this.mHitSkillEffect.Add(hitEffect);
						//魔法朝向
						if(this.mSkillData.type1 != (int)SkillType.Revive)
						{
							if(target.mType == FighterType.MagicGirl)
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-130f));
							}
							else
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-50f));
							}
						}
						Hit(fighter, target, false);
						EffectMgr.inst.DestroyEffect(hitEffect, 1f);
					}
				}
				// The enemy and player index 0 use bigsound; other players use flysound. The same
				// split decides between bighitsound and hitsound on impact.
				if (this.mFighter.mType == FighterType.Enemy || this.mFighter.mIndex == 0)
				{
					if (!string.IsNullOrEmpty(this.mSkillData.bigsound))
					{
						Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.bigsound);
					}
				}
				else if (!string.IsNullOrEmpty(this.mSkillData.flysound))
				{
					Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.flysound);
				}
				this.mFlySkillEffect.Add(this.flyEffect);
				this.mFlySkillEffect.Add(this.bigFlyEffect);
				// The big effect is turned to -130 degrees toward a player target and -50 degrees
				// toward an enemy. A normal effect aimed at a player is turned 180 degrees.
				if (isEnergySkill)
				{
					if (target.mType == FighterType.MagicGirl)
					{
						this.bigFlyEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-130f));
					}
					else
					{
						this.bigFlyEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-50f));
					}
				}
				else
				{
					if(target.mType == FighterType.MagicGirl)
					{
						if(this.flyEffect != null && this.flyEffect.Go != null)
						{
							this.flyEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,180f));
						}
					}
				}
			}
			//人物动作
			if(this.mFighter.mType == FighterType.Enemy)
			{
				// The caster's lunge: it moves to 300, or -250 for the leader, in 0.15 seconds,
				// returns to 400 or -350 in 0.25 seconds, then resumes the 15-unit ping-pong bob.
				// Among player fighters, only index 0 animates.
				if(this.mFighter.mMonster!=null)
				{
					this.mFighter.mMonster.Y = -100f;
					TweenPosition posT = this.mFighter.mMonster.SetTweenTowardPos(300f, this.mFighter.mMonster.Y, 0.15f, UITweener.Style.Once, UITweener.Method.EaseOut);
					EventDelegate.Add(posT.onFinished, delegate()
					{
						TweenPosition posT2 = this.mFighter.mMonster.SetTweenTowardPos(400f, this.mFighter.mMonster.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
						EventDelegate.Add(posT2.onFinished, delegate()
						{
							this.mFighter.mMonster.SetTweenPos(0f, 15f,1f, UITweener.Style.PingPong, UITweener.Method.EaseOut);
						}, true);
					}, true);
				}
			}
			else
			{
				if(this.mFighter.mIndex == 0 && BattleMgr.inst.mLeaderTexture != null)
				{
					BattleMgr.inst.mLeaderTexture.Y = -100f;
					TweenPosition posT = BattleMgr.inst.mLeaderTexture.SetTweenTowardPos(-250f, BattleMgr.inst.mLeaderTexture.Y, 0.15f, UITweener.Style.Once, UITweener.Method.EaseOut);
					EventDelegate.Add(posT.onFinished, delegate()
					{
						TweenPosition posT2 = BattleMgr.inst.mLeaderTexture.SetTweenTowardPos(-350f, BattleMgr.inst.mLeaderTexture.Y, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
						EventDelegate.Add(posT2.onFinished, delegate()
						{
							BattleMgr.inst.mLeaderTexture.SetTweenPos(0f, 15f,1f, UITweener.Style.PingPong, UITweener.Method.EaseOut);
						}, true);
					}, true);
				}
			}
		}

		/// <summary>
		/// Runs every frame until the big effect reaches the target or its GameObject is gone. If
		/// the effect is destroyed first, the loop ends without calling Hit, so no damage is sent.
		/// </summary>
		public IEnumerator BigFly(Fighter fighter, Fighter target, Vector3 spawnPos, string hitPath)
		{
			while (this.bigFlyEffect != null && this.bigFlyEffect.Go != null)
			{
				while (this.mIsEnergySkillStop)
				{
					yield return null;
				}
				// The target point is read again on every frame, so the effect follows a target
				// that moves.
				Vector3 targetPos = target.mSpawnPos;
				if (target.mType == FighterType.MagicGirl)
				{
					targetPos = BattleMgr.inst.mLeaderSpawn;
				}
				targetPos = new Vector3(targetPos.x, targetPos.y, -1f);
				// Parsing an empty or invalid table speed throws.
				float speed = float.Parse(this.mSkillData.speed);
				this.bigFlyEffect.Go.transform.position = Vector3.MoveTowards(this.bigFlyEffect.Go.transform.position, targetPos, Time.deltaTime * speed);
				// Arrival means within 0.2 units. The hit effect is spawned, turned and destroyed
				// after 1 second, then Hit runs with the energy flag set, which shakes the camera.
				if (Vector3.Distance(this.bigFlyEffect.Go.transform.position, targetPos) <= 0.2f)
				{
					if (!string.IsNullOrEmpty(hitPath))
					{
						Effect hitEffect = EffectMgr.inst.AddEffect(targetPos, EffectType.SceneEffect, hitPath, 0);
						if (this.mFighter.mType == FighterType.Enemy || this.mFighter.mIndex == 0)
						{
							if (!string.IsNullOrEmpty(this.mSkillData.bighitsound))
							{
								Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.bighitsound);
							}
						}
						else if (!string.IsNullOrEmpty(this.mSkillData.hitsound))
						{
							Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.hitsound);
						}
						this.mHitSkillEffect.Add(hitEffect);
						//魔法朝向
						if(this.mSkillData.type1 != (int)SkillType.Revive)
						{
							if(target.mType == FighterType.MagicGirl)
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-130f));
							}
							else
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-50f));
							}
						}
						EffectMgr.inst.DestroyEffect(hitEffect, 1f);
					}
					this.bigFlyEffect.RemoveEffect(true);
					Hit(fighter, target, true);
					break;
				}
				yield return null;
			}
			yield break;
		}

		/// <summary>
		/// Same flow as BigFly, but with a fixed speed of 3 and no camera shake. Non-revive skills
		/// keep the caster's spawn height, so the effect flies level.
		/// </summary>
		public IEnumerator SmallFly(Fighter fighter, Fighter target, Vector3 spawnPos, string hitPath)
		{
			while (this.flyEffect != null && this.flyEffect.Go != null)
			{
				while (this.mIsEnergySkillStop)
				{
					yield return null;
				}
				Vector3 targetPos = target.mSpawnPos;
				if (target.mType == FighterType.MagicGirl)
				{
					targetPos = BattleMgr.inst.mLeaderSpawn;
				}
				if (this.mSkillData.type1 == (int)SkillType.Revive)
				{
					targetPos = new Vector3(targetPos.x, targetPos.y, -1f);
				}
				else
				{
					targetPos = new Vector3(targetPos.x, spawnPos.y, -1f);
				}
				// Each frame, Lerp covers a share of the remaining distance equal to deltaTime
				// times 3, and MoveTowards then moves a further 3 times deltaTime. Example at
				// deltaTime 0.02 from 4 units away: Lerp leaves 3.76 and MoveTowards leaves 3.70.
				float speed = 3f;
				this.flyEffect.Go.transform.position = Vector3.Lerp(this.flyEffect.Go.transform.position, targetPos, Time.deltaTime * speed);
				this.flyEffect.Go.transform.position = Vector3.MoveTowards(this.flyEffect.Go.transform.position, targetPos, Time.deltaTime * speed);
				if (Vector3.Distance(this.flyEffect.Go.transform.position, targetPos) <= 0.2f)
				{
					if (!string.IsNullOrEmpty(hitPath))
					{
						Effect hitEffect = EffectMgr.inst.AddEffect(targetPos, EffectType.SceneEffect, hitPath, 0);
						if (this.mFighter.mType == FighterType.Enemy || this.mFighter.mIndex == 0)
						{
							if (!string.IsNullOrEmpty(this.mSkillData.bighitsound))
							{
								Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.bighitsound);
							}
						}
						else if (!string.IsNullOrEmpty(this.mSkillData.hitsound))
						{
							Sound.instance.PlaySoundOneShotSpecial("internalSound/" + this.mSkillData.hitsound);
						}
						this.mHitSkillEffect.Add(hitEffect);
						//魔法朝向
						if(this.mSkillData.type1 != (int)SkillType.Revive)
						{
							if(target.mType == FighterType.MagicGirl)
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-130f));
							}
							else
							{
								hitEffect.Go.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-50f));
							}
						}
						EffectMgr.inst.DestroyEffect(hitEffect, 1f);
					}
					// The fly effect is destroyed before Hit, so this loop's condition fails if
					// the loop were to run again.
					EffectMgr.inst.DestroyEffect(this.flyEffect, 0f);
					Hit(fighter, target, false);
					break;
				}
				yield return null;
			}
			yield break;
		}

		/// <summary>
		/// Returns the coordinate row whose ID equals the fighter index, or null when none matches.
		/// </summary>
		private CONFIG_COORDINATE GetCoordinateData(int id)
		{
			for (int i = 0; i < TableMgr.inst.CoordinateArray.items.Count; i++)
			{
				if (TableMgr.inst.CoordinateArray.items[i].ID == id)
				{
					return TableMgr.inst.CoordinateArray.items[i];
				}
			}
			return null;
		}
	}
}
