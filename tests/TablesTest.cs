using com.rg.RgOne;
using Xunit;

namespace RgOne.Tests
{
    public class TablesTest
    {
        /// <summary>The shipped tables load through TableMgr, and the training bonus spends its tiers in order.</summary>
        [Fact]
        public void ShippedTablesLoadAndTrainingBonusSpendsTiersInOrder()
        {
            using (new GameHost(1))
            {
                TableMgr t = TableMgr.inst;
                Assert.NotEmpty(t.SkillArray.items);
                Assert.NotNull(t.GetItemData(2005));
                Assert.Null(t.GetItemData(-7));
                // Row 1: stargrow "2,3", starlv "5,5": the first 5 levels give 2 each, the next ones 3 each.
                Assert.Equal(6f, BattleMgr.inst.GetIntensifyValue(1, 3));
                Assert.Equal(10f + 3 * 3f, BattleMgr.inst.GetIntensifyValue(1, 8));
                Assert.Equal(25f, BattleMgr.inst.GetIntensifyValue(1, 99));
                Assert.Equal(0f, BattleMgr.inst.GetIntensifyValue(1, 0));
                Assert.Equal(0f, BattleMgr.inst.GetIntensifyValue(1, -2));
            }
        }
    }
}
