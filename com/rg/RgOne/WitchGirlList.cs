namespace com.rg.RgOne
{
    /// <summary>
    /// The dormitory's girl list (type button "enter"), in place of the type buttons: the first girl standing (blinking:
    /// mEyeTask, mActorDefaultID) and a head per UWinDormitory.magicGirlList entry; a click on a head (parameter: the index)
    /// goes to her room through UWinDormitory.OnClickNpc. The back button hides the list and brings the type buttons back.
    /// </summary>
    public class WitchGirlList
    {
        public ITask[] mEyeTask;
        public int mActorDefaultID;
        private RgContainer mCont;

        public WitchGirlList()
        {
            UWinDormitory tDorm = UMain.mr.uWinDormitory;
            tDorm.mTypeBtnCont = UtilG.Destroy(tDorm.mTypeBtnCont);
            mCont = RgCreator.CreateContainer(tDorm.mMainCont, "mWitchGirlList", -1280, 0, 4, 0);
            mActorDefaultID = UtilG.ConvertToInt32(TableMgr.inst.GetClothesData(tDorm.magicGirlList[0].clothesID).acter);
            UtilUI.CreateStaticActor(mCont.tf, 420, -80, mCont.Depth + 1, null, ref mEyeTask, mActorDefaultID, 0).SetScale(0.6f);
            for (int i = 0; i < tDorm.magicGirlList.Count; i++)
            {
                string tHead = TableMgr.inst.GetClothesData(tDorm.magicGirlList[i].clothesID).head;
                RgTexture tHeadTex = RgCreator.CreateTexture(mCont, "externalNGUI/Textures/MagicHead/" + tHead, tHead, -500 + (i % 4) * 180, 150 - (i / 4) * 220, mCont.Depth + 1);
                RgCreator.CreateText(tHeadTex.tf, tDorm.magicGirlList[i].magicGirlName, 0, -80, mCont.Depth + 2, 22);
                UIEventListener tLis = tHeadTex.GetEventLis(true);
                tLis.parameter = i;
                tLis.onClick += tDorm.OnClickNpc;
            }
            RgSprite tBack = RgCreator.CreateSprite(mCont, "internalNGUI/Atlas/Base4/Base4", "maintip_close", -580, 300, mCont.Depth + 2);
            tBack.GetEventLis(true).onClick += (_go) =>
            {
                TalkMgr.inst.StopWinkTask(mEyeTask);
                TalkMgr.inst.mWinkEyes.Remove(mActorDefaultID);
                SetTween(false, () => { mCont = UtilG.Destroy(mCont); });
                tDorm.AddTypeBtn();
            };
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
