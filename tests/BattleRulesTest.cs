using System.Collections.Generic;
using System.Linq;
using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    /// <summary>
    /// The battle rules the battles rest on, in the first-play battle (Aqua leads the team, Noir the enemies).
    /// </summary>
    public class BattleRulesTest
    {
        /// <summary>The first-play battle just started, every fighter held (stunned) so that only the test acts.</summary>
        private static GameHost StartHeld()
        {
            GameHost host = new GameHost(0);
            Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 2));
            foreach (Fighter f in BattleMgr.inst.mFighters.Concat(BattleMgr.inst.mEnemys))
                f.mIsStun = true;
            return host;
        }

        private static void Damage(Fighter attacker, Fighter target, SkillType type, int value)
        {
            EventManager.Notify("Battle:OnDamage", new BattleOnDamageEvent { mAttacker = attacker, mTarget = target, mSkillType = type, mDamage = value });
        }

        [Fact]
        public void DamageCritShieldHealAndTheLossFirst()
        {
            using (GameHost host = StartHeld())
            {
                BattleMgr bm = BattleMgr.inst;
                Fighter hero = bm.mFighters[0], boss = bm.mEnemys[0];
                // A crit is x1.5, truncated toward zero: 15 takes 22 (with the boss's defence set aside).
                hero.baoji = 100;
                bm.mEFangyu = 0;
                int hp = bm.mEnemysHp;
                Damage(hero, boss, SkillType.Damage, 15);
                Assert.Equal(hp - 22, bm.mEnemysHp);
                // The target side's shield and defence (whole points) soften a hit, the attacker's curse adds: -20 + 5 + 4 - 3.
                hero.baoji = 0;
                bm.mEShieldValue = 5;
                bm.mEFangyu = 4.9f;
                bm.mCurseValue = 3;
                hp = bm.mEnemysHp;
                Damage(hero, boss, SkillType.Damage, 20);
                Assert.Equal(hp - 14, bm.mEnemysHp);
                // ... but a hit always takes at least 1.
                bm.mEShieldValue = 100;
                Damage(hero, boss, SkillType.Damage, 20);
                Assert.Equal(hp - 15, bm.mEnemysHp);

                // A hit on the team angers the leader's face, which relaxes again half a second later.
                Damage(boss, hero, SkillType.Damage, 10);
                Assert.NotNull(Engine.Find("eye_angry"));
                host.Run(0.6f);
                Assert.Null(Engine.Find("eye_angry"));
                Assert.NotNull(Engine.Find("eye_relax"));
                // A heal stops at the maximum.
                bm.mFightersHp = bm.mMaxFightersHp - 10;
                Damage(null, hero, SkillType.Revive, 500);
                Assert.Equal(bm.mMaxFightersHp, bm.mFightersHp);

                // Both sides at 0: the team's side is checked first, a loss; its Battle:End starts the first play again.
                bm.mEnemysHp = 0;
                bm.mFightersHp = 1;
                Damage(null, hero, SkillType.Damage, 1);
                Assert.False(bm.mIsStartBattle);
                Assert.Equal(0, bm.mFightersHp);
                host.Run(0.6f);
                Assert.Empty(bm.mFighters);
                Assert.NotNull(Engine.Find("battle2_bluebot"));
                Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 2));
                bm = BattleMgr.inst;
                Assert.Equal(bm.mMaxEnemysHp, bm.mEnemysHp);
                Assert.Equal(bm.mMaxFightersHp, bm.mFightersHp);
                Assert.Equal(0, bm.mEShieldValue + bm.mCurseValue);
                Assert.NotNull(UMain.mr.uWinFirstPlay);
                Assert.Null(UMain.mr.newBoard);
                Assert.Equal(0, PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0));
            }
        }

        [Fact]
        public void BuffsTickSplitStunReplaceAndClean()
        {
            using (GameHost host = StartHeld())
            {
                BattleMgr bm = BattleMgr.inst;
                Fighter hero = bm.mFighters[0], boss = bm.mEnemys[0];
                List<BattleOnDamageEvent> ticks = new List<BattleOnDamageEvent>();
                ISubscriber sub = EventManager.Subscribe("Battle:OnDamage");
                sub.Handler = a => ticks.Add((BattleOnDamageEvent)a);
                // A DoT on the boss and a HoT on the team (3 s each): one tick a second, the last takes the rest.
                bm.AddBuff(701, 100, hero);
                bm.AddBuff(709, 100, hero);
                host.Run(3.1f);
                Assert.Equal(new[] { 33, 33, 34 }, ticks.Where(d => d.mSkillType == SkillType.Damage && d.mTarget == boss).Select(d => d.mDamage));
                Assert.Equal(new[] { 33, 33, 34 }, ticks.Where(d => d.mSkillType == SkillType.Revive && d.mTarget == hero).Select(d => d.mDamage));
                Assert.Empty(bm.mEnemyBuffs);
                Assert.Empty(bm.mFighterBuffs);
                sub.Unsubscribe();

                // A stun lasts value/500 s, at least 0.1 s, on the other side's leader.
                hero.mIsStun = false;
                bm.AddBuff(702, 20, boss);
                Assert.Equal(0.1f, bm.mFighterBuffs[0].mMaxTime);
                host.Run(GameHost.FRAME);
                Assert.True(hero.mIsStun);
                host.Run(0.15f);
                Assert.False(hero.mIsStun);
                Assert.Empty(bm.mFighterBuffs);

                // A buff of the same id ends the old one, and what it set, before it starts.
                bm.AddBuff(704, 50, hero);
                Buff first = bm.mFighterBuffs[0];
                host.Run(GameHost.FRAME);
                Assert.Equal(50, bm.mShieldValue);
                bm.AddBuff(704, 80, hero);
                Assert.Equal(0, bm.mShieldValue);
                Assert.NotSame(first, Assert.Single(bm.mFighterBuffs));
                host.Run(GameHost.FRAME);
                Assert.Equal(80, bm.mShieldValue);

                // Clean ends the stuns on its side, two side by side in one go.
                TableMgr.inst.BuffArray.items.Add(new obdelin.CONFIG_BUFF { id = 7021, type = 2, target = "1", time = 2 });
                bm.AddBuff(702, 1500, boss);
                bm.AddBuff(7021, 1500, boss);
                host.Run(GameHost.FRAME);
                Assert.True(hero.mIsStun);
                bm.AddBuff(712, 0, hero);
                host.Run(GameHost.FRAME);
                Assert.False(hero.mIsStun);
                Assert.DoesNotContain(bm.mFighterBuffs, b => b.mBuffData.type == 2);

                // A dedication or fighting bonus that no heal or hit used ends with its buff; an enemy's buff of target "0"
                // (neither side named: it sits in the caster's list) leaves that list.
                TableMgr.inst.BuffArray.items.Add(new obdelin.CONFIG_BUFF { id = 705, type = 5, target = "0", time = 1 });
                TableMgr.inst.BuffArray.items.Add(new obdelin.CONFIG_BUFF { id = 706, type = 6, target = "2", time = 1 });
                bm.AddBuff(705, 30, boss);
                bm.AddBuff(706, 20, hero);
                host.Run(GameHost.FRAME);
                Assert.True(bm.mEDedicationValue == 30 && bm.mFightingValue == 20);
                host.Run(1);
                Assert.True(bm.mEDedicationValue == 0 && bm.mFightingValue == 0);
                Assert.Empty(bm.mEnemyBuffs);
            }
        }

        [Fact]
        public void EnergyFromActionsAndHitsSpecialsOnlyOnAFullBar()
        {
            using (GameHost host = StartHeld())
            {
                BattleMgr bm = BattleMgr.inst;
                Fighter hero = bm.mFighters[0], boss = bm.mEnemys[0];
                // An action gives its side 10, its hit gives the side hit 5.
                hero.mTime = 10.5f;
                bm.DoAction(hero, boss);
                Assert.Equal(10, bm.mFighterEnergy);
                Assert.Equal(0, bm.mEnemyEnergy);
                Assert.True(host.RunUntil(() => bm.mEnemyEnergy == 5, 3));
                boss.mTime = 10.5f;
                bm.DoAction(boss, hero, true);
                Assert.Equal(15, bm.mEnemyEnergy);
                Assert.True(host.RunUntil(() => bm.mFighterEnergy == 15, 3));

                // A hero card fires the special only on a full bar.
                bm.mFighterEnergy = 90;
                host.Click("small_11002");
                Assert.Equal(90, bm.mFighterEnergy);
                Assert.Null(Engine.Find("tBiShaCont"));
                bm.mFighterEnergy = bm.mMaxFighterEnergy;
                host.Click("small_11002");
                Assert.Equal(0, bm.mFighterEnergy);
                Assert.NotNull(Engine.Find("tBiShaCont"));
                Assert.True(boss.isEnergyFight);
                host.Run(3.5f);
                Assert.False(boss.isEnergyFight);

                // The enemies' special fires when a hit fills their bar; at half their HP or less their healer casts it.
                bm.mEnemyEnergy = 95;
                bm.mEnemysHp = bm.mMaxEnemysHp / 2;
                bm.mFightersHp = bm.mMaxFightersHp / 3;// the rule after it would pick the boss
                List<Fighter> attackers = new List<Fighter>();
                EventManager.Subscribe("Battle:OnDamage").Handler = a => attackers.Add(((BattleOnDamageEvent)a).mAttacker);
                hero.mTime = 10.5f;
                bm.DoAction(hero, boss);
                Assert.True(host.RunUntil(() => bm.mEnemyEnergy == 0, 3));
                Assert.NotNull(Engine.Find("tBiShaCont"));
                Assert.True(hero.isEnergyFight);
                Assert.True(host.RunUntil(() => attackers.Contains(bm.mEnemys[1]), 3));
                Assert.DoesNotContain(boss, attackers);
            }
        }

        [Fact]
        public void AfterTheFirstPlayTheCountdownAndTheLeaveButtonEndABattleAsALoss()
        {
            using (GameHost host = new GameHost(1))
            {
                List<bool> ends = new List<bool>();
                EventManager.Subscribe("Battle:End").Handler = a => ends.Add(((BattleEndEvent)a).mResult);
                foreach (string guide in new[] { "0,0,25,0,0", "0,0,26,0,0" })
                {
                    // A maze battle of entrust 100103 (60 s), as UWinBattle readies it.
                    Dt.inst.mguide = guide;
                    UWinBattle win = UMain.mr.uWinBattle = new UWinBattle();
                    win.mNowE = win.GetEntrustDataByID(100103);
                    List<MagicGirlsForFight> girls = Dt.inst.dGirls.Select(g => new MagicGirlsForFight(g)).ToList();
                    List<FightMonster> monsters = new List<FightMonster> { new FightMonster(3104, win.mNowE, 0, 0) };
                    win.RefreshGirlsAtk(girls);
                    win.RefreshMonstersAtk(monsters);
                    BattleMgr.inst.ShowVS(win, girls, monsters, win.mMaxHp, win.mMaxEHp, 0);
                    Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 2));
                    foreach (Fighter f in BattleMgr.inst.mFighters.Concat(BattleMgr.inst.mEnemys))
                        f.mIsStun = true;
                    Assert.Equal("01:00", BattleMgr.inst.tTimeLabel.Text);
                    // The leave button shows from guide step 26 on; without it the battle lasts until the countdown ends.
                    bool leave = guide == "0,0,26,0,0";
                    Assert.Equal(leave, Engine.Find("blueBtn_bg") != null);
                    if (leave)
                        host.Click("blueBtn_bg");
                    else
                    {
                        host.Run(59.5f);
                        Assert.True(BattleMgr.inst.mIsStartBattle);
                        host.Run(1);
                    }
                    Assert.False(BattleMgr.inst.mIsStartBattle);
                    host.Run(0.6f);
                    UnityEngine.Object.Destroy(win.go);
                }
                Assert.Equal(new[] { false, false }, ends);
            }
        }

        [Fact]
        public void AMissBlocksTheSkillsBuff()
        {
            using (GameHost host = StartHeld())
            {
                BattleMgr bm = BattleMgr.inst;
                Fighter hero = bm.mFighters[0], boss = bm.mEnemys[0];
                // Aqua's skill heals her side over time (buff 709) when it hits; no hit chance, no heal.
                int hp = bm.mEnemysHp;
                bm.mMingzhong = 0;
                hero.mTime = 10.5f;
                bm.DoAction(hero, boss);
                host.Run(2);
                Assert.Equal(hp, bm.mEnemysHp);
                Assert.Empty(bm.mFighterBuffs);
                bm.mMingzhong = 100;
                bm.mEShanbi = 0;
                hero.mTime = 10.5f;
                bm.DoAction(hero, boss);
                host.Run(2);
                Assert.True(bm.mEnemysHp < hp);
                Assert.Contains(bm.mFighterBuffs, b => b.mID == 709);

                // Blaze's skill hits in three parts, each a third, the last the rest.
                Fighter blaze = bm.mFighters.Find(f => f.mGirlID == 1002);
                List<int> parts = new List<int>();
                EventManager.Subscribe("Battle:OnDamage").Handler = a => { if (((BattleOnDamageEvent)a).mAttacker == blaze) parts.Add(((BattleOnDamageEvent)a).mDamage); };
                blaze.mTime = 10.5f;
                bm.DoAction(blaze, boss);
                host.Run(1);
                Assert.Equal(3, parts.Count);
                Assert.True(parts[0] == parts[1] && parts[2] - parts[0] >= 0 && parts[2] - parts[0] < 3);
            }
        }
    }
}
