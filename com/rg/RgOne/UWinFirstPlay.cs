using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The first-play battle, opened on the first start (FIRSTPLAY_KEY 0): the player's girls against the
    /// first-play entrust; a loss starts it again, the win opens the home board. After either the battle manager
    /// is dropped: End leaves the side values of the buffs still running (shield, curse ...) to the next battle.
    /// </summary>
    public class UWinFirstPlay : UWin
    {
        public const int FIRSTPLAY_ENTRUST = 100001;
        private ISubscriber mBattleEndSub;

        public override void Init(UMain _rt)
        {
            base.Init(_rt);
            mBattleEndSub = EventManager.Subscribe("Battle:End");
            mBattleEndSub.Handler = delegate (EventArgs args)
            {
                BattleMgr.inst.mWinCont = UtilG.Destroy(BattleMgr.inst.mWinCont);
                BattleMgr.inst = null;
                StartFight();
            };
            StartFight();
        }

        /// <summary>
        /// The team (the login's girls, up to the five slots) and the entrust's monsters at its star level,
        /// their combat values by the maze battle's rules (UWinBattle), then the VS intro.
        /// </summary>
        private void StartFight()
        {
            UWinBattle tRules = new UWinBattle();
            UnityEngine.Object.Destroy(tRules.go);
            List<MagicGirlsForFight> tGirls = new List<MagicGirlsForFight>();
            for (int i = 0; i < Dt.inst.dGirls.Count && i < UWinBattle.CAN_UPGIRL_NUM; i++)
                tGirls.Add(new MagicGirlsForFight(Dt.inst.dGirls[i]));
            obdelin.CONFIG_ENTRUST tE = tRules.GetEntrustDataByID(FIRSTPLAY_ENTRUST);
            List<FightMonster> tMonsters = new List<FightMonster>();
            foreach (string id in tE.monster.Split(','))
                tMonsters.Add(new FightMonster(UtilG.ConvertToInt32(id), tE, 0, 0));
            tRules.RefreshGirlsAtk(tGirls);
            tRules.RefreshMonstersAtk(tMonsters);
            BattleMgr.inst.ShowVS(this, tGirls, tMonsters, tRules.mMaxHp, tRules.mMaxEHp, 0);
        }

        public void Win()
        {
            mBattleEndSub.Unsubscribe();
            BattleMgr.inst = null;
            PlayerPrefs.SetInt("FIRSTPLAY_KEY", 1);
            CloseWin(null);
            UMain.mr.uWinFirstPlay = null;
            UMain.mr.ShowHome();
        }
    }
}
