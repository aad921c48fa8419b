/*
 * Starts the game through two GameHosts, made with 1 and then 0, and checks from UMain's windows
 * and Engine.Tree's text which first screen each one opens.
 */
using com.rg.RgOne;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    public class StartTest
    {
        /// <summary>UMain logs in; a known player gets the home board (café click opens the café), a new one the first play.</summary>
        [Fact]
        public void StartOpensHomeBoardOrFirstPlay()
        {
            using (GameHost host = new GameHost(1))
            {
                string tree = Engine.Tree();
                Assert.Contains("NewBoard", tree);
                foreach (string skin in new[] { "coffee_1", "dorm_1", "mazegate_1", "bakery_1" })
                    Assert.Contains(skin + " [Build/" + skin + "] (", tree);
                Assert.Equal(4, UMain.mr.newBoard.mDicHadBuild.Count);
                Assert.Null(UMain.mr.uWinFirstPlay);
                host.Click("coffee_1");
                Assert.NotNull(UMain.mr.uWinCoffee);
                Assert.Contains("UWinCoffee", Engine.Tree());
            }
            using (GameHost host = new GameHost(0))
            {
                Assert.NotNull(UMain.mr.uWinFirstPlay);
                // The new player gets no home board at all: newBoard stays null.
                Assert.Null(UMain.mr.newBoard);
                Assert.Contains("UWinFirstPlay", Engine.Tree());
                Assert.DoesNotContain("NewBoard", Engine.Tree());
            }
        }
    }
}
