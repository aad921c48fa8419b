using System.Collections.Generic;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// A friend's home (Dt.inst.dFhome): the friend's building mBuild (server id mBid) with its event sign, and the
    /// player's girls to pick for the help (mSelectGirlList). While it is open the player helps the friend
    /// (MazeMgr.mIsFriend, UHomeInfo.IsAskFriend) and the home board is hidden; the sign opens the building's event
    /// in the battle window (ShowMazeEvent in friend mode). Closing goes home.
    /// </summary>
    public class UWinFriendHome : UWin
    {
        public int mBid;
        public Build mBuild;
        public List<SelectGirlItem> mSelectGirlList = new List<SelectGirlItem>();
        private UMain mRt;
        private RgSprite mEventSign;

        public override void Init(UMain _rt)
        {
            base.Init(_rt);
            mRt = _rt;
            MazeMgr.inst.mIsFriend = true;
            mRt.uHomeInfo.IsAskFriend = true;
            mRt.newBoard.active = false;
            RgContainer tCont = RgCreator.CreateContainer(this, "mFriendCont", 0, 0);
            UtilUI.CreateCoverLayer(tCont, 255, 0.1f);
            tCont.SetPanel().depth = 5;
            mBuild = new Build(Dt.inst.dFhome.b);
            mBid = mBuild.mId;
            mBuild.CreateSprite(tCont, 0, 120);
            mEventSign = RgCreator.CreateSprite(mBuild.mSprite.tf, "internalNGUI/Atlas/Base5/Base5", "fhome_event", 60, 90, 3);
            mEventSign.GetEventLis(true, false, true).onClick += OnClickEvent;
            BuildEventSign(true);
            RgCreator.CreateText(tCont, "选择帮忙的魔女", 0, -90, 2, 25);
            for (int i = 0; i < Dt.inst.dGirls.Count; i++)
            {
                SelectGirlItem tItem = new SelectGirlItem(tCont, i, Dt.inst.dGirls[i]);
                UIEventListener tLis = tItem.mBg.GetEventLis(true);
                tLis.parameter = tItem;
                tLis.onClick += OnClickGirl;
            }
            RgSprite tClose = RgCreator.CreateSprite(tCont, "internalNGUI/Atlas/Base4/Base4", "maintip_close", 560, 300, 2);
            tClose.GetEventLis(true, false, true).onClick += CloseWin;
        }

        /// <summary>
        /// Shows or hides the event sign on mBuild.
        /// </summary>
        public void BuildEventSign(bool b)
        {
            mEventSign.active = b;
        }

        /// <summary>
        /// A girl card picks her for the help or, picked already, puts her back; the team keeps the picking order.
        /// </summary>
        private void OnClickGirl(GameObject _go)
        {
            SelectGirlItem tItem = (SelectGirlItem)RgView.GetListener(_go).parameter;
            if (mSelectGirlList.Remove(tItem))
                tItem.mPicked.active = false;
            else
            {
                mSelectGirlList.Add(tItem);
                tItem.mPicked.active = true;
            }
        }

        private void OnClickEvent(GameObject _go)
        {
            if (mRt.uWinBattle == null)
            {
                mRt.uWinBattle = new UWinBattle();
                mRt.uWinBattle.Init(mRt);
            }
            mRt.uWinBattle.ShowMazeEvent(Dt.inst.dFhome.e, string.Empty);
        }

        /// <summary>
        /// The help was won (answer of i13): the battle window goes, the event with it, and the rewards are shown.
        /// </summary>
        public void BattleWon()
        {
            mRt.uWinBattle.CloseWin(null);
            BuildEventSign(false);
            string tText = "帮忙成功, 获得";
            foreach (RDRewards.Ks tKs in Dt.inst.dRewards.ks)
                tText += " " + MultiLanguage.inst.Format(TableMgr.inst.GetItemData(tKs.i).name) + "×" + tKs.n;
            UWinTool.ShowTextPrompt(mRt, tText);
        }

        public override void CloseWin(GameObject _go)
        {
            if (mRt.uWinBattle != null)
                mRt.uWinBattle.CloseWin(null);
            base.CloseWin(_go);
            MazeMgr.inst.mIsFriend = false;
            mRt.uHomeInfo.IsAskFriend = false;
            mRt.newBoard.active = true;
            mRt.uWinFriendHome = null;
        }
    }

    /// <summary>
    /// A card of the player's girl in the friend's home (netData as the server sent her): head, level, and the mark
    /// mPicked while she is picked for the help.
    /// </summary>
    public class SelectGirlItem
    {
        public RDChoose.Gs netData;
        public RgSprite mBg;
        public RgSprite mPicked;

        public SelectGirlItem(RgContainer parent, int index, RDChoose.Gs data)
        {
            netData = data;
            string tHead = TableMgr.inst.GetClothesData(data.t).head;
            mBg = RgCreator.CreateSprite(parent, "internalNGUI/Atlas/Base2/Base2", "battle2_cardbot", -345 + index * 115, -180, 2);
            RgCreator.CreateTexture(mBg.tf, "externalNGUI/Textures/MagicHead/" + tHead, tHead, 0, 0, mBg.Depth + 1);
            RgCreator.CreateText(mBg.tf, "Lv." + data.l, 0, -45, mBg.Depth + 2, 18);
            mPicked = RgCreator.CreateSprite(mBg.tf, "internalNGUI/Atlas/Base3/Base3", "fhome_picked", 40, 40, mBg.Depth + 2);
            mPicked.active = false;
        }
    }
}
