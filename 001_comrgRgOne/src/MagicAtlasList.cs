namespace com.rg.RgOne
{
    /// <summary>
    /// The witch atlas (type button 2): the names of all the girls of the table over the dormitory; a click
    /// on the cover closes it.
    /// </summary>
    public class MagicAtlasList
    {
        public ITask[] mEyeTask;
        public int mActorDefaultID;

        public MagicAtlasList()
        {
            RgContainer tCont = RgCreator.CreateContainer(UMain.mr.uWinDormitory.mMainCont, "mMagicAtlasList", 0, 0, 10, 0);
            UtilUI.CreateCoverLayer(tCont, 0xff, 0.5f).GetEventLis().onClick += (_go) => { tCont = UtilG.Destory(tCont); };
            var tGirls = TableMgr.inst.MagicGirlArray.items;
            for (int i = 0; i < tGirls.Count; i++)
            {
                RgCreator.CreateText(tCont, tGirls[i].name, -400 + (i % 5) * 200, 200 - (i / 5) * 60, tCont.Depth + 1, 24);
            }
        }
    }
}
