/*
 * Builds and runs the dormitory screen. It shows a dimmed background chosen by the hour, a
 * greeting character with a random line and four side buttons, then a per-character room view with
 * an affection panel and room buttons. Init fills magicGirlList, builds the static background and
 * then the type buttons, in that order. A room is entered through GetInDorm, OnClickNpc or
 * ChooseGirl, and AddRoomMenu; QuitRoom and the exit room button lead back out. mSwitchIndex
 * indexes both magicGirlList and the dDorm.ts list, so the two must keep the same order, and
 * CloseWin stops every sound, blink and expression task before destroying the root container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Time band picked from the hour in AddStatic. AdornRoomName and DormBgName turn it into
    /// background names. DAY_TIME is the first member, so it is also the value the field holds
    /// before AddStatic sets it.
    /// </summary>
    public enum TimeType
    {
        DAY_TIME,//早上
        AFTERNOON_TIME,//下午
        NIGHT_TIME,//傍晚
    }

    /// <summary>
    /// Window that owns every dormitory view. Every widget hangs under mMainCont, so destroying
    /// that container in CloseWin removes the whole screen.
    /// </summary>
    public class UWinDormitory : UWin//宿舍主UI
    {
        /// <summary>
        /// Kept from Init so the room buttons and HTTP requests can call back into the main
        /// controller.
        /// </summary>
        private UMain mRt;
        /// <summary>
        /// Root container created in AddStatic; backgrounds, characters, button lists and the heart
        /// panel are all its children.
        /// </summary>
        public RgContainer mMainCont;

        /// <summary>
        /// Holds the four right-hand type buttons and the greeting speech bubble. AddRoomMenu
        /// destroys it on entering a room, and AddTypeBtn rebuilds it.
        /// </summary>
        public RgContainer mTypeBtnCont;
        /// <summary>
        /// Created on the first room entry and destroyed by the exit room button, so null means the
        /// room buttons are not on screen.
        /// </summary>
        private RgContainer mRoomBtnListCont;
        /// <summary>
        /// Holds the in-room actor; created once in ChooseGirl and slid out and destroyed by the
        /// exit room button.
        /// </summary>
        public RgContainer mNpcCont;
        /// <summary>
        /// Affection panel rebuilt by every AddRoomMenu call; ShowHeart opens its popup inside it.
        /// </summary>
        public RgContainer mHeartCont;
        /// <summary>
        /// The single popup built by ShowDormConfirm; a new popup destroys the previous one.
        /// </summary>
        public RgContainer tWinContcw;

        public RgSprite tNpcActor;
        /// <summary>
        /// Temporary eye and mouth overlays for the in-room actor, set by ChangeNpcFeels for two
        /// seconds.
        /// </summary>
        public RgSprite tFaceEye;
        public RgSprite tFaceMouth;
        /// <summary>
        /// Temporary eye and mouth overlays for the greeting character, set by ChangeDefaultFeels.
        /// </summary>
        public RgSprite tDefaultNpcEye;
        public RgSprite tDefaultNpcMouth;
        /// <summary>
        /// Greeting character, created only while this is null, so it lasts across room visits.
        /// </summary>
        public RgSprite mDefaultNpc;
        public RgSprite mDefaultNpcTalkBg;

        /// <summary>
        /// Fill bar, level label and value label of the heart panel; AddRoomMenu creates them and
        /// UpdateHeartInfo refreshes them.
        /// </summary>
        public RgSprite mHeartBg;
        public RgLabel mHeartLevel;
        public RgLabel mHeartValue;
        /// <summary>
        /// First room button, kept so UpdateTalkInfo can grey it.
        /// </summary>
        private RgSprite mTalkBg;
        private RgSprite mCoinBg;
        private RgSprite mMagicBg;


        public RgTexture tDormBg;
        public RgTexture tRoomBg;
        /// <summary>
        /// Copied from the chosen dDorm.ts entry in ChooseGirl; currentClothesID is sent as the a
        /// parameter of the dorm requests.
        /// </summary>
        public int currentSwitchID;
        public int currentClothesID;
        public int currentBattleID;
        /// <summary>
        /// Index of the selected character, valid for both magicGirlList and dDorm.ts because
        /// AddMagicGirlInfo keeps their order.
        /// </summary>
        public int mSwitchIndex;
        /// <summary>
        /// Parsed from the clothes row's acter in ChooseGirl; it drives the voice, the blink and
        /// the expression swaps.
        /// </summary>
        public int mActorId;
        public int mFaceId;

        /// <summary>
        /// Counts clicks on the in-room actor; the third counted click stops mPeiYinTask and resets
        /// it.
        /// </summary>
        private int clickCount;
        /// <summary>
        /// Plain IEnumerator stepped once per frame by TalkUpdate and cleared when it finishes.
        /// </summary>
        public IEnumerator mRun;
        //声音播放task
        private ITask mSoundTask;
        /// <summary>
        /// Blink tasks for the in-room actor and the greeting character; the expression coroutines
        /// replace them and CloseWin stops them.
        /// </summary>
        public ITask[] mEyeTask = null;
        public ITask[] mDefaultEyeTask = null;
        private ITask mAddListTask;
        /// <summary>
        /// Created by GetInDorm; ChooseGirl and QuitRoom call SetTween on it, so a room can only be
        /// entered after it exists.
        /// </summary>
        public WitchGirlList mWitchGirlList;
        public MagicAtlasList mMagicAtlasList;
        public DormGift mGiftItemList;
        public DormAlchemy mAlchemyWin;
        public DormClothes mClothesWin;
        public DormTalk mDormTalk;
        public DormInteraction mDormInteraction;

        public TimeType mTimeType;


        /// <summary>
        /// One item per dDorm.ts entry, in the same order.
        /// </summary>
        public List<MagicGirlItem> magicGirlList = new List<MagicGirlItem>();

        public string mRoomName;
        public string mDormBgName;
        /// <summary>
        /// Random DormArray row for the greeting character; its ID also serves as the actor id in
        /// mRanId.
        /// </summary>
        public CONFIG_DORM mRandomNpcData;
        public CONFIG_ACTER mRandomActorData;
        private int mRanId;

        public CONFIG_ACTER mCurActorData;
        /// <summary>
        /// Index passed to AddFeelingSound to pick a voice clip: 0 angry, 1 normal, 2 relaxed, 3
        /// sad, 4 happy.
        /// </summary>
        public int mCurFaceIndex;

        public enum BtnType
        {
            HeadList = 0,//人物头像列表
            ChangeList = 1,//衣服列表
            AdornQuit = 2,//室内装饰
            RoomQuit = 3,//返回按钮
        }
        public BtnType mBtnType = BtnType.HeadList;
        /// <summary>
        /// Task handles kept so a click can stop the running task before starting a new one, and so
        /// CloseWin can stop them.
        /// </summary>
        public ITask mPeiYinTask;
        public ITask mDefaultNpcTask;
        public ITask mNpcTask;

        /// <summary>
        /// Order matters here. AddMagicGirlInfo must fill magicGirlList before any room view reads
        /// it, and AddStatic must create mMainCont and set mTimeType before AddTypeBtn parents
        /// buttons to it. The weather sound stopped here is restarted in CloseWin, and TalkUpdate
        /// registered here is unregistered there.
        /// </summary>
        public override void Init(UMain _rt)
        {
            base.Init(_rt);
            mRt = _rt;
            WeatherEffect.inst.StopSoundTask();
            // The music task is kept so CloseWin can stop it.
            mSoundTask = TaskManager.inst.RunSimpleTask(Sound.instance.PlaySoundByFadeOut(3, "internalSound/bgm_novel_lowtempo"));
            AddMagicGirlInfo();
            AddStatic();
            AddTypeBtn();
            RegisterUpdate(TalkUpdate);
            // The second lesson step is tried only when the first call returns false.
            if (!LessonMgr.inst.LessonContinue(2, 28))
            {
                LessonMgr.inst.LessonContinue(4, 4);
            }
        }

        private void AddStatic()
        {
            // Root container first, then a half-opaque cover, then the background for the current
            // hour.
            mMainCont = RgCreator.CreateContainer(this, "mWinCont", 0, 0, 0, 0);


            UtilUI.CreateCoverLayer(mMainCont, 0xff, 0.5f);



            // Hours 6–14 give DAY_TIME, 15–17 give AFTERNOON_TIME, and 18–24 or 0–5 give
            // NIGHT_TIME. For example, nowHour 16 gives AFTERNOON_TIME and background dorm_bg4. An
            // hour outside 0–24 matches no branch and keeps the previous value.
            if (WeatherEffect.inst.nowHour >= 6 && WeatherEffect.inst.nowHour < 15)
            {
                mTimeType = TimeType.DAY_TIME;
            }
            else if (WeatherEffect.inst.nowHour >= 15 && WeatherEffect.inst.nowHour < 18)
            {
                mTimeType = TimeType.AFTERNOON_TIME;
            }
            else if ((WeatherEffect.inst.nowHour >= 18 && WeatherEffect.inst.nowHour <= 24) || (WeatherEffect.inst.nowHour >= 0 && WeatherEffect.inst.nowHour < 6))
            {
                mTimeType = TimeType.NIGHT_TIME;
            }
            // DormBgName also stores the name in mDormBgName, which QuitRoom reuses to rebuild
            // this background.
            mDormBgName = DormBgName();
            tDormBg = RgCreator.CreateTexture(mMainCont, "externalNGUI/Textures/" + mDormBgName, mDormBgName, 0, 0, 0, UIWidget.Pivot.Center, false);
            tDormBg.GetCollider();
        }

        public void AddTypeBtn()
        {
            // The old type button container is destroyed first, so calling this again does not
            // stack buttons. The greeting character is built only while mDefaultNpc is null.
            mTypeBtnCont = UtilG.Destroy(mTypeBtnCont);
            mTypeBtnCont = RgCreator.CreateContainer(mMainCont, "mTypeBtnCont", 0, 0, 0, 0);
            if (mDefaultNpc == null)
            {
                // Picks a random DormArray row; its ID is then used as the actor id for the
                // greeting character's art, voice and blink.
                int id = UnityEngine.Random.Range(0, TableMgr.inst.DormArray.items.Count);
                mRandomNpcData = TableMgr.inst.DormArray.items[id];
                mRanId = mRandomNpcData.ID;
                mRandomActorData = TableMgr.inst.GetActorData(mRanId);    
                // Starts off screen at x=-1000; tDefaultNpcMouth and mDefaultEyeTask are filled
                // through the ref arguments.
                mDefaultNpc = UWinTool.CreateNpc(mMainCont, -1000, -80, mRanId, true, 0.6f, ref tDefaultNpcMouth, ref mDefaultEyeTask, 2);
                AddFeelingSound(mRandomActorData, mCurFaceIndex);
                // Slides in to x=-150 over 0.5 seconds. Only after it arrives do the ping-pong
                // position tween and the speech bubble start.
                var tween = mDefaultNpc.SetTweenTowardPos(-150, -80, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
                EventDelegate.Add(tween.onFinished, () => {
                    mDefaultNpc.SetTweenPos(0, 10, 1, UITweener.Style.PingPong, UITweener.Method.EaseOut);
                    RandomNpcTalkTxt();
                });
                // Each click stops a running expression task before starting a new one, so rapid
                // clicks restart the two-second expression instead of stacking.
                mDefaultNpc.GetEventLis().onClick += (go) => {
                    UnityEngine.Debug.Log("点击NPC！！！！！！！");
                    if (mDefaultNpcTask != null) {
                        TaskManager.inst.StopTask(mDefaultNpcTask);
                        mDefaultNpcTask = null;
                    }
                    if (mDefaultNpcTask == null)
                    {
                        mDefaultNpcTask = TaskManager.inst.RunSimpleTask(ChangeDefaultFeels(mDefaultNpc, mRanId));
                    }
                };
                // Runs after the click handler is attached, so a guided lesson hides the character
                // without destroying it.
                ChangeForLesson();
            }
            RgSprite btnCont1 = RgCreator.CreateSprite(mTypeBtnCont, "internalNGUI/Atlas/Base/Base", "dorm_02", -420, 272, 3);
            RgLabel txt = RgCreator.CreateText(btnCont1.tf, MultiLanguage.inst.Format("913"), 0, 0, btnCont1.Depth + 1, 30);
            txt.SetColor(0x0a92daff);
            string[] txtStr = new string[] { MultiLanguage.inst.Format("1508"), MultiLanguage.inst.Format("1510") };
            // Builds four buttons, sprites dorm_01 to dorm_04, with parameters 0–3 that
            // ClickTypeBtn reads back. Each starts at x=720 and slides to x=360 on rows y=190, 60,
            // -70 and -200. Their durations are 0.1, 0.3, 0.5 and 0.7 seconds, so they arrive one
            // after another.
            for (int i = 0; i < 4; ++i)
            {
                RgContainer btnCont = RgCreator.CreateContainer(mTypeBtnCont, "tCont", 720, 190 - i * 130, 0, 0);
                RgSprite tTypeBtn = RgCreator.CreateSprite(btnCont, "internalNGUI/Atlas/Base4/Base4", "dorm_0" + (i + 1), 0, 0, 3);
                UIEventListener tTypeBtnLis = tTypeBtn.GetEventLis(true, true, true);
                tTypeBtnLis.parameter = i;
                tTypeBtnLis.onClick += ClickTypeBtn;
                btnCont.SetTweenTowardPos(360, 190 - i * 130, 0.1f + i * 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
            }
        }

        public void ChangeForLesson()
        {
            // Splits the guide string on commas and hides the greeting character when index 3 is
            // "33" or index 4 is "3". AddFeelingSound uses the same test to stay silent. The
            // string needs at least five fields, or the indexing throws.
            if (Dt.inst.mguide.Split(',')[3] == "33" || Dt.inst.mguide.Split(',')[4] == "3")
            {
                mDefaultNpc.active = false;
            }
        }

        public IEnumerator SoundIEnumerator(CONFIG_ACTER actorData, int idx)
        {
            // The voice for idx plays only after a one-second wait, so this does its work only
            // when stepped as a coroutine.
            yield return new _Wait(1f);
            AddFeelingSound(actorData, idx);
            yield return null;
        }

        public void AddFeelingSound(CONFIG_ACTER actorData, int idx)
        {
            if (Dt.inst.mguide.Split(',')[3] == "33" || Dt.inst.mguide.Split(',')[4] == "3")
            {
                return;
            }
            // A hidden greeting character also mutes the room actor's voice, because this check
            // always looks at mDefaultNpc.
            if (!mDefaultNpc.active)
            {
                return;
            }
            // idx 0 to 4 picks the angry, normal, relaxed, sad or happy clip under
            // internalSound/PeiYin/. An empty clip name, or any other idx, plays nothing.
            switch (idx)
            {
                case 0:
                    //生气
                    if (!string.IsNullOrEmpty(actorData.vangry))
                    {
                        Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + actorData.vangry);
                    }
                    break;
                case 1:
                    //普通
                    if (!string.IsNullOrEmpty(actorData.vnormal))
                    {
                        Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + actorData.vnormal);
                    }
                    break;
                case 2:
                    //轻松              
                    if (!string.IsNullOrEmpty(actorData.vrelax))
                    {
                        Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + actorData.vrelax);
                    }
                    break;
                case 3:
                    if (!string.IsNullOrEmpty(actorData.vsad))
                    {
                        Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + actorData.vsad);
                    }
                    break;
                case 4:
                    if (!string.IsNullOrEmpty(actorData.vhappy))
                    {
                        Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + actorData.vhappy);
                    }
                    break;
                default:
                    break;
            }
        }

        public void RandomNpcTalkTxt()
        {
            // Does nothing until the greeting character exists and is visible.
            if (mDefaultNpc == null || !mDefaultNpc.active)
                return;
            // The bubble is created once and parented to mTypeBtnCont, so it disappears along with
            // the type buttons.
            if (mDefaultNpcTalkBg == null && mTypeBtnCont != null)
            {
                mDefaultNpcTalkBg = RgCreator.CreateSprite(mTypeBtnCont, "internalNGUI/Atlas/Base/Base", "dorm_13", -110, -225, mTypeBtnCont.Depth + 2);
                mDefaultNpcTalkBg.SetScale(0.1f);
                mDefaultNpcTalkBg.SetTweenScale(10, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
            }
            // talk is a comma list of text ids. Each call adds a new label with one random id, so
            // talk "101,102" shows the text for either 101 or 102.
            string[] talk = mRandomNpcData.talk.Split(',');
            if (mDefaultNpcTalkBg != null)
            {
                // Integer Random.Range excludes its upper bound, so with four talk ids the index
                // runs from 0 to 3.
                RgLabel lb = RgCreator.CreateText(mDefaultNpcTalkBg.tf, MultiLanguage.inst.Format(talk[UnityEngine.Random.Range(0, talk.Length)])
                , -260, 20, mDefaultNpcTalkBg.Depth + 1, 24, UIWidget.Pivot.TopLeft);
                lb.SetColor(0x4e4d4bff);
                lb.SetMaxWidth(520);
            }
        }

        private void AddMagicGirlInfo()
        {
            // A null list leaves magicGirlList empty. Otherwise one item is built per entry, in
            // list order, so index k in magicGirlList and index k in dDorm.ts describe the same
            // character.
            if (Dt.inst.dDorm.ts == null)
                return;
            for (int i = 0; i < Dt.inst.dDorm.ts.Count; ++i)
            {
                // GetMagicGirlData returns null when no config row matches the entry's i value;
                // the copies below read from that row.
                CONFIG_MAGICGIRL _data = GetMagicGirlData(Dt.inst.dDorm.ts[i].i);
                MagicGirlItem _item = new MagicGirlItem();

                _item.magicGirlID = _data.ID;//魔女id
                _item.clothesID = Dt.inst.dDorm.ts[i].z;//魔女服装id
                _item.magicGirlName = _data.name;
                _item.magicGirlNature = _data.nature;
                _item.magicGirlFetter = _data.fette;
                _item.magicGirlFetterName = _data.fettersname;
                _item.magicGirlLevel = Dt.inst.dDorm.ts[i].l;
                _item.magicGirlInfoID = _data.info;
                _item.magicGirlMaterial1 = _data.material1;
                _item.magicGirlMaterial2 = _data.material2;
                _item.magicGirlMaterial3 = _data.material3;
                _item.magicGirlMaterial4 = _data.material4;
                _item.mData = _data;
                // Any nonzero s marks the item as in battle.
                if (Dt.inst.dDorm.ts[i].s != 0)
                {
                    _item.isBattle = true;
                }
                else
                {
                    _item.isBattle = false;
                }
                _item.magicGirlDesc = GetGirlInfoData(_data.info).desc;
                // q holds two numbers separated by '/'. "45/100" gives a percent of 0.45 and a
                // heartValue of 45.
                string[] str = Dt.inst.dDorm.ts[i].q.Split('/');
                _item.heartLevel = Dt.inst.dDorm.ts[i].b;
                _item.magicGirlQPercent = float.Parse(str[0]) / float.Parse(str[1]);
                _item.heartValue = int.Parse(str[0]);
                magicGirlList.Add(_item);
            }
        }
        /// <summary>
        /// Linear scan over the config table that returns the first row with a matching id, or
        /// null. The three lookups below work the same way on their own tables.
        /// </summary>
        public CONFIG_MAGICGIRL GetMagicGirlData(int id)
        {
            foreach (var t in TableMgr.inst.MagicGirlArray.items)
            {
                if (t.ID == id)
                    return t;
            }
            return null;
        }

        public CONFIG_GIRLINFO GetGirlInfoData(int id)
        {
            foreach (var t in TableMgr.inst.GirlInfoArray.items)
            {
                if (t.id == id)
                    return t;
            }
            return null;
        }
        public CONFIG_CLOTHES GetClothesData(int id)
        {
            foreach (var t in TableMgr.inst.ClothesArray.items)
            {
                if (t.id == id)
                    return t;
            }
            return null;
        }

        public CONFIG_TALKUNIT GetTalkData(int id)
        {
            foreach (var t in TableMgr.inst.TalkUnitArray.items)
            {
                if (t.ID == id)
                    return t;
            }
            return null;
        }

        private void TalkUpdate()
        {
            // Runs every frame while registered. It counts down the voice and clothes timers of
            // open child windows, which may keep falling below zero because readers only test them
            // for > 0.
            if (mGiftItemList != null)
            {
                mGiftItemList.mPeiYinTime -= Time.deltaTime;
            }
            if (mClothesWin != null)
            {
                mClothesWin.mAdvanceTime -= Time.deltaTime;
                mClothesWin.mChangeClothTime -= Time.deltaTime;
            }
            // One MoveNext per frame; when the sequence ends the field is cleared, and assigning a
            // new one replaces any sequence still running.
            if (mRun != null)
            {
                if (!mRun.MoveNext())
                {
                    mRun = null;
                }
            }

            // Lets an open interaction window advance once per frame.
            if (mDormInteraction != null)
            {
                mDormInteraction.Tick();
            }

        }

        public IEnumerator CreateDynaItem(RgContainer cont, RgSprite sprite = null, RgTexture texture = null)
        {
            // Pop-in animation, one step per frame. Each step adds 0.05 to both scales and 60
            // degrees of rotation until SX reaches 1, so from scale 0 it lasts about 20 frames and
            // turns about 1200 degrees. The 1000-step cap ends the loop if SX never gets there.
            // texture is used when sprite is null, so one of the two must be given.
            if (sprite != null)
            {
                for (int i = 0; i < 1000; ++i)
                {
                    sprite.SX += 0.05f;
                    sprite.SY += 0.05f;
                    sprite.RZ += 60;
                    if (sprite.SX >= 1)
                        break;
                    yield return null;
                }
            }
            else
            {
                for (int i = 0; i < 1000; i++)
                {
                    texture.SX += 0.05f;
                    texture.SY += 0.05f;
                    texture.RZ += 60;
                    if (texture.SX >= 1)
                        break;
                    yield return null;
                }
            }
        }

        private void OnClickRoomMenu(GameObject go)
        {
            // The listener parameter is the room button index 0–3 set in AddRoomMenu.
            AddRoomMenu((int)RgView.GetListener(go).parameter);
        }

        private void AddDormStaff()
        {
            // Both helpers only ask the main controller to update another window.
            mRt.UpdateWinDormStaff();
        }
        private void AddDormIntensify()
        {
            mRt.UpdateWinDormIntensify();
        }



        public void UpdateTalkInfo()
        {
            // Greys the first room button when t is 0; AddRoomMenu must have run so that mTalkBg
            // is set.
            if (Dt.inst.dDormReceive.t == 0)
                mTalkBg.SetColor(Color.gray);
        }

        /// <summary>
        /// Refreshes the selected character's affection from the received data, writing into the
        /// panel that AddRoomMenu built.
        /// </summary>
        public void UpdateHeartInfo()
        {
            // q holds two numbers separated by '/'. "60/120" sets the fill to 0.5 and heartValue
            // to 60.
            string[] str = Dt.inst.dDormReceive.q.Split('/');
            magicGirlList[mSwitchIndex].magicGirlQPercent = float.Parse(str[0]) / float.Parse(str[1]);
            mHeartBg.SetFillAmount(UMain.mr.uWinDormitory.magicGirlList[mSwitchIndex].magicGirlQPercent);
            magicGirlList[mSwitchIndex].heartValue = int.Parse(str[0]);
            if (magicGirlList[mSwitchIndex].heartLevel != Dt.inst.dDormReceive.b)
            {
                magicGirlList[mSwitchIndex].heartLevel = Dt.inst.dDormReceive.b;
            }
            // The level label is read before it is overwritten, so ShowHeart opens only on a rise.
            // A label of "3" with b 4 opens the popup, and then the label becomes "4".
            if (Dt.inst.dDormReceive.b > int.Parse(mHeartLevel.Text))
            {
                ShowHeart();
            }
            mHeartLevel.Text = Dt.inst.dDormReceive.b + "";
            mHeartValue.Text = Dt.inst.dDormReceive.q;
        }

        public void StartEyeTask()
        {
            // Acts only while a temporary eye from ChangeNpcFeels exists. It removes that eye and
            // restarts blinking at once instead of after the two-second wait.
            if (tFaceEye != null)
            {
                tFaceEye = UtilG.Destroy(tFaceEye);
                CONFIG_ACTER actor = TalkMgr.inst.GetTalkActorData(mActorId);
                mEyeTask = TalkMgr.inst.StartWink(tNpcActor, actor.open, actor.close, mActorId, 0, false);
            }
        }



        public void Interaction()
        {
            UnityEngine.Debug.Log("互动");
            // These request methods build no UI. Each sends its named request with
            // currentClothesID as the a parameter and 1 as the last argument.
            RgNetwork.SendHttp(mRt, "dormgift", "&a=" + currentClothesID, 1);
        }



        public void Gift()
        {
            RgNetwork.SendHttp(mRt, "dormgift", "&a=" + currentClothesID, 1);
        }

        public void Alchemy()
        {
            RgNetwork.SendHttp(mRt, "dormblend", "&a=" + currentClothesID, 1);
        }

        public void Clothes()
        {
            RgNetwork.SendHttp(mRt, "dormclothes", "&a=" + currentClothesID, 1);
        }
        public void Shop()
        {
            RgNetwork.SendHttp(mRt, "dormbuild", "&a=" + currentClothesID, 1);
        }

        public void QuitRoom()
        {
            // Undoes AddRoomMenu's background change and tweens the character list back in.
            mWitchGirlList.SetTween(true);
            if (tRoomBg != null)
            {
                // The room background fades to near zero over 0.6 seconds and destroys itself when
                // the fade ends.
                TweenColor clr = tRoomBg.SetTweenTowardAlpha(0.01f, 0.6f, UITweener.Style.Once);
                EventDelegate.Add(clr.onFinished, () => {
                    tRoomBg = UtilG.Destroy(tRoomBg);
                });
            }
            // A fresh hall background is built from mDormBgName at alpha 0.01 and fades in over
            // the same 0.6 seconds, so the two images cross-fade.
            tDormBg = RgCreator.CreateTexture(mMainCont, "externalNGUI/Textures/" + mDormBgName, mDormBgName, 0, 0, 0, UIWidget.Pivot.Center, false);
            tDormBg.SetAlpha(0.01f);
            TweenColor clr1 = tDormBg.SetTweenTowardAlpha(1f, 0.6f, UITweener.Style.Once);
        }

        public void AddRoomMenu(int type)
        {
            // Entering a room through ShowClothes (type 1) and every room button click (types 0–3)
            // both come here. Each call first removes the type buttons, fades out the hall
            // background if it is still present, and rebuilds the room background and heart panel
            // for mSwitchIndex, then acts on type.
            mTypeBtnCont = UtilG.Destroy(mTypeBtnCont);
            // Always uses level 1, so the second room image for the current time band is shown,
            // for example dormRoom2_night at night.
            mRoomName = AdornRoomName(1);
            if (tDormBg != null)
            {
                TweenColor clr = tDormBg.SetTweenTowardAlpha(0.01f, 0.6f, UITweener.Style.Once);
                EventDelegate.Add(clr.onFinished, () =>
                {
                    tDormBg = UtilG.Destroy(tDormBg);
                });
            }
            tRoomBg = UtilG.Destroy(tRoomBg);// a room button comes back here: one room background at a time
            tRoomBg = RgCreator.CreateTexture(mMainCont, "externalNGUI/Textures/" + mRoomName, mRoomName, 0, 0, 0, UIWidget.Pivot.Center, false);
            tRoomBg.SetAlpha(0.01f);
            TweenColor clr1 = tRoomBg.SetTweenTowardAlpha(1f, 0.6f, UITweener.Style.Once);
            // Rebuilt on every call so its values follow the currently selected character.
            mHeartCont = UtilG.Destroy(mHeartCont);
            mHeartCont = RgCreator.CreateContainer(mMainCont, "mHeartCont", 0, 0, 0, 0);
            RgSprite heartBg = RgCreator.CreateSprite(mHeartCont, "internalNGUI/Atlas/Base3/Base3", "dorm_61", -380, 265, 3);
            //cv
            RgLabel lbName = RgCreator.CreateText(heartBg.tf, "CV：" + magicGirlList[mSwitchIndex].mData.seiyuu, -160, -80, heartBg.Depth + 1, 24, UIWidget.Pivot.Left);
            lbName.SetColor(0xf16592ff);
            lbName.SetOutline(Color.white, 1, 1);
            // Type 2 badge: a rarity sprite named from the clothes row's lvl, placed at x=175 on
            // the panel.
            RgSprite quality = GetClothBadge(heartBg.tf, magicGirlList[mSwitchIndex].clothesID, 175, 0, heartBg.Depth + 1, false, false, 2);
            //亲密度值
            mHeartBg = RgCreator.CreateSprite(heartBg.tf, "internalNGUI/Atlas/Base3/Base3", "dorm_68", 8, 7, heartBg.Depth + 1);
            mHeartBg.SetStyle(UIBasicSprite.Type.Filled);
            mHeartBg.SetFillAmountDir(UIBasicSprite.FillDirection.Horizontal);
            // The fill fraction is the percent parsed in AddMagicGirlInfo or UpdateHeartInfo; 0.45
            // shows the bar 45% full.
            mHeartBg.SetFillAmount(magicGirlList[mSwitchIndex].magicGirlQPercent);
            //亲密度等级
            RgSprite heartBtn = RgCreator.CreateSprite(heartBg.tf, "internalNGUI/Atlas/Base3/Base3", "dorm_67", -130, 0, heartBg.Depth + 2);
            heartBtn.GetEventLis(true, false, true).onClick += (_go) => {
                ShowHeart();
            };
            mHeartLevel = RgCreator.CreateText(heartBtn.tf, magicGirlList[mSwitchIndex].heartLevel + "", 0, 5, heartBtn.Depth + 1, 30);
            mHeartLevel.FontStyle = FontStyle.Italic;
            mHeartLevel.SetOutline(0xc84967ff, 1, 1);
            //亲密度数值
            mHeartValue = RgCreator.CreateText(heartBg.tf, Dt.inst.dDorm.ts[mSwitchIndex].q, 10, 5, heartBg.Depth + 2, 25);
            mHeartValue.SetOutline(0xc84967ff, 1, 1);
            // The room's buttons: interaction (mTalkBg), clothes, intensify, exit; a click comes back here with its type.
            if (mRoomBtnListCont == null)
            {
                mRoomBtnListCont = RgCreator.CreateContainer(mMainCont, "mRoomBtnListCont", 0, 0, 0, 0);
                for (int i = 0; i < 4; ++i)
                {
                    // Sprites dorm_05 to dorm_08 at x=540, on the same rows as the type buttons.
                    RgSprite tRoomBtn = RgCreator.CreateSprite(mRoomBtnListCont, "internalNGUI/Atlas/Base4/Base4", "dorm_0" + (i + 5), 540, 190 - i * 130, 3);
                    UIEventListener tRoomBtnLis = tRoomBtn.GetEventLis(true, true, true);
                    tRoomBtnLis.parameter = i;
                    tRoomBtnLis.onClick += OnClickRoomMenu;
                    if (i == 0)
                        mTalkBg = tRoomBtn;
                }
            }
            // Type 1 also runs on room entry, so entering a room always sends the clothes request.
            switch (type)
            {
                case 0://互动
                    Interaction();
                    break;
                case 1://换装
                    Clothes();
                    break;
                case 2:
                    AddDormIntensify();//室内强化
                    break;
                case 3://退出
                    // Exit: the panels go at once, the actor container slides to x=-1000 and is
                    // destroyed after the tween, and QuitRoom brings back the hall background.
                    mHeartCont = UtilG.Destroy(mHeartCont);
                    mRoomBtnListCont = UtilG.Destroy(mRoomBtnListCont);
                    var tween = mNpcCont.SetTweenTowardPos(-1000, -60, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
                    EventDelegate.Add(tween.onFinished, () => {
                        mNpcCont = UtilG.Destroy(mNpcCont);
                        if (tNpcActor != null)
                        {
                            tNpcActor = UtilG.Destroy(tNpcActor);
                        }
                    });
                    QuitRoom();
                    break;
                default:
                    break;
            }

        }
        public void ShowHeart()
        {
            // Popup at depth 6000 inside mHeartCont. Clicking its nearly clear cover destroys it,
            // and destroying mHeartCont removes it too, so it needs an open room.
            RgContainer tHeartCont = RgCreator.CreateContainer(mHeartCont, "tHeartCont", 0, 0, 6000, 0);
            UtilUI.WinScaleEffect2(null, tHeartCont);
            RgSprite cover = UtilUI.CreateCoverLayer(tHeartCont, 0xff, 0.01f);
            cover.GetEventLis().onClick += (_go) => { tHeartCont = UtilG.Destroy(tHeartCont); };
            RgTexture tBg = RgCreator.CreateTexture(tHeartCont, "externalNGUI/Textures/sx_d5", "sx_d5", 0, 0, 1);
            int maxStar = 0;
            // maxStar is the highest s across all dDormClothes entries, not only the selected
            // character's; s values 2, 5 and 3 give 5.
            for (int i = 0; i < Dt.inst.dDormClothes.ts.Count; ++i)
            {
                if (Dt.inst.dDormClothes.ts[i].s > maxStar)
                {
                    maxStar = Dt.inst.dDormClothes.ts[i].s;
                }
            }
            int clothesLevel = 0;
            // clothesLevel takes l from the entry whose i equals the selected clothes id. If
            // several entries match, the last one wins; if none match, it stays 0.
            for (int i = 0; i < Dt.inst.dDormClothes.ts.Count; ++i)
            {
                if (magicGirlList[mSwitchIndex].clothesID == Dt.inst.dDormClothes.ts[i].i)
                {
                    clothesLevel = Dt.inst.dDormClothes.ts[i].l;
                }
            }
            RgLabel nameLb = RgCreator.CreateText(tBg.tf, magicGirlList[mSwitchIndex].mData.name + " 最大职阶", -10, 110, tBg.Depth + 1, 25, UIWidget.Pivot.Right);
            nameLb.SetOutline(0xcf6579ff, 1, 1);
            // Six star slots. A filled star is laid over slot i when i < maxStar, so maxStar 4
            // fills the first four slots and any value above 6 fills all six.
            for (int i = 0; i < 6; ++i)
            {
                RgSprite star = RgCreator.CreateSprite(tBg.tf, "internalNGUI/Atlas/Base3/Base3", "battle_blackstar", 30 + i * 30, 110, tBg.Depth + 1);
                star.SetScale(0.7f);
                if (i < maxStar)
                {
                    RgSprite star1 = RgCreator.CreateSprite(star.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_stars", 0, 0, star.Depth + 1);
                }
            }
            RgSprite heart = RgCreator.CreateSprite(tBg.tf, "internalNGUI/Atlas/Base3/Base3", "dorm_67", -210, 45, tBg.Depth + 1);
            heart.SetScale(0.8f);
            RgLabel lv1 = RgCreator.CreateText(heart.tf, "MAX", 0, 6, heart.Depth + 1, 25);
            lv1.FontStyle = FontStyle.Italic;
            lv1.SetOutline(0xc84967ff, 1, 1);
            RgLabel lv = RgCreator.CreateText(tBg.tf, "：Lv." + clothesLevel, -170, 40, tBg.Depth + 1, 25, UIWidget.Pivot.Left);
            lv.SetColor(0x393939ff);
            RgLabel lv2 = RgCreator.CreateText(tBg.tf, "当前亲密度等级：Lv." + magicGirlList[mSwitchIndex].heartLevel, -30, 40, tBg.Depth + 1, 25, UIWidget.Pivot.Left);
            lv2.SetColor(0x393939ff);
            RgLabel txt = RgCreator.CreateText(tBg.tf, "卡牌亲密度加成", -200, -20, tBg.Depth + 1, 20);
            txt.SetColor(0x393939ff);
            RgLabel txt1 = RgCreator.CreateText(tBg.tf, "+0", -165, -67, heart.Depth + 1, 25);
            txt1.SetColor(0xf64764ff);
            RgLabel txt2 = RgCreator.CreateText(tBg.tf, "+0", 20, -67, heart.Depth + 1, 25);
            txt2.SetColor(0xf64764ff);
            RgLabel txt3 = RgCreator.CreateText(tBg.tf, "+0", 200, -67, heart.Depth + 1, 25);
            txt3.SetColor(0xf64764ff);
            RgLabel txt4 = RgCreator.CreateText(tBg.tf, "提升少女的最大职阶可以解锁更高的亲密度等级", 0, -115, heart.Depth + 1, 20);
            txt4.SetColor(0xf62b58ff);
            txt4.SetOutline(Color.white, 1, 1);
            // The bonus fields are comma lists with one value per level, and level n reads entry
            // n-1. With hp "10,20,35" at level 3 the text shows "+35". Level 0 keeps "+0".
            if (magicGirlList[mSwitchIndex].heartLevel > 0)
            {
                txt1.Text = "+" + magicGirlList[mSwitchIndex].mData.hp.Split(',')[magicGirlList[mSwitchIndex].heartLevel - 1];
                txt2.Text = "+" + magicGirlList[mSwitchIndex].mData.atk.Split(',')[magicGirlList[mSwitchIndex].heartLevel - 1];
                txt3.Text = "+" + magicGirlList[mSwitchIndex].mData.speed.Split(',')[magicGirlList[mSwitchIndex].heartLevel - 1];
            }
        }


        public void ChangeForLesson2()
        {
            // Tests only "33" at guide index 3, a narrower test than ChangeForLesson. Both blink
            // tasks are stopped and their actor ids removed from the shared wink table, but only
            // when the room actor exists.
            if (Dt.inst.mguide.Split(',')[3] == "33")
            {
                if (tNpcActor != null)
                {
                    tNpcActor.active = false;
                    if (mEyeTask != null)
                    {
                        TalkMgr.inst.StopWinkTask(mEyeTask);
                        TalkMgr.inst.mWinkEyes.Remove(mActorId);
                    }
                    if (mDefaultEyeTask != null)
                    {
                        TalkMgr.inst.StopWinkTask(mDefaultEyeTask);
                        TalkMgr.inst.mWinkEyes.Remove(mRanId);
                    }
                }
            }
        }

        private void ClickTypeBtn(GameObject go)
        {
            // Dispatches on the parameter 0–3 set in AddTypeBtn. 0 opens the character list, 1
            // sends the shop request with no parameters, 2 opens the atlas, and 3 closes the whole
            // window.
            int type = (int)RgView.GetListener(go).parameter;
            if (type == 0)
            {
                GetInDorm();
            }
            else if (type == 1)
            {
                //商店                
                RgNetwork.SendHttp(UMain.mr, "dormbuild", string.Empty, 0);
            }
            else if (type == 2)
            {
                //魔女图鉴
                mMagicAtlasList = new MagicAtlasList();
            }
            else if (type == 3)
            {
                //退出
                CloseWin(go);
            }
        }
        public void GetInDorm()
        {
            // ChooseGirl and QuitRoom call SetTween on this list, so it has to exist before a room
            // is entered.
            mWitchGirlList = new WitchGirlList();
        }
        public void OnClickNpc(GameObject go)
        {
            // The listener parameter is an index into dDorm.ts. It is stored in mSwitchIndex
            // before anything else so that later views read the right entry.
            mSwitchIndex = (int)RgView.GetListener(go).parameter;
            
            // An entry whose n is 1 sends the "action" request, with its clothes id and the index,
            // instead of entering the room.
            if (Dt.inst.dDorm.ts[mSwitchIndex].n == 1)
            {
                RgNetwork.SendHttp(UMain.mr, "action", "&key=f9&c=" + Dt.inst.dDorm.ts[mSwitchIndex].z, mSwitchIndex);
            }
            else
            {
                ChooseGirl(mSwitchIndex);
            }
        }

        public void ChooseGirl(int index)
        {
            // Reads the entry at index directly, while AddRoomMenu and ShowHeart read
            // mSwitchIndex, so callers pass the same value. A missing clothes row, or an acter
            // string that is not a number, throws before any UI is built.
            currentSwitchID = Dt.inst.dDorm.ts[index].i;
            currentClothesID = Dt.inst.dDorm.ts[index].z;
            currentBattleID = Dt.inst.dDorm.ts[index].s;
            UnityEngine.Debug.Log("进入ID为" + currentSwitchID + "的魔女房间,当前服装ID为：" + currentClothesID);
            CONFIG_CLOTHES _data = GetClothesData(currentClothesID);
            mActorId = int.Parse(_data.acter);
            mCurActorData = TableMgr.inst.GetActorData(mActorId);
            //播放声音
            AddFeelingSound(mCurActorData, mCurFaceIndex);

            TaskManager.inst.StopTask(mAddListTask);
            // The container and the actor are built only once; later calls reuse them until the
            // exit room button destroys them.
            if (mNpcCont == null)
            {
                mNpcCont = RgCreator.CreateContainer(mMainCont, "mNpcCont", 0, 0, 2, 0);
            }
            if (tNpcActor == null)
            {
                // The actor sits at x=-1000 inside a container that slides to x=880, so it ends
                // near x=-120 on screen. A ping-pong position tween follows.
                tNpcActor = UWinTool.CreateDefaultNpc(mNpcCont, -1000, -80, 0, currentClothesID, mEyeTask, true, 0.6f);//创建默认npc
                TweenPosition tween1 = mNpcCont.SetTweenTowardPos(880, -60, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
                EventDelegate.Add(tween1.onFinished, () => {
                    mNpcCont.SetTweenPos(0, 10, 1, UITweener.Style.PingPong, UITweener.Method.EaseOut);
                });
                // Clicks are ignored while an interaction window is open. Otherwise each click
                // restarts the expression task and adds one to the count. The count still rises
                // while a clothes timer is above zero, but nothing more happens then. At three
                // counted clicks the voice task is stopped and the count resets.
                tNpcActor.GetEventLis().onClick += (_go) => {
                    if (mDormInteraction != null)
                    {

                    }
                    else
                    {
                        UnityEngine.Debug.Log("点击立绘！！！");
                        if (mNpcTask != null)
                        {
                            TaskManager.inst.StopTask(mNpcTask);
                            mNpcTask = null;
                        }
                        if (mNpcTask == null)
                        {
                            mNpcTask = TaskManager.inst.RunSimpleTask(ChangeNpcFeels(tNpcActor, mActorId));
                        }

                        clickCount++;//累加点击次数
                        if (mClothesWin != null)
                        {
                            if (mClothesWin.mAdvanceTime > 0
                            || mClothesWin.mChangeClothTime > 0)
                            {
                                return;
                            }
                        }
                        if (clickCount >= 3)
                        {
                            if (mPeiYinTask != null)
                            {
                                TaskManager.inst.StopTask(mPeiYinTask);
                            }
                            clickCount = 0;
                        }
                    }
                };
                ChangeForLesson2();
            }
            // Tweens the character list out; ShowClothes runs as its callback and opens the room
            // view.
            mWitchGirlList.SetTween(false, ShowClothes);
        }
        public void ShowClothes()
        {
            AddRoomMenu(1);
        }

        #region 获取相对应表里的数据

        public Vector3 GetNpcFacePos(int clothesID)
        {
            // Returns the positionm pair of mFaceId's brow row as a vector with z 0; "12,-40"
            // gives (12, -40, 0). clothesID must name a clothes row with a numeric acter, or the
            // lookup throws.
            CONFIG_ACTER _actor = TalkMgr.inst.GetTalkActorData(int.Parse(GetClothesData(clothesID).acter));
            CONFIG_BROW _brow = TalkMgr.inst.GetBrowData(mFaceId);
            string[] posStr = _brow.positionm.Split(',');
            Vector2 posFace = new Vector2(int.Parse(posStr[0]), int.Parse(posStr[1]));
            return new Vector3(posFace.x, posFace.y, 0);
        }
        /// <summary>
        /// 创建定位好的裁切品质
        /// </summary>
        /// <param name="cont">名片容器</param>
        /// <param name="clothID">服装ID</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <param name="depth">layer(插在该节点下方)</param>
        /// <param name="isPivotCent">是否锚点居中</param>
        /// <returns></returns>
        public RgSprite GetClothBadge(Transform cont, int clothID, float x, float y, int depth, bool isPivotCent = false, bool isLeft = false, int type = 1)
        {
            // The clothes row's lvl picks the sprite and the offsets below. Type 1 uses the
            // clothbadge0 sprite for that lvl; a type other than 1 or 2 returns null.
            CONFIG_CLOTHES _clothes = TableMgr.inst.GetClothesData(clothID);
            int cardColor = _clothes.lvl;
            RgSprite qualitySprite = null;
            if (type == 1)
            {
                string spriteName = "clothbadge0" + cardColor;
                qualitySprite = RgCreator.CreateSprite(cont, "internalNGUI/Atlas/Base2/Base2", spriteName, x, y, depth);
                // Centering moves the badge left by an amount set per level: 30 for levels 1 and
                // 3, 22 for levels 2, 4 and 5, 10 for levels 6 and 7, and nothing for level 8 or
                // any other.
                if (isPivotCent)
                {
                    switch (cardColor)
                    {
                        case 1:
                            qualitySprite.X -= 30;
                            break;
                        case 2:
                            qualitySprite.X -= 22;
                            break;
                        case 3:
                            qualitySprite.X -= 30;
                            break;
                        case 4:
                            qualitySprite.X -= 22;
                            break;
                        case 5:
                            qualitySprite.X -= 22;
                            break;
                        case 6:
                            qualitySprite.X -= 10;
                            break;
                        case 7:
                            qualitySprite.X -= 10;
                            break;
                        case 8://特殊类处理 
                            break;
                        default:
                            break;
                    }
                }

                // Left alignment moves the badge by twice the centering amounts. The two flags add
                // up, so level 1 with both set moves 90 to the left.
                if (isLeft)
                {
                    switch (cardColor)
                    {
                        case 1:
                            qualitySprite.X -= 60;
                            break;
                        case 2:
                            qualitySprite.X -= 44;
                            break;
                        case 3:
                            qualitySprite.X -= 60;
                            break;
                        case 4:
                            qualitySprite.X -= 44;
                            break;
                        case 5:
                            qualitySprite.X -= 44;
                            break;
                        case 6:
                            qualitySprite.X -= 20;
                            break;
                        case 7:
                            qualitySprite.X -= 20;
                            break;
                        case 8://特殊类处理 
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (type == 2)
            {
                // Levels 1–8 map to the Base6 sprite names below; any other lvl leaves the name
                // empty.
                string spriteName = string.Empty;
                switch (cardColor)
                {
                    case 1:
                        spriteName = "n";
                        break;
                    case 2:
                        spriteName = "np";
                        break;
                    case 3:
                        spriteName = "r";
                        break;
                    case 4:
                        spriteName = "rp";
                        break;
                    case 5:
                        spriteName = "sr";
                        break;
                    case 6:
                        spriteName = "srp";
                        break;
                    case 7:
                        spriteName = "ssr";
                        break;
                    case 8:
                        spriteName = "ssrp";
                        break;
                    default:
                        break;
                }
                qualitySprite = RgCreator.CreateSprite(cont, "internalNGUI/Atlas/Base6/Base6", spriteName, x, y, depth);
            }
            return qualitySprite;
        }

        public string AdornRoomName(int level)
        {
            // level 0–2 picks dormRoom1 to dormRoom3 with a _day, _noon or _night suffix taken
            // from mTimeType. Any other level leaves mRoomName unchanged and returns it.
            switch (mTimeType)
            {
                case TimeType.DAY_TIME:
                    if (level == 0)
                    {
                        mRoomName = "dormRoom1_day";
                    }
                    else if (level == 1)
                    {
                        mRoomName = "dormRoom2_day";
                    }
                    else if (level == 2)
                    {
                        mRoomName = "dormRoom3_day";
                    }
                    break;
                case TimeType.AFTERNOON_TIME:
                    if (level == 0)
                    {
                        mRoomName = "dormRoom1_noon";
                    }
                    else if (level == 1)
                    {
                        mRoomName = "dormRoom2_noon";
                    }
                    else if (level == 2)
                    {
                        mRoomName = "dormRoom3_noon";
                    }
                    break;
                case TimeType.NIGHT_TIME:
                    if (level == 0)
                    {
                        mRoomName = "dormRoom1_night";
                    }
                    else if (level == 1)
                    {
                        mRoomName = "dormRoom2_night";
                    }
                    else if (level == 2)
                    {
                        mRoomName = "dormRoom3_night";
                    }
                    break;
                default:
                    break;
            }
            return mRoomName;
        }
        public string DormBgName()
        {
            // Maps the time band to dorm_bg2, dorm_bg4 or dorm_bg3, storing the result in
            // mDormBgName as well as returning it.
            switch (mTimeType)
            {
                case TimeType.DAY_TIME:
                    mDormBgName = "dorm_bg2";
                    break;
                case TimeType.AFTERNOON_TIME:
                    mDormBgName = "dorm_bg4";
                    break;
                case TimeType.NIGHT_TIME:
                    mDormBgName = "dorm_bg3";
                    break;
                default:
                    break;
            }
            return mDormBgName;
        }
        /// <summary>
        /// 属性类型
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public string PropertyTxt(int a)
        {
            // Values 1–4 map to text keys 916–919; any other value returns null.
            if (a == 1)
            {
                return MultiLanguage.inst.Format("916");
            }
            else if (a == 2)
            {
                return MultiLanguage.inst.Format("917");
            }
            else if (a == 3)
            {
                return MultiLanguage.inst.Format("918");
            }
            else if (a == 4)
            {
                return MultiLanguage.inst.Format("919");
            }
            return null;
        }

        #endregion    

        /// <summary>
        /// 自定义界面公共界面
        /// </summary>
        /// <param name="_parentcont">父容器</param>
        /// <param name="_title">标题字符串</param>
        /// <param name="_msg">内容字符串</param>
        /// <returns></returns>
        public RgSprite ShowDormConfirm(RgContainer _parentcont, string _title, string _msg = "")
        {
            // Only one popup exists at a time because the previous one is destroyed first. The
            // caller adds content to the returned inner sprite, sized 600 by 280.
            tWinContcw = UtilG.Destroy(tWinContcw);
            tWinContcw = RgCreator.CreateContainer(_parentcont, "tWinCont", 0, 0, 0, 0);
            // The panel depth of 30 keeps the popup drawn over its parent's widgets.
            tWinContcw.SetPanel().depth = 30;
            UtilUI.CreateCoverLayer(tWinContcw, 0xff, 0.1f);

            RgTexture ct = RgCreator.CreateTexture(tWinContcw, "externalNGUI/Textures/dorm_showbg", "dorm_showbg", 0, 0, 0, UIWidget.Pivot.Center, false);
            RgLabel lb = RgCreator.CreateText(ct.tf, _title, 0, 174, ct.Depth + 1, 28, UIWidget.Pivot.Center);
            lb.SetColor(0xac6f6eff);
            lb.SpacingX = 2;
            RgSprite btnClose = RgCreator.CreateSprite(ct.tf, "internalNGUI/Atlas/Base5/Base5", "dorm_61", 315, 167, ct.Depth + 1);
            // Closing also plays talk group 1858 if dShowLvUpTalk is set, and clears the flag so
            // the talk is not repeated.
            btnClose.GetEventLis(true).onClick += (_go) =>
            {
                tWinContcw = UtilG.Destroy(tWinContcw);
                if (Dt.inst.dShowLvUpTalk == true)
                {
                    TalkMgr.inst.AddTalkGroups(1858, -1, false);
                    Dt.inst.dShowLvUpTalk = false;
                }
            };

            // Only null skips the message label; the default empty string still creates an empty
            // label.
            if (_msg != null)
            {
                RgLabel lb1 = RgCreator.CreateText(ct.tf, _msg, 0, 80, ct.Depth + 3, 40);
                lb1.SetColor(0xf26693ff);
                lb1.SetOutline(0xffffffff, 1, 1);
            }
            RgSprite bg = RgCreator.CreateSprite(ct.tf, "internalNGUI/Atlas/Base5/Base5", "dorm_63", -10, -15, ct.Depth + 1);
            bg.SetStyle(UIBasicSprite.Type.Sliced);
            bg.SetWH(620, 300);
            RgSprite bg1 = RgCreator.CreateSprite(bg.tf, "internalNGUI/Atlas/Base5/Base5", "dorm_62", 0, 0, bg.Depth + 1);
            bg1.SetStyle(UIBasicSprite.Type.Sliced);
            bg1.SetWH(600, 280);
            return bg1;
        }


        public void HeartLevelAddition(int level)
        {
            // Level 30 and above only prompts that the maximum is reached. Below that, level must
            // be at least 1, because entry level-1 is read.
            if (level >= 30)
            {
                UWinTool.ShowTextPrompt(UMain.mr, "亲密度已达最大等级 ");
                return;
            }
            // For each stat that rose, the gain from the previous level is appended. With hp
            // "100,150" at level 1 the prompt gets "血量+50"; stats that did not rise are left out.
            CONFIG_MAGICGIRL _data = TableMgr.inst.GetMagicGirlDataByID(currentSwitchID);
            string[] hpStr = _data.hp.Split(',');
            string[] speedStr = _data.speed.Split(',');
            string[] atkStr = _data.atk.Split(',');
            string totalStr = string.Empty;
            if (float.Parse(hpStr[level]) > float.Parse(hpStr[level - 1]))
            {
                totalStr += "血量+" + (float.Parse(hpStr[level]) - float.Parse(hpStr[level - 1]));
            }
            if (float.Parse(speedStr[level]) > float.Parse(speedStr[level - 1]))
            {
                totalStr += " 速度+" + (float.Parse(speedStr[level]) - float.Parse(speedStr[level - 1])).ToString("G7");// 7 digits as on Unity's runtime
            }
            if (float.Parse(atkStr[level]) > float.Parse(atkStr[level - 1]))
            {
                totalStr += " 攻击+" + (float.Parse(atkStr[level]) - float.Parse(atkStr[level - 1]));
            }
            UWinTool.ShowTextPrompt(UMain.mr, "亲密度等级提升 " + totalStr);
        }

        private string SoundName(CONFIG_ACTER acterData, int idx)
        {
            string str = string.Empty;
            // Uses the same index table as AddFeelingSound but returns the clip name; idx outside
            // 0–4 gives an empty string.
            switch (idx)
            {
                case 0:
                    str = acterData.vangry;
                    break;
                case 1:
                    str = acterData.vnormal;
                    break;
                case 2:
                    str = acterData.vrelax;
                    break;
                case 3:
                    str = acterData.vsad;
                    break;
                case 4:
                    str = acterData.vhappy;
                    break;
                default:
                    break;
            }
            return str;
        }
        /// <summary>
        /// 改变Defaultnpc的表情
        /// </summary>
        /// <param name="npc"></param>
        /// <param name="acterId"></param>
        /// <returns></returns>
        public IEnumerator ChangeDefaultFeels(RgSprite npc, int acterId)
        {
            // Two-second expression on the greeting character. It stops the blink, picks a random
            // index into the actor's feeldesc list, and plays the voice clip at that same index,
            // so indices of 5 or more give an empty clip name. Then it swaps in the eye and mouth
            // from the chosen brow row. The art path is the sprite name without "_stand";
            // "girlA_stand" gives ActorTalk/girlA/girlA.
            if (mDefaultEyeTask != null)
            {
                TalkMgr.inst.StopWinkTask(mDefaultEyeTask);
            }
            CONFIG_ACTER actorData = TalkMgr.inst.GetTalkActorData(acterId);
            CONFIG_BROW browData = null;
            string[] feelIds = actorData.feeldesc.Split(',');
            int randIdx = UnityEngine.Random.Range(0, feelIds.Length);
            int id = int.Parse(feelIds[randIdx]);
            browData = TalkMgr.inst.GetBrowData(id);
            Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + SoundName(actorData, randIdx));
            string atlasName = npc.mUISprite.spriteName.Replace("_stand", string.Empty);
            string path = "ActorTalk/" + atlasName + "/" + atlasName;
            // The mouth is replaced only if one already exists; the eye is always created.
            if (tDefaultNpcMouth != null)
            {
                tDefaultNpcMouth = UtilG.Destroy(tDefaultNpcMouth);
                tDefaultNpcMouth = TalkMgr.inst.GetFace(npc, path, browData.mouth, browData.flipm, browData.positionm, false);
            }
            if (tDefaultNpcEye != null)
            {
                tDefaultNpcEye = UtilG.Destroy(tDefaultNpcEye);
            }
            tDefaultNpcEye = TalkMgr.inst.GetFace(npc, path, browData.eye, browData.flipe, browData.positione, false);
            // Clears the actor's entry in the shared wink table, removing its eye sprite first.
            if (TalkMgr.inst.mWinkEyes.ContainsKey(acterId))
            {
                TalkMgr.inst.mWinkEyes[acterId].RemoveEyeSprite();
            }
            TalkMgr.inst.mWinkEyes.Remove(acterId);
            yield return new _Wait(2);
            // After two seconds the temporary eye is removed and blinking restarts, with the new
            // task stored in mDefaultEyeTask. If the eye is already gone, blinking is not
            // restarted here.
            if (tDefaultNpcEye != null)//恢复之前状态
            {
                tDefaultNpcEye = UtilG.Destroy(tDefaultNpcEye);
                mDefaultEyeTask = TalkMgr.inst.StartWink(npc, actorData.open, actorData.close, acterId, 0, false);
            }
            yield return null;
        }

        /// <summary>
        /// Uses tFaceEye, tFaceMouth and mEyeTask. StartEyeTask can end the two seconds early by
        /// destroying tFaceEye, which also skips the blink restart at the end, because StartEyeTask
        /// has already restarted it.
        /// </summary>
        public IEnumerator ChangeNpcFeels(RgSprite npc, int acterId)
        {
            if (mEyeTask != null)
            {
                TalkMgr.inst.StopWinkTask(mEyeTask);
            }
            CONFIG_ACTER actorData = TalkMgr.inst.GetTalkActorData(acterId);
            CONFIG_BROW browData = null;
            string[] feelIds = actorData.feeldesc.Split(',');
            int randIdx = UnityEngine.Random.Range(0, feelIds.Length);
            int id = int.Parse(feelIds[randIdx]);
            browData = TalkMgr.inst.GetBrowData(id);
            // This follows the same flow as ChangeDefaultFeels, but it runs on the in-room actor
            // and its eye task instead of the greeting character.
            Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/" + SoundName(actorData, randIdx));
            string atlasName = npc.mUISprite.spriteName.Replace("_stand", string.Empty);
            string path = "ActorTalk/" + atlasName + "/" + atlasName;
            if (tFaceMouth != null)
            {
                tFaceMouth = UtilG.Destroy(tFaceMouth);
                tFaceMouth = TalkMgr.inst.GetFace(npc, path, browData.mouth, browData.flipm, browData.positionm, false);
            }
            if (tFaceEye != null)
            {
                tFaceEye = UtilG.Destroy(tFaceEye);
            }
            tFaceEye = TalkMgr.inst.GetFace(npc, path, browData.eye, browData.flipe, browData.positione, false);
            if (TalkMgr.inst.mWinkEyes.ContainsKey(acterId))
            {
                TalkMgr.inst.mWinkEyes[acterId].RemoveEyeSprite();
            }
            TalkMgr.inst.mWinkEyes.Remove(acterId);
            yield return new _Wait(2);
            if (tFaceEye != null)//恢复之前状态
            {
                tFaceEye = UtilG.Destroy(tFaceEye);
                mEyeTask = TalkMgr.inst.StartWink(npc, actorData.open, actorData.close, acterId, 0, false);
            }
            yield return null;
        }

        public override void CloseWin(GameObject _go)
        {
            // Teardown order: the music, then every blink task held by the window and its child
            // windows (removing their actor ids from the shared wink table), then the expression
            // tasks. The weather sound restarts after that, the per-frame update is unregistered,
            // and the root container and the main controller's reference go last.
            base.CloseWin(_go);
            if (mSoundTask != null)
            {
                TaskManager.inst.StopTask(mSoundTask);
                mSoundTask = null;
            }
            if (mEyeTask != null)
            {
                TalkMgr.inst.StopWinkTask(mEyeTask);
            }
            // mActorId's wink entry is removed even when no blink task is running.
            TalkMgr.inst.mWinkEyes.Remove(mActorId);
            if (mDefaultEyeTask != null)
            {
                TalkMgr.inst.StopWinkTask(mDefaultEyeTask);
            }
            if (mWitchGirlList != null)
            {
                if (mWitchGirlList.mEyeTask != null)
                {
                    TalkMgr.inst.StopWinkTask(mWitchGirlList.mEyeTask);
                    TalkMgr.inst.mWinkEyes.Remove(mWitchGirlList.mActorDefaultID);
                }
            }
            if (mMagicAtlasList != null)
            {
                if (mMagicAtlasList.mEyeTask != null)
                {
                    TalkMgr.inst.StopWinkTask(mMagicAtlasList.mEyeTask);
                    TalkMgr.inst.mWinkEyes.Remove(mMagicAtlasList.mActorDefaultID);
                }
            }
            if (mAlchemyWin != null)
            {
                if (mAlchemyWin.mEyeTask != null)
                {
                    TalkMgr.inst.StopWinkTask(mAlchemyWin.mEyeTask);
                }
            }

            if (mClothesWin != null)
            {
                if (mClothesWin.mEyeTask != null)
                {
                    TalkMgr.inst.StopWinkTask(mClothesWin.mEyeTask);
                }
            }
            if (mDefaultNpcTask != null)
            {
                TaskManager.inst.StopTask(mDefaultNpcTask);
                mDefaultNpcTask = null;
            }
            if (mNpcTask != null)
            {
                TaskManager.inst.StopTask(mNpcTask);
                mNpcTask = null;
            }
            WeatherEffect.inst.StartSoundTask();
            UnRegisterUpdate(TalkUpdate);
            mMainCont = UtilG.Destroy(mMainCont);
            UMain.mr.RemoveWinDormitory();
        }
        /// <summary>
        /// One dDorm.ts entry joined with its config row, filled in by AddMagicGirlInfo. Only the
        /// affection fields are changed later, by UpdateHeartInfo.
        /// </summary>
        public class MagicGirlItem
        {
            public CONFIG_MAGICGIRL mData;
            public int magicGirlID;//储存id
            public int clothesID;
            public string magicGirlName;//魔女名字
            public int magicGirlLevel;//魔女等级
            public int magicGirlNature;//魔女属性
            public string magicGirlFetter;//3角关系 字符串

            public string magicGirlFetterName;//魔女羁绊组合名字,需要转换，表中为名字的ID
            public float magicGirlQPercent;//亲密度百分比
            public int magicGirlInfoID;//魔女杂项描述id
            public string magicGirlMaterial1;//魔女合成素材 一级
            public string magicGirlMaterial2;//魔女合成素材 二级
            public string magicGirlMaterial3;//魔女合成素材 三级
            public string magicGirlMaterial4;//魔女合成素材 四级

            public string magicGirlDesc;
            public int heartLevel;//魔女亲密度等级
            public int heartValue;//魔女亲密度   
            public string heartTotalValue;
            public bool isBattle;
        }
    }
}
