namespace com.rg.RgOne
{
    /// <summary>
    /// The dormitory's girl list (type button "enter"): a card per UWinDormitory.magicGirlList entry; a
    /// click (parameter: the index) goes to her room through UWinDormitory.OnClickNpc.
    /// </summary>
    public class WitchGirlList
    {
        public ITask[] mEyeTask;
        public int mActorDefaultID;
        private RgContainer mCont;

        public WitchGirlList()
        {
            UWinDormitory tDorm = UMain.mr.uWinDormitory;
            mCont = RgCreator.CreateContainer(tDorm.mMainCont, "mWitchGirlList", -1280, 0, 4, 0);
            for (int i = 0; i < tDorm.magicGirlList.Count; i++)
            {
                string tHead = TableMgr.inst.GetClothesData(tDorm.magicGirlList[i].clothesID).head;
                RgSprite tCard = RgCreator.CreateSprite(mCont, "internalNGUI/Atlas/Base2/Base2", "battle2_cardbot", -400 + (i % 5) * 200, 150 - (i / 5) * 220, mCont.Depth + 1);
                RgCreator.CreateTexture(tCard.tf, "externalNGUI/Textures/MagicHead/" + tHead, tHead, 0, 10, tCard.Depth + 1);
                RgCreator.CreateText(tCard.tf, tDorm.magicGirlList[i].magicGirlName, 0, -70, tCard.Depth + 2, 22);
                UIEventListener tLis = tCard.GetEventLis(true);
                tLis.parameter = i;
                tLis.onClick += tDorm.OnClickNpc;
            }
            SetTween(true);
        }

        /// <summary>
        /// Slides the list in (show) or out, then calls onFinish.
        /// </summary>
        public void SetTween(bool show, MDele.MCallback onFinish = null)
        {
            TweenPosition tw = mCont.SetTweenTowardPos(show ? 0 : -1280, 0, 0.3f, UITweener.Style.Once, UITweener.Method.EaseOut);
            if (onFinish != null)
                EventDelegate.Add(tw.onFinished, delegate { onFinish(); }, true);
        }
    }
}
