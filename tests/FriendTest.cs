using com.rg.RgOne;
using UnityEngine;
using Xunit;
using static RgOne.Tests.GameHost;

namespace RgOne.Tests
{
    /// <summary>The friend's home and its building's battle (friend mode of the maze event path).</summary>
    public class FriendTest
    {
        private static void PickGirl(GameHost host, int id)
        {
            GameObject go = Engine.Active().Find(o => o.GetComponent<UIEventListener>()?.parameter is SelectGirlItem s && s.netData.i == id);
            Assert.True(go != null && Engine.Click(go), "no girl card " + id);
            host.Run(GameHost.FRAME);
        }

        /// <summary>Clicks the active object of that name under the object named parent, then runs a frame.</summary>
        private static void ClickIn(GameHost host, string parent, string name)
        {
            GameObject go = Engine.Active().Find(o => o.name == name && Under(o.transform, parent));
            Assert.True(go != null && Engine.Click(go), "nothing to click: " + name + " in " + parent);
            host.Run(GameHost.FRAME);
        }

        private static bool Under(Transform t, string parent)
        {
            return t != null && (t.name == parent || Under(t.parent, parent));
        }

        private static string Item(int id)
        {
            return MultiLanguage.inst.Format(TableMgr.inst.GetItemData(id).name);
        }

        /// <summary>
        /// Board → friend home → the event (no girl: the prompt) → two girls → talk → pre-battle with no bread cost →
        /// battle (i12) → win reported with i13 (its rewards shown, the sign gone) → closing goes home.
        /// </summary>
        [Fact]
        public void FriendBuildingBattleFromTheBoard()
        {
            using (GameHost host = new GameHost(1, "4"))
            {
                UMain rt = UMain.mr;
                host.Click("btn_friend");
                Assert.False(rt.newBoard.active);
                Assert.True(MazeMgr.inst.mIsFriend);
                Assert.True(rt.uHomeInfo.IsAskFriend);
                Assert.Equal(11, rt.uWinFriendHome.mBid);
                Assert.NotNull(Engine.Find("coffee_2"));// the friend's café, level 2

                host.Click("fhome_event");
                Shows(MultiLanguage.inst.Format("build_200001_desc"));
                host.ClickText("进入");
                Shows("学园长, 当前您没有魔女去参加战斗哦");
                Assert.Null(Engine.Find("TalkGroup"));

                PickGirl(host, 1001);
                PickGirl(host, 1002);
                host.ClickText("进入");
                Assert.NotNull(Engine.Find("TalkGroup"));
                host.ClickText("跳过");
                Assert.True(host.RunUntil(() => Engine.Find("battle2_startbtn") != null, 2));
                Assert.Null(Engine.Find("mbd"));// no bread on the start button
                host.Click("battle2_startbtn");// with no bread taken along: the friend's help skips the check
                Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 3));
                Assert.Equal(new[] { 1001, 1002 }, rt.uWinBattle.mMagicGirlsList.ConvertAll(g => g.mid));

                Assert.True(host.RunUntil(() => rt.uWinBattle == null, 90));
                Shows("帮忙成功, 获得 " + Item(4002) + "×1 " + Item(5001) + "×1");
                Assert.Null(Engine.Find("fhome_event"));
                Assert.Null(Engine.Find("BattleCont"));

                host.Click("maintip_close");
                Assert.Null(rt.uWinFriendHome);
                Assert.True(rt.newBoard.active);
                Assert.False(MazeMgr.inst.mIsFriend);
                Assert.False(rt.uHomeInfo.IsAskFriend);
                host.Click("coffee_1");
                Assert.NotNull(rt.uWinCoffee);
            }
        }

        /// <summary>
        /// Picking again puts a girl back (the team keeps the picking order); closing the event popup clears the sign
        /// (back on the next visit); the pre-battle screen's back and a lost battle return to the friend's home with
        /// the event still there; leaving closes the left-over battle window and gives the board its input back.
        /// </summary>
        [Fact]
        public void FriendHomeRules()
        {
            using (GameHost host = new GameHost(1, "4"))
            {
                UMain rt = UMain.mr;
                host.Click("btn_friend");
                host.Click("fhome_event");
                ClickIn(host, "mEventCont", "maintip_close");
                Assert.Null(Engine.Find("fhome_event"));
                host.Click("maintip_close");
                host.Click("btn_friend");
                Assert.NotNull(Engine.Find("fhome_event"));

                PickGirl(host, 1003);
                PickGirl(host, 1004);
                PickGirl(host, 1003);
                Assert.Equal(new[] { 1004 }, rt.uWinFriendHome.mSelectGirlList.ConvertAll(g => g.netData.i));
                host.Click("fhome_event");
                host.ClickText("进入");
                host.ClickText("跳过");
                Assert.True(host.RunUntil(() => Engine.Find("battle2_startbtn") != null, 2));
                host.ClickText("返 回");
                Assert.Null(Engine.Find("battle2_startbtn"));
                host.Click("fhome_event");
                host.ClickText("进入");
                host.ClickText("跳过");
                Assert.True(host.RunUntil(() => Engine.Find("battle2_startbtn") != null, 2));
                host.Click("battle2_startbtn");
                Assert.True(host.RunUntil(() => BattleMgr.inst.mIsStartBattle, 3));
                Assert.True(host.RunUntil(() => !BattleMgr.inst.mIsStartBattle, 120));// the level-1 girl alone loses
                host.Run(1);
                Assert.Null(Engine.Find("BattleCont"));
                Assert.NotNull(Engine.Find("fhome_event"));
                Assert.NotNull(rt.uWinBattle);

                ClickIn(host, "UWinFriendHome", "maintip_close");
                Assert.Null(rt.uWinBattle);
                Assert.Null(Engine.Find("UWinBattle"));
                host.Click("coffee_1");
                Assert.NotNull(rt.uWinCoffee);
            }
        }
    }
}
