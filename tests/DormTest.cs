using System;
using com.rg.RgOne;
using obdelin;
using UnityEngine;
using Xunit;

namespace RgOne.Tests
{
    public class DormTest
    {
        /// <summary>
        /// The dormitory from the home board. The greeting girl slides in and talks; "enter" puts the girl list in
        /// place of the type buttons; Gale (n == 1) goes through f9 into her room with the heart panel and the room buttons;
        /// interaction raises her affection past its max (level panel and the gains prompt); exit brings the list back, its
        /// back button the type buttons, and the last type button closes the window.
        /// </summary>
        [Fact]
        public void RoomVisitFromTheBoard()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("dorm_1");
                UWinDormitory dorm = UMain.mr.uWinDormitory;
                Assert.NotNull(dorm);
                host.Run(1);
                Assert.Equal(-150, dorm.mDefaultNpc.X);
                string said = Engine.Find("dorm_13").GetComponentInChildren<UILabel>().text;
                Assert.Contains(said, Array.ConvertAll(dorm.mRandomNpcData.talk.Split(','), k => MultiLanguage.inst.Format(k)));
                host.Click("dorm_01");
                Assert.Null(Engine.Find("mTypeBtnCont"));
                Assert.Equal(1, Dt.inst.dDorm.ts[2].n);
                host.Click("head_11003");
                Assert.Equal(0, Dt.inst.dDorm.ts[2].n);// the f9 answer
                Assert.True(host.RunUntil(() => Engine.Find("mHeartCont") != null, 2));
                Assert.Equal(1003, dorm.currentSwitchID);
                Assert.Equal("3", dorm.mHeartLevel.Text);
                Assert.Equal("50/80", dorm.mHeartValue.Text);
                Assert.NotNull(Engine.Find("gale_stand"));
                host.Click("dorm_05");// interaction: +30 of 80, level 4
                Assert.Equal("4", dorm.mHeartLevel.Text);
                Assert.Equal("0/80", dorm.mHeartValue.Text);
                Assert.NotNull(Engine.Find("tHeartCont"));
                Assert.Contains("\"亲密度等级提升 血量+20 速度+0.02 攻击+5\"", Engine.Tree());
                host.Click("dorm_08");// exit
                host.Run(1);
                Assert.Null(Engine.Find("gale_stand"));
                Assert.Null(Engine.Find("mRoomBtnListCont"));
                Assert.Null(Engine.Find(dorm.mRoomName));
                Assert.NotNull(Engine.Find(dorm.mDormBgName));
                Assert.Equal(0, Engine.Find("mWitchGirlList").transform.localPosition.x);
                host.Click("maintip_close");// back
                host.Run(1);
                Assert.Null(Engine.Find("mWitchGirlList"));
                host.Click("dorm_04");
                Assert.Null(UMain.mr.uWinDormitory);
                Assert.Null(Engine.Find("UWinDormitory"));
            }
        }

        /// <summary>The hour picks the time of day; that picks the dorm background and, by room level, the room.</summary>
        [Fact]
        public void TimeOfDayNamesBackgroundAndRoom()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("dorm_1");
                UWinDormitory dorm = UMain.mr.uWinDormitory;
                int h = DateTime.Now.Hour;
                Assert.NotNull(Engine.Find(h >= 6 && h < 15 ? "dorm_bg2" : h >= 15 && h < 18 ? "dorm_bg4" : "dorm_bg3"));
                string[] bg = { "dorm_bg2", "dorm_bg4", "dorm_bg3" }, time = { "day", "noon", "night" };
                for (int t = 0; t < 3; t++)
                {
                    dorm.mTimeType = (TimeType)t;
                    Assert.Equal(bg[t], dorm.DormBgName());
                    for (int level = 0; level < 3; level++)
                        Assert.Equal("dormRoom" + (level + 1) + "_" + time[t], dorm.AdornRoomName(level));
                    Assert.Equal("dormRoom3_" + time[t], dorm.AdornRoomName(3));// no such room: the last name stays
                }
            }
        }

        /// <summary>Type 1: "clothbadge0" + lvl, shifted for centring and left alignment; type 2: the rarity names.</summary>
        [Fact]
        public void ClothBadgeByType()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("dorm_1");
                UWinDormitory dorm = UMain.mr.uWinDormitory;
                Transform tf = dorm.mMainCont.tf;
                RgSprite badge = dorm.GetClothBadge(tf, 11001, 100, 0, 1, true, true, 1);// lvl 3
                Assert.Equal("clothbadge03", badge.mUISprite.spriteName);
                Assert.Equal(100 - 30 - 60, badge.X);
                Assert.Equal(100, dorm.GetClothBadge(tf, 11001, 100, 0, 1).X);
                Assert.Equal("rp", dorm.GetClothBadge(tf, 11003, 0, 0, 1, false, false, 2).mUISprite.spriteName);// lvl 4
                Assert.Equal("sr", dorm.GetClothBadge(tf, 12001, 0, 0, 1, false, false, 2).mUISprite.spriteName);// lvl 5
                TableMgr.inst.GetClothesData(12001).lvl = 9;
                Assert.Equal("", dorm.GetClothBadge(tf, 12001, 0, 0, 1, false, false, 2).mUISprite.spriteName);
            }
        }

        /// <summary>The level-up prompt lists only the stats that grow from the last level; at 30 it says the level is the top.</summary>
        [Fact]
        public void LevelUpPromptListsOnlyGains()
        {
            using (GameHost host = new GameHost(1))
            {
                host.Click("dorm_1");
                UWinDormitory dorm = UMain.mr.uWinDormitory;
                dorm.currentSwitchID = 1001;
                CONFIG_MAGICGIRL girl = TableMgr.inst.GetMagicGirlDataByID(1001);
                girl.hp = "20,40,40";
                girl.speed = "0.02,0.01,0.05";
                girl.atk = "5,10,15";
                dorm.HeartLevelAddition(1);
                Assert.Contains("\"亲密度等级提升 血量+20 攻击+5\"", Engine.Tree());
                dorm.HeartLevelAddition(2);
                Assert.Contains("\"亲密度等级提升  速度+0.04 攻击+5\"", Engine.Tree());
                dorm.HeartLevelAddition(30);
                Assert.Contains("\"亲密度已达最大等级 \"", Engine.Tree());
            }
        }
    }
}
