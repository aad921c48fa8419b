/*
 * Checks the maze gate's team screen and the maze map. It clicks the listener objects that carry
 * girl, item or grid data, then compares label texts through Shows, which comes from GameHost by
 * the static using, and the MazeMgr and battle window state. ClickOn is the shared path: it finds
 * the first active object whose UIEventListener parameter is a T the predicate accepts, so Girl,
 * Item and Grid only say which card, slot or grid they mean. Expected totals are worked out from
 * MagicGirlsForFight built on Dt's girl data, not read off the screen.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.rg.RgOne;
using UnityEngine;
using Xunit;
using static RgOne.Tests.GameHost;

namespace RgOne.Tests
{
    /// <summary>The maze gate's team screen, the maze map with its HUD, moving.</summary>
    public class MazeTest
    {
        /// <summary>Clicks the card or grid whose listener parameter (a T) matches, then runs a frame.</summary>
        private static void ClickOn<T>(GameHost host, Func<T, bool> match) where T : class
        {
            GameObject go = Engine.Active().Find(o => o.GetComponent<UIEventListener>()?.parameter is T t && match(t));
            Assert.True(go != null && Engine.Click(go), "nothing to click: " + typeof(T).Name);
            host.Run(GameHost.FRAME);
        }

        private static void Girl(GameHost host, int id, bool up)
        {
            // A girl's two clickable objects carry the same parameter type. Up picks the one with
            // mBg set and down the one with mClothTex set; the cast gives both sides of the choice
            // one type.
            ClickOn<MagicGirlForBattle>(host, g => g.mBattleData != null && g.mBattleData.mid == id && (up ? (RgView)g.mBg : g.mClothTex) != null);
        }

        private static void Item(GameHost host, int id, bool up)
        {
            // Items work the same way: mBg marks the entry that puts one up, and mIcon the one
            // that takes one down.
            ClickOn<ItemForBattle>(host, i => i.mid == id && (up ? i.mBg : i.mIcon) != null);
        }

        private static void Grid(GameHost host, int x, int y)
        {
            ClickOn<MazeGrid>(host, g => g.mCoordinate.x == x && g.mCoordinate.y == y);
        }

        private static MagicGirlsForFight Fighter(int index)
        {
            // These build fighters straight from Dt's girls, so expected stats do not depend on
            // what the screen computed.
            return new MagicGirlsForFight(Dt.inst.dGirls[index]);
        }

        /// <summary>From the home board through the team screen into the maze, and one move.</summary>
        [Fact]
        public void TeamScreenToMazeAndMove()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("mazegate_1");
                host.Run(0.5f);
                Shows("出战人数：0");
                Girl(host, 1001, true);
                Girl(host, 1004, true);
                Shows("出战人数：2");
                Girl(host, 1004, false);
                Shows("出战人数：1");
                // With only 1001 left up, the attack total equals Fighter(0)'s base attack rounded
                // up.
                Shows(Mathf.CeilToInt(Fighter(0).mBaseAtk).ToString());
                host.Click("battle2_plus");
                host.Run(0.5f);
                Item(host, 1001, true);
                // One item is up and no bread has been added yet, giving 1/20.
                Shows("1/20");

                host.ClickText("出 发");
                Assert.True(MazeMgr.inst.mIsMazeStart);
                Assert.Equal(9, MazeMgr.inst.mMazeGridDic.Count);
                Assert.False(UMain.mr.newBoard.active);
                Assert.Equal(10, MazeMgr.inst.mBreadNum);
                Shows("11%");// 1 of 9 grids searched
                Shows("11/20");// 10 bread and the key
                Shows("The team entered the maze.");

                Grid(host, 2, 0);// not next to (0,0): no move
                Assert.Equal(10, MazeMgr.inst.mBreadNum);
                // A step to an adjacent grid costs one bread and moves the current event grid: 10
                // - 1 = 9.
                Grid(host, 1, 0);
                Assert.Equal(9, MazeMgr.inst.mBreadNum);
                Assert.Equal(1, MazeMgr.inst.mNowEventGrid.mCoordinate.x);
                Shows("9");
                // Two of the nine grids are now searched, giving 22%.
                Shows("22%");
                Shows("Moved on; 9 bread left.");
                Shows("Goblin camp");// the battle grid's event popup

                host.ClickText("返回学园");
                Assert.False(MazeMgr.inst.mIsMazeStart);
                Assert.Null(UMain.mr.uWinBattle);
                Assert.True(UMain.mr.newBoard.active);
            }
        }

        /// <summary>RefreshMsg: the pair bonus (both of a pair up) on attack, the leader's (first up) team skill, the pair marks.</summary>
        [Fact]
        public void TeamTotalsWithPairAndLeader()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("mazegate_1");
                host.Run(0.5f);
                MagicGirlsForFight a = Fighter(0), b = Fighter(1), c = Fighter(2);
                // Leader 1001: whole team HP +10% of the others' base; 1001 and 1002 are a pair (+10% attack each).
                Girl(host, 1001, true);
                // While 1002 is not up, her list card is the parent of head_11002; once she is up,
                // head_11002 itself carries her slot's listener.
                MagicGirlForBattle tListB = (MagicGirlForBattle)Engine.Find("head_11002").transform.parent.GetComponent<UIEventListener>().parameter;
                Assert.True(tListB.mFette.active);
                Assert.Equal("battle_rh", tListB.mFette.mUISprite.spriteName);// her partner's slot colour
                Girl(host, 1002, true);
                // Both partners gain 10% attack; base attacks 50 and 40, for example, give ceil(55
                // + 44) = 99.
                Shows(Mathf.CeilToInt(a.mBaseAtk * (1 + 10f / 100) + b.mBaseAtk * (1 + 10f / 100)).ToString());
                // Leader 1001 adds 10% of the other girl's base HP only: a + b + 0.1 × b, rounded
                // up.
                Shows(Mathf.CeilToInt(a.mBaseHp + b.mBaseHp + b.mBaseHp * 10f / 100).ToString());
                MagicGirlForBattle tSlotB = (MagicGirlForBattle)Engine.Find("head_11002").GetComponent<UIEventListener>().parameter;
                Assert.Equal("battle_rh", tSlotB.mFette.mUISprite.spriteName);
                // One pair mark shows per partner up.
                Assert.Equal(2, Engine.Active().FindAll(o => o.name == "battle2_stars").Count);

                // Leader 1002: whole team attack +10% of the others' base; 1003 is not her pair.
                Girl(host, 1001, false);
                Girl(host, 1002, false);
                Girl(host, 1002, true);
                Girl(host, 1003, true);
                // Her skill is on attack and 1003 is not her pair, so attack is b + c + 10% of c
                // and HP is a plain sum.
                Shows(Mathf.CeilToInt(b.mBaseAtk + c.mBaseAtk + c.mBaseAtk * 10f / 100).ToString());
                Shows(Mathf.CeilToInt(b.mBaseHp + c.mBaseHp).ToString());
                // The list card's pair mark goes once her partner is no longer up.
                Assert.False(tListB.mFette.active);
            }
        }

        /// <summary>PutItemUp: at most MAX_UPITEM_NUM items ("bag full" past it) of at most MAX_ITEM_TYPE kinds.</summary>
        [Fact]
        public void ItemLimitsByCountAndType()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("mazegate_1");
                host.Click("battle2_plus");
                host.Run(0.5f);
                // 12 of 5002 and 8 single kinds make 20 items of 9 kinds.
                for (int i = 0; i < 12; i++)
                    Item(host, 5002, true);
                foreach (int id in new[] { 4001, 1001, 1002, 2001, 2002, 2003, 2004, 2005 })
                    Item(host, id, true);
                Shows("20/20");// 9 kinds
                // A 21st item is refused with the bag-full text.
                Item(host, 2006, true);
                Shows("20/20");
                Shows("背包已满");
                // Taking one 5002 down frees a slot, but a tenth kind is still refused; another
                // 4001, a kind already up, fits.
                Item(host, 5002, false);
                Shows("19/20");
                Item(host, 2006, true);// a tenth kind
                Shows("19/20");
                Item(host, 4001, true);// more of a kind taken
                Shows("20/20");
            }
        }

        /// <summary>BreadDown: one per step, half (rounded down) on a lost battle, the bag's entry gone at zero; no bread, no move.</summary>
        [Fact]
        public void BreadOnMovesAndDeath()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("mazegate_1");
                host.Run(0.5f);
                Girl(host, 1001, true);
                host.ClickText("出 发");
                UWinBattle win = UMain.mr.uWinBattle;
                // 10 - 3 leaves 7.
                win.BreadDown(3);
                Assert.Equal(7, MazeMgr.inst.mBreadNum);
                foreach (int left in new[] { 4, 2, 1, 1 })
                {
                    // A lost battle keeps n minus half of n rounded down: 7 becomes 4, then 2,
                    // then 1, and 1 stays 1 because half of 1 rounds to 0.
                    win.BreadDown(0, true);
                    Assert.Equal(left, MazeMgr.inst.mBreadNum);
                }
                // The last bread goes and its 3002i entry with it.
                win.BreadDown(1);
                Assert.Equal(0, MazeMgr.inst.mBreadNum);
                Shows("0/20");// nothing left in the bag
                Assert.False(((Dictionary<string, FightItem>)typeof(UWinBattle).GetField("mBagItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(win)).ContainsKey("3002i"));
                win.BreadDown(1);// no entry: nothing taken
                Assert.Equal(0, MazeMgr.inst.mBreadNum);
                // With no bread, a step to the adjacent (0,1) is refused and the team stays at y =
                // 0.
                Grid(host, 0, 1);
                Assert.Equal(0, MazeMgr.inst.mNowEventGrid.mCoordinate.y);
                Shows("面包不足，请返回学园生产");
            }
        }
    }
}
