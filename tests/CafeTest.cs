using System.Collections;
using System.Reflection;
using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    public class CafeTest
    {
        /// <summary>
        /// The café from the home board. The picker, sorted by level, refuses a girl below level 5 and invites one of
        /// level 5 or more, who greets; serving is refused while she greets, then takes the silver, plays the dish and her
        /// line about it, fills the fullness bar and the heart; on the third dish her level rises (level panel) and she ends
        /// the date with a gift; leaving closes the café and gives the board back.
        /// </summary>
        [Fact]
        public void CafeDateFromTheBoard()
        {
            using (GameHost host = new GameHost(1))
            {
                int updates = Updates();
                host.Click("coffee_1");
                Dt.inst.dMgCoffee.fs.Reverse();// the picker sorts any order the server sends
                host.Click("binfo_09");
                string tree = Engine.Tree();
                Assert.True(tree.IndexOf("small_11001") < tree.IndexOf("small_11002"));// levels 6, 5, 3, 1
                Assert.True(tree.IndexOf("small_11002") < tree.IndexOf("small_11003"));
                Assert.True(tree.IndexOf("small_11003") < tree.IndexOf("small_11004"));
                ClickHead(host, 11003);// level 3
                Assert.Contains("少女亲密度达到5级才能被邀请哦", Engine.Tree());
                host.Click("redBtn_bg");
                Assert.Null(Engine.Find("npcCont"));
                ClickHead(host, 11001);// level 6, affection 30/120
                host.Click("redBtn_bg");
                Assert.Null(Engine.Find("mGirlsCont"));
                Assert.NotNull(Engine.Find("npcCont"));
                Assert.Contains("\"30/120\"", Engine.Tree());
                host.Click("binfo_10");// serve while she greets
                Assert.Equal(5000, Dt.inst.dCub.s);
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"Hello! Thank you for inviting me to the cafe.\""), 5));
                host.Run(0.6f);
                Assert.Contains("\"Strawberry cake\"", Engine.Tree());
                Assert.Contains("\"50\"", Engine.Tree());
                Assert.NotNull(Engine.Find("coffee_05"));// cheap

                host.Click("binfo_10");
                Assert.Contains("\"4950\"", Engine.Tree());
                // her line is about the dish she ate, not the next order
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"Strawberry cake! Sweet and fluffy, I love it.\""), 5));
                Assert.Contains("\"Caramel pudding\"", Engine.Tree());
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"60/120\""), 3));
                Assert.Equal(75, Engine.Find("coffee_03").GetComponent<UISprite>().width);
                Assert.Equal(0.5f, Engine.Find("dorm_68").GetComponent<UISprite>().fillAmount);

                host.Click("binfo_10");
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"90/120\""), 8));
                host.Click("binfo_10");
                Assert.True(host.RunUntil(() => Engine.Find("tHeartCont") != null, 8));
                Assert.Contains("\"当前亲密度等级：Lv.7\"", Engine.Tree());
                Assert.Contains("\"0/120\"", Engine.Tree());
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"That was wonderful! Please take this as thanks.\""), 5));
                Assert.True(host.RunUntil(() => Engine.Find("mGiftCont") != null, 3));
                Assert.NotNull(Engine.Find("gift_5002"));
                Assert.Null(Engine.Find("npcCont"));
                Assert.Contains("\"邀请\"", Engine.Tree());
                Assert.Equal(4760, Dt.inst.dCub.s);
                host.Click("maintip_close");
                Assert.Null(Engine.Find("mGiftCont"));

                host.Click("binfo_10");// leave
                Assert.Null(UMain.mr.uWinCoffee);
                Assert.Null(Engine.Find("UWinCoffee"));
                Assert.Equal(updates, Updates());
                Assert.True(Engine.Find("coffee_1").transform.localScale.x > 1);// its random animation
                host.Click("coffee_1");
                Assert.NotNull(UMain.mr.uWinCoffee);
            }
        }

        /// <summary>
        /// The rules under the date, with the serve's answer changed as the server could send it: short silver refuses the
        /// serve; an unknown food shows item 2005; every third order (cnt 3, 6 ...) is hidden; dMgCoffeers "0,..." lets her be
        /// served again, "1,..." ends the date (she is full), "2,...,gift" ends it with that gift; "end date" says goodbye.
        /// </summary>
        [Fact]
        public void CafeOrdersAndEndings()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("coffee_1");
                Invite(host, 11002);
                Dt.inst.dCub.s = 10;
                host.Click("binfo_10");
                Assert.Contains("您的金钱不足,本店未开通学院长赊账功能", Engine.Tree());
                Assert.Null(Engine.Find("dorm_65"));
                Dt.inst.dCub.s = 5000;

                Serve(host, 4, 9999, "0,25");
                Assert.Contains("\"Sandwich\"", Engine.Tree());
                Assert.NotNull(Engine.Find("food_2005"));
                Assert.DoesNotContain("未知菜品", Engine.Tree());
                Serve(host, 3, 2001, "0,50");// "0": she is served again
                Assert.Contains("\"未知菜品\"", Engine.Tree());
                Assert.Contains("\"？？？\"", Engine.Tree());
                Assert.Null(Engine.Find("food_2001"));
                Serve(host, 6, 2002, "1,75");
                Assert.Contains("\"未知菜品\"", Engine.Tree());
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"I'm so full... I can't eat another bite!\""), 5));
                Assert.True(host.RunUntil(() => Engine.Find("npcCont") == null, 5));
                Assert.Contains("\"邀请一位少女来约会吧.\"", Engine.Tree());
                Assert.Null(Engine.Find("mGiftCont"));

                Invite(host, 11002);
                Serve(host, 0, 2002, "2,100,5003");
                Assert.True(host.RunUntil(() => Engine.Find("mGiftCont") != null, 8));
                Assert.NotNull(Engine.Find("gift_5003"));
                Assert.Contains("\"Teddy bear\"", Engine.Tree());
                host.Click("maintip_close");

                Invite(host, 11001);
                host.Click("binfo_09");// end date
                Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"It's getting late, I should go. See you next time!\""), 5));
                Assert.True(host.RunUntil(() => Engine.Find("npcCont") == null, 2));
                Assert.Contains("\"邀请\"", Engine.Tree());
                Assert.Contains("\"离开\"", Engine.Tree());
                Assert.Null(Engine.Find("coffee_04"));
            }
        }

        private static void ClickHead(GameHost host, int clothesId)
        {
            Assert.True(Engine.Click(Engine.Find("small_" + clothesId).transform.parent.gameObject));
            host.Run(GameHost.FRAME);
        }

        /// <summary>Invites the girl and waits for her greeting to end.</summary>
        private static void Invite(GameHost host, int clothesId)
        {
            host.Click("binfo_09");
            ClickHead(host, clothesId);
            host.Click("redBtn_bg");
            Assert.True(host.RunUntil(() => Engine.Tree().Contains("\"Hello! Thank you for inviting me to the cafe.\""), 5));
            host.Run(0.6f);
        }

        /// <summary>Serves, gives the answer another order and ending, and waits for the heart to rise.</summary>
        private static void Serve(GameHost host, int cnt, int food, string rs)
        {
            host.Click("binfo_10");
            Dt.inst.dMgCoffee.cnt = cnt;
            Dt.inst.dMgCoffee.food = food;
            Dt.inst.dMgCoffeers = rs;
            Assert.True(host.RunUntil(() => Engine.Find("dorm_65") != null, 8));
            Assert.True(host.RunUntil(() => Engine.Find("dorm_65") == null, 2));
        }

        private static int Updates()
        {
            return ((IList)typeof(RgMono).GetField("mUpdates", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count;
        }
    }
}
