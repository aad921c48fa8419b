using obdelin;

namespace com.rg.RgOne
{
    /// <summary>
    /// The witch atlas (type button 2) over the dormitory: the name of every girl of CONFIG_MAGICGIRL beside the first one
    /// standing (blinking: mEyeTask, mActorDefaultID); the close button removes it.
    /// </summary>
    public class MagicAtlasList
    {
        public ITask[] mEyeTask;
        public int mActorDefaultID;

        public MagicAtlasList()
        {
            RgContainer tCont = RgCreator.CreateContainer(UMain.mr.uWinDormitory.mMainCont, "mMagicAtlasList", 0, 0, 10, 0);
            UtilUI.CreateCoverLayer(tCont, 0xff, 0.5f);
            var tGirls = TableMgr.inst.MagicGirlArray.items;
            CONFIG_CLOTHES tClothes = TableMgr.inst.ClothesArray.items.Find(c => c.girlid == tGirls[0].ID.ToString());
            mActorDefaultID = UtilG.ConvertToInt32(tClothes.acter);
            UtilUI.CreateStaticActor(tCont.tf, -420, -80, tCont.Depth + 1, null, ref mEyeTask, mActorDefaultID, 0).SetScale(0.6f);
            for (int i = 0; i < tGirls.Count; i++)
            {
                RgCreator.CreateText(tCont, tGirls[i].name, -100 + (i % 3) * 200, 200 - (i / 3) * 60, tCont.Depth + 1, 24);
            }
            RgSprite tClose = RgCreator.CreateSprite(tCont, "internalNGUI/Atlas/Base4/Base4", "maintip_close", 580, 300, tCont.Depth + 2);
            tClose.GetEventLis(true).onClick += (_go) =>
            {
                TalkMgr.inst.StopWinkTask(mEyeTask);
                TalkMgr.inst.mWinkEyes.Remove(mActorDefaultID);
                tCont = UtilG.Destroy(tCont);
            };
        }
    }
}
