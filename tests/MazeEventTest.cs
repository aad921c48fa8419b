/*
 * Plays the maze through a GameHost as a player would: objects are clicked by name or by label
 * text, frames are run, and the checks read label texts on active objects, the MazeMgr, BattleMgr
 * and UMain singletons, and the battle window's private bag dictionary through reflection. Team,
 * Maze, Go, Up, Tile and Locked are the shared steps. Every test first passes the maze gate's team
 * screen; after that, Go moves by grid coordinate and Tile moves loot between a mask's finds and
 * the bag. Win is read anew on each use, because leaving the maze closes the battle window and
 * UMain drops it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    /// <summary>The maze's battle, ambush and house events, from the maze gate on.</summary>
    public class MazeEventTest
    {
        /// <summary>
        /// These are the label prefixes of the pre-battle team rates, colour tags included; the
        /// checks append the value and the closing tag, as in HIT + "54%[-]".
        /// </summary>
        private const string HIT = "[2eabed]团队命中:[-][5fb15d]", DODGE = "[2eabed]团队闪避:[-][5fb15d]", DEF = "[2eabed]团队防御:[-][5fb15d]";
        private static UWinBattle Win { get { return UMain.mr.uWinBattle; } }

        /// <summary>The maze gate's team screen: the girls of these level labels, n clicks on the item of that icon, "出 发".</summary>
        private static void Team(GameHost host, string[] girls, string item = null, int n = 0)
        {
            host.Click("mazegate_1");
            host.Run(1);
            foreach (string g in girls)
                host.ClickText(g);
            if (item != null)
            {
                // The plus button opens the item list, whose icons Up climbs from to the clickable
                // entry, one item per click.
                host.Click("battle2_plus");
                host.Run(1);
                for (int i = 0; i < n; i++)
                    Up(host, item);
            }
            host.ClickText("出 发");
        }

        private static GameHost Maze(params string[] girls)
        {
            GameHost host = new GameHost(1, "7");
            Team(host, girls);
            return host;
        }

        private static void Go(GameHost host, int x, int y)
        {
            // The grid is looked up by coordinate, so a coordinate outside the maze throws
            // KeyNotFoundException. The click must land on its sprite's game object or the test
            // fails, and one frame then lets the move take effect.
            Assert.True(Engine.Click(MazeMgr.inst.mMazeGridDic[new MazeCoord { x = x, y = y }].mSprite.go));
            host.Run(GameHost.FRAME);
        }

        /// <summary>Clicks the nearest clickable parent of the active object of that name.</summary>
        private static void Up(GameHost host, string name)
        {
            // The walk starts at the first active object of that name and climbs parent by parent
            // until Engine.Click accepts one. With no such object, or no clickable ancestor, it
            // ends in a NullReferenceException.
            for (Transform t = Engine.Active().Find(o => o.name == name).transform; !Engine.Click(t.gameObject); t = t.parent) { }
            host.Run(GameHost.FRAME);
        }

        /// <summary>Clicks the loot tile with that icon under the mask (finds or bag side).</summary>
        private static void Tile(GameHost host, RgContainer mask, string icon)
        {
            // The icon sprite sits two levels under the tile that takes the click, hence the
            // parent's parent. The first sprite under the mask with that name is used.
            UISprite s = Array.Find(mask.go.GetComponentsInChildren<UISprite>(), x => x.spriteName == icon);
            Assert.True(Engine.Click(s.transform.parent.parent.gameObject), icon);
            host.Run(GameHost.FRAME);
        }

        /// <summary>Past the battle grid (its popup closed) to the locked grid, "进入".</summary>
        private static void Locked(GameHost host)
        {
            Go(host, 1, 0);
            host.Click("maintip_close");
            Go(host, 1, 1);
            Go(host, 2, 1);
            host.ClickText("进入");
        }

        private static void Skip(GameHost host)
        {
            host.ClickText("跳过");
            host.Run(1);
        }

        /// <summary>
        /// This matches a label's whole text, so a caller must give colour tags and spacing exactly
        /// as the label has them.
        /// </summary>
        private static bool Has(string text) => Engine.Active().Exists(o => o.GetComponent<UILabel>()?.text == text);

        /// <summary>
        /// Keys are item ids with an i appended, as 4001i. An item that reaches 0 has no key at
        /// all, as the key and bread checks show.
        /// </summary>
        private static Dictionary<string, FightItem> Bag() =>
            (Dictionary<string, FightItem>)typeof(UWinBattle).GetField("mBagItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Win);

        /// <summary>A battle grid's popup, the talk, the pre-battle screen, the fight to its win, a find taken, back to the maze.</summary>
        [Fact]
        public void EventBattleRunsToItsWinAndTheLootIsTaken()
        {
            using (GameHost host = Maze("Lv.4", "Lv.3", "Lv.2"))
            {
                Go(host, 1, 0);
                Assert.True(Has("Goblin camp"));
                host.ClickText("进入");
                Assert.True(Has("Rouge: Turn back, this camp is ours."));
                // The battle grid at (1,0) carries event 801; the ambush test later finds the same
                // id at (0,1).
                Assert.Equal(801, MazeMgr.inst.mMazeGridDic[new MazeCoord { x = 1, y = 0 }].mData.id);
                host.Click("talk_bg");
                host.Run(1);
                Assert.True(Has("[2eabed]队长技能:[-][5fb15d]All members HP +10%[-]") && Has("×1"));
                host.ClickText("开始战斗");
                // Bread starts at 10, loses 1 for the step onto (1,0) and 1 for starting this
                // fight, leaving 8. The ambush at (0,1) ends at 9 because its fight costs none.
                Assert.Equal(8, MazeMgr.inst.mBreadNum);
                Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 3));
                Assert.True(host.RunUntil(() => !BattleMgr.inst.mIsStartBattle, 120));
                BattleMgr.inst.GetOutFromBattle();// the countdown's end while the enemy fades: the win stands
                Assert.True(host.RunUntil(() => Engine.Find("mResultCont") != null, 3));
                // A win takes no bread, and with no items taken along, the bag's 8/20 is just the
                // 8 bread; the material taken next makes it 9/20.
                Assert.Equal(8, MazeMgr.inst.mBreadNum);
                Assert.True(Has("8/20"));
                Tile(host, Win.mVicMask, "mat_4001");
                Assert.True(Has("9/20"));
                host.ClickText("确定");
                Assert.True(Engine.Find("mResultCont") == null && Engine.Find("mMazeCont") != null);
                // Confirming writes the taken find into the bag under 4001i.
                Assert.Equal(1, Bag()["4001i"].mNum);
                Assert.Equal(1, Dt.inst.dMaze.d);
                Go(host, 1, 1);// the map takes input again
                Assert.Equal(1, MazeMgr.inst.mNowEventGrid.mCoordinate.y);
            }
        }

        /// <summary>The house's finds through the server, one taken, "全部收取" takes the rest and leaves; it is empty then.</summary>
        [Fact]
        public void HouseGivesItsFindsOnce()
        {
            using (GameHost host = Maze("Lv.4", "Lv.3"))
            {
                // Stepping onto (1,0) only shows the battle popup, and closing it leaves the fight
                // alone. The house at (2,0) is then reached with 10 - 2 = 8 bread.
                Go(host, 1, 0);
                host.Click("maintip_close");
                Go(host, 2, 0);
                Assert.True(Has("废弃小屋") && Has("背包 8/20"));
                Tile(host, Win.mHouseEventMask, "mat_4001");
                Assert.True(Has("背包 9/20"));
                host.ClickText("全部收取");
                Assert.Null(Engine.Find("mDropCont"));
                // The house held two 4001 and one 2003. One was taken by its tile and the other
                // two by the collect-all button, which also closes the finds: 8 bread + 3 = 11.
                Assert.True(Bag()["4001i"].mNum == 2 && Bag()["2003i"].mNum == 1 && Has("11/20"));
                Go(host, 1, 0);
                host.Click("maintip_close");
                Go(host, 2, 0);
                // A second visit to the emptied house only shows its empty message.
                Assert.True(Has("这间房屋已经什么都没有了"));
                Go(host, 1, 0);
                // Moving back to (1,0) shows the map still takes input after the empty house.
                Assert.Equal(1, MazeMgr.inst.mNowEventGrid.mCoordinate.x);
            }
        }

        /// <summary>An ambush goes to its fight without a bread cost and wins its loot; closing the window goes home.</summary>
        [Fact]
        public void AmbushWinsWithoutBreadThenTheWindowCloses()
        {
            using (GameHost host = Maze("Lv.4", "Lv.3", "Lv.2"))
            {
                // The ambush grid at (0,1) opens its talk on arrival, with no popup to enter.
                Go(host, 0, 1);
                Assert.True(Has("Rouge: Surprise! You walked right into my trap."));
                Skip(host);
                Assert.Null(Engine.Find("mbd"));
                host.ClickText("开始战斗");
                Assert.Equal(9, MazeMgr.inst.mBreadNum);
                // GetOutFromBattle is not called here; the fight is left to reach its result
                // window by itself within 120 seconds.
                Assert.True(host.RunUntil(() => Engine.Find("mResultCont") != null, 120));
                Assert.NotNull(Engine.Find("mat_4003"));
                host.ClickText("确定");
                // Confirming clears mIsAnLei, and the grid keeps its event id afterwards.
                Assert.False(Win.mIsAnLei);
                Assert.Equal(801, MazeMgr.inst.mMazeGridDic[new MazeCoord { x = 0, y = 1 }].mData.id);
                host.ClickText("返回学园");
                Assert.True(UMain.mr.uWinBattle == null && !MazeMgr.inst.mIsMazeStart);
                // After 3.5 seconds back home, the Sound object's clip is a day or night
                // background track, and the café building answers clicks again.
                host.Run(3.5f);
                Assert.Matches("bgm_(day|night)", Engine.Find("Sound").GetComponent<AudioSource>().clip.name);
                host.Click("coffee_1");
                Assert.NotNull(UMain.mr.uWinCoffee);
            }
        }

        /// <summary>Team hit, dodge and defence on the pre-battle screen, each with its leader skill once that girl leads.</summary>
        [Fact]
        public void TeamRatesFollowTheLeader()
        {
            using (GameHost host = new GameHost(1, "7"))
            {
                // Every clothes row gets hit 100, dodge 40 and defence 50. 11002 and 11003 get
                // leader ids 2019 and 2018, and leadernum is 20 for 11004 and 50 for all others.
                foreach (obdelin.CONFIG_CLOTHES c in TableMgr.inst.ClothesArray.items)
                {
                    c.mingzhong = "100";
                    c.shanbi = "40";
                    c.fangyu = "50";
                    c.leaderid = c.id == 11002 ? "2019" : c.id == 11003 ? "2018" : c.leaderid;
                    c.leadernum = c.id == 11004 ? "20" : "50";
                }
                foreach (obdelin.CONFIG_MONSTER m in TableMgr.inst.MonsterArray.items)
                    m.shanbi = "100";
                // All four girls go up with Lv.4 first, so she leads.
                Team(host, new[] { "Lv.4", "Lv.3", "Lv.2", "Lv.1" });
                Go(host, 1, 0);
                host.ClickText("进入");
                Skip(host);
                // Leader Aqua (HP skill): hit 130 / (130 + 110), dodge 100 - 93.5 / (93.5 + 52), defence 50 + 15.
                Assert.True(Has(HIT + "54%[-]") && Has(DODGE + "36%[-]") && Has(DEF + "+65[-]"));
                Up(host, "head_11002");// Blaze leads: the others' hit +50 %
                Assert.All(Win.mTeamGirls, g => Assert.True(g.mHd.Depth > g.mBg.Depth));// the swapped heads above their cards
                Assert.True(Has(HIT + "56%[-]") && Has("[2eabed]队长技能:[-][5fb15d]All members ATK +10%[-]"));
                Up(host, "head_11003");// Gale: dodge +50 %
                // Changing leader again drops Blaze's hit bonus, so hit is back at 54%.
                Assert.True(Has(DODGE + "39%[-]") && Has(HIT + "54%[-]"));
                Up(host, "head_11004");// Terra: defence +20 %
                Assert.True(Has(DEF + "+68[-]"));
                // The last head clicked now leads, as the first of mTeamGirls.
                Assert.Equal(11004, Win.mTeamGirls[0].mbattledata.cid);
            }
        }

        /// <summary>No bread at the popup: the bakery way; a locked grid without its key (left in a house): back to blend; with it: the key is used;
        /// the start button short of bread refuses.</summary>
        [Fact]
        public void KeyAndBreadChecks()
        {
            using (GameHost host = Maze("Lv.4", "Lv.3"))
            {
                // 10 - 9 leaves 1 bread, and the step onto (1,0) takes the last one, so entering
                // the fight is refused.
                Win.BreadDown(9);
                Go(host, 1, 0);
                Assert.Equal(0, MazeMgr.inst.mBreadNum);
                host.ClickText("进入");
                Assert.True(Has("面包不足"));
                // The bakery way closes the battle window and shows the bakery's 面包 +10.
                host.ClickText("前往生产");
                Assert.True(UMain.mr.uWinBattle == null && Has("面包 +10"));

                // This starts a fresh run with one key item 1001 taken along.
                Team(host, new[] { "Lv.4", "Lv.3" }, "1001", 1);
                Go(host, 1, 0);
                host.Click("maintip_close");
                Go(host, 2, 0);
                Tile(host, Win.mHouseBagMask, "1001");// the key left in the house: its bag entry goes at 0
                host.Click("maintip_close");
                // Without the key, the locked grid at (2,1) offers the way back to the team
                // screen, which ends the maze.
                Go(host, 2, 1);
                host.ClickText("进入");
                Assert.True(Has("缺少钥匙"));
                host.ClickText("返回合成");
                Assert.True(!MazeMgr.inst.mIsMazeStart && Engine.Find("mTeamCont") != null);
                host.ClickText("返 回");

                // On the third run the key is kept: it sits in the bag at 1, and entering the
                // locked grid uses it up and removes its entry.
                Team(host, new[] { "Lv.4", "Lv.3" }, "1001", 1);
                Assert.Equal(1, Bag()["1001i"].mNum);
                Locked(host);
                Assert.False(Bag().ContainsKey("1001i"));
                Skip(host);
                // All bread is removed, so the start button refuses and no battle2_bluebot object
                // appears.
                Win.BreadDown(MazeMgr.inst.mBreadNum);
                host.ClickText("开始战斗");
                Assert.True(Has("面包不足，请返回学园生产") && Engine.Find("battle2_bluebot") == null);
            }
        }

        /// <summary>Loot moves stop at the bag's capacity, "全部收取" takes only what fits and stays; leaving commits the bag
        /// (edited counts, nothing at 0, the bread); a lost fight halves the bread.</summary>
        [Fact]
        public void LootKeepsToTheBagAndCommits()
        {
            using (GameHost host = new GameHost(1, "7"))
            {
                // Eleven gifts go along; after two steps, 8 bread + 11 gifts give 19/20.
                Team(host, new[] { "Lv.4", "Lv.3" }, "gift_5002", 11);
                Go(host, 1, 0);
                host.Click("maintip_close");
                Go(host, 2, 0);
                Assert.True(Has("背包 19/20"));
                Tile(host, Win.mHouseEventMask, "mat_4001");
                // The first mat_4001 fills the bag to 20/20, and the second is refused as full.
                Tile(host, Win.mHouseEventMask, "mat_4001");
                Assert.True(Has("背包已满") && Has("背包 20/20"));
                Tile(host, Win.mHouseBagMask, "gift_5002");
                // Putting one gift and one bread back into the house frees two slots, giving
                // 18/20.
                Tile(host, Win.mHouseBagMask, "bread");
                Assert.True(Has("背包 18/20"));
                // The house's remaining 4001 and 2003 fit, but the gift and bread put back do not,
                // so the window stays open at 20/20.
                host.ClickText("全部收取");
                Assert.True(Has("背包 20/20") && Engine.Find("mDropCont") != null);
                // Leaving the 2003 in the house gives 19/20, and closing the popup commits the
                // bag.
                Tile(host, Win.mHouseBagMask, "food_2003");
                host.Click("maintip_close");
                Assert.Null(Engine.Find("mDropCont"));
                // Committed: bread is 8 - 1 = 7 with 3002i at 7, gifts are 11 - 1 = 10, there are
                // two 4001 and no 2003 entry.
                Assert.True(MazeMgr.inst.mBreadNum == 7 && Bag()["3002i"].mNum == 7 && Has("19/20"));
                Assert.True(Bag()["5002i"].mNum == 10 && Bag()["4001i"].mNum == 2 && !Bag().ContainsKey("2003i"));

                Go(host, 1, 0);
                host.ClickText("进入");
                Skip(host);
                host.ClickText("开始战斗");
                // The step and the fight each cost one bread: 7 - 2 = 5.
                Assert.Equal(5, MazeMgr.inst.mBreadNum);
                Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 3));
                // Leaving the fight right after it starts counts as a loss: 5 bread lose half
                // rounded down, 2, leaving 3.
                BattleMgr.inst.GetOutFromBattle();
                Assert.True(host.RunUntil(() => Engine.Find("mMazeCont") != null, 3));
                Assert.True(MazeMgr.inst.mBreadNum == 3 && Engine.Find("BattleCont") == null);
            }
        }
    }
}
