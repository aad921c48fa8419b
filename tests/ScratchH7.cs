using System.Collections.Generic;
using System.Linq;
using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    public class ScratchH7
    {
        [Fact]
        public void Countdown()
        {
            using (GameHost host = new GameHost(1))
            {
                foreach (string guide in new[] { "0,0,25,0,0", "0,0,26,0,0" })
                {
                    Dt.inst.mguide = guide;
                    UWinBattle win = new UWinBattle();
                    UMain.mr.uWinBattle = win;
                    win.mNowE = win.GetEntrustDataByID(100103);
                    List<MagicGirlsForFight> girls = Dt.inst.dGirls.Select(g => new MagicGirlsForFight(g)).ToList();
                    List<FightMonster> mons = new List<FightMonster> { new FightMonster(3104, win.mNowE, 0, 0) };
                    win.ReFreshGirlsAtk(girls);
                    win.RefreshMonstersAtk(mons);
                    List<bool> ends = new List<bool>();
                    ISubscriber sub = EventManager.Subscribe("Battle:End");
                    sub.Handler = a => ends.Add(((BattleEndEvent)a).mResult);
                    BattleMgr.inst.ShowVS(win, girls, mons, win.mMaxHp, win.mMaxEHp, 0);
                    Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 2));
                    System.Console.WriteLine(Engine.Tree());
                    foreach (Fighter f in BattleMgr.inst.mFighters.Concat(BattleMgr.inst.mEnemys)) f.mIsStun = true;
                    host.Run(59);
                    Assert.True(BattleMgr.inst.mIsStartBattle);
                    Assert.NotNull(Engine.Find("blueBtn_bg"));
                    host.Run(1.5f);
                    Assert.False(BattleMgr.inst.mIsStartBattle);
                    host.Run(1);
                    Assert.Equal(new[] { false }, ends);
                    sub.Unsubscribe();
                    Object.Destroy(win.go);
                }
            }
        }
    }
}
