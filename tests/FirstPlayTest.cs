using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    public class FirstPlayTest
    {
        /// <summary>
        /// A first start plays the first-play battle (VS intro, the fight, a hero card's special on the full bar)
        /// to its win, which opens the home board; the next start goes home at once.
        /// </summary>
        [Fact]
        public void FirstPlayBattleRunsToItsWinThenHome()
        {
            using (GameHost host = new GameHost(0, "4"))
            {
                BattleMgr bm = BattleMgr.inst;
                Assert.NotNull(Engine.Find("battle2_bluebot"));
                Assert.NotNull(Engine.Find("name_1005"));
                Assert.True(host.RunUntil(() => bm.mIsStartBattle, 2));
                host.Run(0.6f);
                Assert.Null(Engine.Find("battle2_bluebot"));
                // The login's four girls against the entrust's two monsters (the healer gets the leader's HP +20 %).
                Assert.Equal(4, bm.mFighters.Count);
                Assert.Equal(2, bm.mEnemys.Count);
                Assert.Equal(2200 + 360, bm.mMaxEnemysHp);
                Assert.Equal("2560/2560", Engine.Find("battle2_redblood").transform.GetChild(0).GetComponent<UILabel>().text);

                Assert.True(host.RunUntil(() => bm.mFighterEnergy >= bm.mMaxFighterEnergy, 30));
                Assert.True(bm.mEnemysHp < bm.mMaxEnemysHp);
                host.Run(GameHost.FRAME);
                Assert.NotNull(Engine.Find("Icon_out_effect_03"));
                host.Click("small_11002");
                Assert.Equal(0, bm.mFighterEnergy);
                Assert.NotNull(Engine.Find("blaze_stand"));
                Assert.True(bm.mFighters[0].isEnergyFight);
                Assert.True(host.RunUntil(() => Engine.Find("Skill_huo_bigfly") != null, 3));
                Assert.True(host.RunUntil(() => Engine.Find("Skill_huo_bighit") != null, 2));

                Assert.True(host.RunUntil(() => UMain.mr.newBoard != null, 60));
                Assert.Equal(0, bm.mEnemysHp);
                Assert.Null(UMain.mr.uWinFirstPlay);
                Assert.Null(Engine.Find("BattleCont"));
                Assert.Equal(1, PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0));

                host.Restart();
                Assert.NotNull(UMain.mr.newBoard);
                Assert.Null(UMain.mr.uWinFirstPlay);
            }
        }
    }
}
