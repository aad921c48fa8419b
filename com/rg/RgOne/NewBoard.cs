using System.Collections.Generic;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The home board: one clickable sprite per built building (Dt.inst.dBuilds); a click asks the server for the
    /// building (bdata) and UMain opens its window from the answer. The friend button opens the friend's home.
    /// </summary>
    public class NewBoard : UWin
    {
        public Dictionary<int, Build> mDicHadBuild = new Dictionary<int, Build>();
        private bool mCanInput = true;

        public override void Init(UMain _rt)
        {
            base.Init(_rt);
            for (int i = 0; i < Dt.inst.dBuilds.Count; i++)
            {
                Build tBuild = new Build(Dt.inst.dBuilds[i]);
                tBuild.CreateSprite(this, -300 + i * 200, 0);
                UIEventListener lis = tBuild.mSprite.GetEventLis(true, false, true);
                lis.parameter = tBuild;
                lis.onClick += OnClickBuild;
                mDicHadBuild.Add(tBuild.mId, tBuild);
            }
            RgSprite tFriend = RgCreator.CreateSprite(this, "internalNGUI/Atlas/Base/Base", "btn_friend", 500, -260, 1);
            RgCreator.CreateText(tFriend.tf, "好友", 0, 0, 2, 25);
            tFriend.GetEventLis(true, false, true).onClick += OnClickFriend;
        }

        private void OnClickFriend(GameObject _go)
        {
            if (!mCanInput)
                return;
            UMain.mr.uWinFriendHome = new UWinFriendHome();
            UMain.mr.uWinFriendHome.Init(UMain.mr);
        }

        private void OnClickBuild(GameObject _go)
        {
            if (!mCanInput)
                return;
            Build tBuild = (Build)RgView.GetListener(_go).parameter;
            RgNetwork.SendHttp(UMain.mr, "bdata", "&a=" + tBuild.mId);
        }

        /// <summary>
        /// Board clicks are ignored while a window is open; CanInputForUI gives them back.
        /// </summary>
        public void CantInputForUI()
        {
            mCanInput = false;
        }

        public void CanInputForUI()
        {
            mCanInput = true;
        }
    }

    /// <summary>
    /// A built building: mId is the server's building id, mData its CONFIG_BUILD row.
    /// </summary>
    public class Build
    {
        public CONFIG_BUILD mData;
        public int mId;
        public int mLevel;
        public RgSprite mSprite;

        public Build(RDBuild _net)
        {
            mId = _net.b;
            mLevel = _net.l;
            mData = TableMgr.inst.BuildArray.items.Find(r => r.id == _net.i);
        }

        /// <summary>
        /// The building's sprite (its skin at its level, else "build_" + mId) with its name under it.
        /// </summary>
        public void CreateSprite(RgContainer parent, float x, float y)
        {
            string skin = string.IsNullOrEmpty(mData.buildskin) ? "build_" + mId : mData.buildskin.Split(';')[mLevel - 1];
            mSprite = RgCreator.CreateSprite(parent, "externalNGUI/Atlas/Build/Build", skin, x, y, 1);
            RgCreator.CreateText(mSprite.tf, MultiLanguage.inst.Format(mData.name), 0, -90, 2, 22);
        }

        public void RandomAnAnime()
        {
            mSprite.SetScale(UnityEngine.Random.Range(1.05f, 1.2f));
            mSprite.SetTweenTowardScale(1f, 0.4f, UITweener.Style.Once, UITweener.Method.BounceOut);
        }
    }

    /// <summary>
    /// A building as the server sends it: b building id, i CONFIG_BUILD id, l level.
    /// </summary>
    public class RDBuild
    {
        public int b;
        public int i;
        public int l;
    }

    /// <summary>
    /// The home's info: IsAskFriend while the player helps a friend (the friend's home is open).
    /// </summary>
    public class UHomeInfo
    {
        public bool IsAskFriend;
    }
}
