/*
 * Runs a real-time battle between a player team and an enemy team on NGUI-style widgets. ShowVS
 * plays an intro and then calls StartBattle, which builds the battle screen, creates the Fighter
 * objects, subscribes to damage and buff-end events and places the leader portrait. Each Tick
 * advances fighters along a timeline of TIME_LINE_MAX, fires their skills through DoAction, adds
 * energy and ticks buffs. OnDamage applies the modifier fields to one HP pool per side, updates
 * bars and faces, and calls BattleEnd when a pool empties. BattleEnd fades the loser, then End
 * disposes everything and reports the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
	public class BattleMgr
	{
		/// <summary>
		/// Length of each fighter's attack cycle. DoAction fires a skill once a fighter's mTime
		/// reaches this value, and rewinds mTime to 0 once it passes it.
		/// </summary>
		public const float TIME_LINE_MAX = 10;
		/// <summary>
		/// Backing field for inst. Setting it to null makes the next read of inst build a fresh
		/// manager with default field values.
		/// </summary>
		private static BattleMgr mInstance = null;

		/// <summary>
		/// Lazily created shared instance that every battle reuses. StartBattle appends to the
		/// fighter lists and only End empties them, so each StartBattle must be paired with an End.
		/// </summary>
		public static BattleMgr inst {
			get {
				if (mInstance == null) {
					mInstance = new BattleMgr ();
				}
				return mInstance;
			}

			set{ mInstance = value; }
		}

		/// <summary>
		/// Read in End to pick the submit request. Battle sends the k-prefixed keys and ActBattle
		/// the j-prefixed ones.
		/// </summary>
		public enum BattleForm
		{
			Battle = 0,
			ActBattle = 1,
		}

		/// <summary>
		/// Energy caps for each side, which StartBattle resets to 100. At 10 energy per normal
		/// attack in DoAction, ten attacks fill a side.
		/// </summary>
		public int mMaxFighterEnergy = 100;
		public int mMaxEnemyEnergy = 100;
		/// <summary>
		/// One Fighter per side member, in the order of the lists passed to StartBattle. Index 0 is
		/// treated as the side leader: it is the default target of skills, buffs and damage faces,
		/// so each list must hold an entry while a battle runs.
		/// </summary>
		public List<Fighter> mFighters = new List<Fighter> ();
		public List<Fighter> mEnemys = new List<Fighter> ();
		/// <summary>
		/// Active buffs per side. AddBuff ends any older buff with the same id before appending.
		/// OnBuffEnd and RemoveSpecialBuff take entries out, and End disposes whatever is left.
		/// </summary>
		public List<Buff> mFighterBuffs = new List<Buff> ();
		public List<Buff> mEnemyBuffs = new List<Buff> ();
		/// <summary>
		/// HP is pooled per side, not per fighter. OnDamage moves these totals, and reaching 0 on
		/// either side ends the battle.
		/// </summary>
		public int mFightersHp;
		public int mEnemysHp;
		/// <summary>
		/// Maximum HP per side, copied from the starting totals in StartBattle. Heals are capped at
		/// these values, and the bars show current over maximum.
		/// </summary>
		public int mMaxFightersHp;
		public int mMaxEnemysHp;
		/// <summary>
		/// Current energy per side. The player value drives the ready effect in Tick and is zeroed
		/// by ClickEnergySkill.
		/// </summary>
		public int mFighterEnergy;
		public int mEnemyEnergy;
		public float mEnergyDelayTime = -1;
		/// <summary>
		/// True from StartBattle until BattleEnd. While it is false, OnDamage, Tick,
		/// AddPlayerEffect and BattleEnd do nothing, and EnergySkillDelay stops before its skill.
		/// </summary>
		public bool mIsStartBattle = false;

		public BattleForm mBattleForm;
		/// <summary>
		/// 战斗格挡数值
		/// </summary>
		public int mShieldValue = 0;
		/// <summary>
		/// 敌人格挡数值
		/// </summary>
		public int mEShieldValue = 0;
		/// <summary>
		/// 战斗疲劳数值
		/// </summary>
		public int mIllValue = 0;
		/// <summary>
		/// 敌人疲劳数值
		/// </summary>
		public int mEIllValue = 0;
		/// <summary>
		/// 战斗诅咒数值
		/// </summary>
		public int mCurseValue = 0;
		/// <summary>
		/// 敌人诅咒数值
		/// </summary>
		public int mECurseValue = 0;
		/// <summary>
		/// 战斗鼓舞数值
		/// </summary>
		public int mFightingValue = 0;
		/// <summary>
		/// 敌人鼓舞数值
		/// </summary>
		public int mEFightingValue = 0;
		/// <summary>
		/// 战斗奉献数值
		/// </summary>
		public int mDedicationValue = 0;
		/// <summary>
		/// 敌人奉献数值
		/// </summary>
		public int mEDedicationValue = 0;
		/// <summary>
		/// 战斗防御数值
		/// </summary>
		public float mFangyu = 0f;
		/// <summary>
		/// 敌人防御数值
		/// </summary>
		public float mEFangyu = 0f;
		/// <summary>
		/// 战斗命中数值
		/// </summary>
		public float mMingzhong = 0f;
		/// <summary>
		/// 敌人命中数值
		/// </summary>
		public float mEMingzhong = 0f;
		/// <summary>
		/// 战斗闪避数值
		/// </summary>
		public float mShanbi = 0f;
		/// <summary>
		/// 敌人闪避数值
		/// </summary>
		public float mEShanbi = 0f;

		/// <summary>
		/// 游戏中加血的buff值
		/// </summary>
		private int mInspireBuffValue = 0;

		/// <summary>
		/// 复活充能item
		/// </summary>
		private FightItem mReviveItem = null;
		/// <summary>
		/// Created in StartBattle to route Battle:OnDamage to OnDamage and Battle:OnBuffEnd to
		/// OnBuffEnd. End unsubscribes both.
		/// </summary>
		private ISubscriber mOnDamageSub;
		private ISubscriber mOnBuffEndSub;

		/// <summary>
		/// Parent container given to StartBattle. InitBattleWin creates mWinCont under it, one
		/// depth higher.
		/// </summary>
		RgContainer mParent;

		/// <summary>
		/// Root of the battle screen, built by InitBattleWin. Damage numbers and the special-attack
		/// cut-in are parented here, so it must exist before OnDamage or EnergySkillDelay run.
		/// </summary>
		public RgContainer mWinCont;
		/// <summary>
		/// Ground strip that holds the five card slots per side made in InitBattleWin.
		/// </summary>
		public RgTexture mTimeLine;
		/// <summary>
		/// HP bars and their labels, built in InitBattleWin and refreshed through SetHpAmount. The
		/// player's bar and label are turned 180 degrees about the Y axis.
		/// </summary>
		public RgSprite mEnemyHpSlider;
		public RgSprite mHpSlider;
		private RgLabel mEnemyHpText;
		private RgLabel mHpText;
		/// <summary>
		/// Player leader portrait, built in StartBattle from the first fighter's actor. OnDamage
		/// swaps its face and spawns the player's floating numbers on it, and BattleEnd fades it on
		/// a loss.
		/// </summary>
		public RgSprite mLeaderTexture;
		/// <summary>
		/// World position of the leader portrait, captured in StartBattle right after its bob tween
		/// is set up.
		/// </summary>
		public Vector3 mLeaderSpawn;
		/// <summary>
		/// Filled gauges that show each side's energy as a fraction of its maximum, set through
		/// SetEnergyAmount.
		/// </summary>
		public RgSprite mFighterEnergySprite;
		public RgSprite mEnemyEnergySprite;
		/// <summary>
		/// Eye and mouth overlays on the leader portrait. ChangeFace destroys and recreates them,
		/// but only while they are non-null.
		/// </summary>
		public RgSprite mFighterEye;
		public RgSprite mFighterMouth;
		/// <summary>
		/// Latest face-restore task started for the player leader by OnDamage. End stops it.
		/// </summary>
		private ITask mReviveFaceTask;
		/// <summary>
		/// Task running EnergySkillDelay, started by ClickEnergySkill. End stops it so a pending
		/// special attack cannot run after teardown.
		/// </summary>
		public ITask mEnergySkillTask;
		private Effect mPortal;

		/// <summary>
		/// Container of the VS intro. ShowVS destroys any previous one before building a new one,
		/// and destroys it again once the red panel has slid out.
		/// </summary>
		public RgContainer mVSCont;

		/// <summary>
		/// 倒计时task
		/// </summary>
		private ITask mTimeCountTask;

		/// <summary>
		/// Top bar built in InitBattleWin. It carries both HP bars and the countdown background.
		/// </summary>
		public RgSprite tBloodBg;
		/// <summary>
		/// Countdown text. StartBattle attaches a timer to it only in the non-guide case with
		/// FIRSTPLAY_KEY 1.
		/// </summary>
		public RgLabel tTimeLabel;
		/// <summary>
		/// Threshold that DoAction compares against mTime. It is reassigned to TIME_LINE_MAX on
		/// every call.
		/// </summary>
		public float releaseTime;

		/// <summary>
		/// Card slot backgrounds per side. StartBattle replaces both lists, then InitBattleWin adds
		/// five slots to each.
		/// </summary>
		public List<RgSprite> mCardBgList = new List<RgSprite>();
		public List<RgSprite> mECardBgList = new List<RgSprite>();

		public BattleMgr ()
		{
		}

		/// <summary>
		/// Returns the shared instance, creating it on first use.
		/// </summary>
		public static BattleMgr Init ()
		{
			return inst;
		}

		/// <summary>
		/// Returns the lv-th field of a '|' separated string, counting from 0: for "a|b|c" and lv 1
		/// it returns "b". An lv at or beyond the field count throws an index exception.
		/// </summary>
		public string GetLvBattleData (int lv,string datas)
		{    
			return datas.Split('|')[lv];
		}

		/// <summary>
		/// 开始战斗
		/// </summary>
		/// <param name="mg">魔法少女信息</param>
		/// <param name="enemy">敌人信息</param>
		public void StartBattle (RgContainer parent, List<MagicGirlsForFight> mg, List<FightMonster> enemy, int allHp, int allEHp, List<FightItem> items = null)
		{
			// Order matters here. The card lists are recreated and the HP totals set before
			// InitBattleWin, because InitBattleWin fills those lists and writes the totals into
			// the HP labels; for allHp 500 the player label starts as 500/500.
			mParent = parent;

			mCardBgList = new List<RgSprite>();
			mECardBgList = new List<RgSprite>();

			mFightersHp = allHp;
			mEnemysHp = allEHp;
			mFighterEnergy = 0;
			mMaxFighterEnergy = 100;
			mEnemyEnergy = 0;
			mMaxEnemyEnergy = 100;
			mMaxFightersHp = mFightersHp;
			mMaxEnemysHp = mEnemysHp;
			// Once this is true, OnDamage and Tick stop returning early and start doing work.
			mIsStartBattle = true;
			InitBattleWin (mg, enemy);
			// Fighters are appended to the lists rather than replacing them, so End must have
			// cleared them after the previous battle. Each fighter gets its index within its side.
			for (int i = 0; i < mg.Count; ++i) {
				Fighter player = new Fighter (mg [i], i);
				mFighters.Add (player);
			}
			for (int i = 0; i < enemy.Count; ++i) {
				Fighter player = new Fighter (enemy [i], i);
				mEnemys.Add (player);
			}

			// Handlers are attached only after both fighter lists are filled, because OnDamage
			// reads mFighters[0] and mEnemys[0].
			mOnDamageSub = EventManager.Subscribe ("Battle:OnDamage");
			mOnDamageSub.Handler = OnDamage;

			mOnBuffEndSub = EventManager.Subscribe ("Battle:OnBuffEnd");
			mOnBuffEndSub.Handler = OnBuffEnd;

			// The leader comes from the first player fighter's actor id, parsed as an int. It uses
			// that fighter's relex face and is placed at (-350, -100) with scale 0.45. Passing
			// isEnemy false makes CreateLeaderActor mirror it when the actor's flip is "0".
			mLeaderTexture = CreateLeaderActor (mWinCont, -350, -100, int.Parse (mFighters [0].mData.acter), out mFighterEye, out mFighterMouth, mFighters [0].mData.relex, false, 0.45f);

			// Gives the portrait an endless ping-pong bob of 15 units.
			mLeaderTexture.SetTweenPos (0, 15, 1, UITweener.Style.PingPong, UITweener.Method.EaseOut);
			mLeaderSpawn = mLeaderTexture.tf.position;
			// The timer exists only when FIRSTPLAY_KEY is 1. On guide step 14 (the second comma
			// field of the guide string), WaitASec freezes the fight instead. Otherwise a
			// countdown runs from the current event's time and, when it expires, leaves the battle
			// as a loss through GetOutFromBattle.
			if (PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 1) {
				if (Dt.inst.mguide.Split (',') [1] == "14") {
					TaskManager.inst.RunSimpleTask (WaitASec ());
				} else {
					mTimeCountTask = UtilUI.NewCountDown (tTimeLabel, UtilG.ConvertToInt32 (UMain.mr.uWinBattle.mNowE.time), 
						delegate () {
							GetOutFromBattle ();
						},null,string.Empty,2
					);
				}
			}
		}

		/// <summary>
		/// Plays the VS intro, then starts the real battle. The first girl and the first monster
		/// slide in on blue and red panels. Each tween's onFinished then starts the next step: the
		/// VS mark shrinks from scale 5 to 1, a burst effect and an expanding, fading copy of the
		/// mark play, and only then StartBattle runs while the panels slide off. The items argument
		/// is not passed on.
		/// </summary>
		public void ShowVS (RgContainer parent, List<MagicGirlsForFight> mMagicGirlsList, List<FightMonster> mSendMonster, int mMaxHp, int mMaxEHp, int baseDepth, List<FightItem> items = null)
		{
			// Maze input is blocked for the intro. InitBattleWin and Tick block it again later.
			if (MazeMgr.inst.mIsMazeStart) {
				MazeMgr.inst.CantInput();
			}

			if(UMain.mr.uWinBattle != null)
			{
				UMain.mr.uWinBattle.isBattleOver = true;
			}
			
			// Destroying first means a repeated call replaces the intro instead of stacking a
			// second one.
			mVSCont = UtilG.Destroy<RgContainer> (mVSCont);
			mVSCont = RgCreator.CreateContainer (parent, "mGirlsCont", 0, 0, 10, 0);
			Sound.instance.PlaySoundOneShotSpecial ("internalSound/se_2050");

			CONFIG_ACTER girlActer=this.GetActerDataByID(mMagicGirlsList[0].mcdata.acter.ToString());

			RgTexture tBlueBot;
			RgTexture tRedBot;
			// FIRSTPLAY_KEY 0 selects the internal copies of the textures and name atlas, and any
			// other value the external copies. The same switch recurs throughout this class.
			if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 0) {
				tBlueBot = RgCreator.CreateTexture (mVSCont, "internalNGUI/Textures/FirstPlay/battle2_bluebot", "battle2_bluebot", -217, 0, baseDepth);
				tRedBot = RgCreator.CreateTexture (mVSCont, "internalNGUI/Textures/FirstPlay/battle2_redbot", "battle2_redbot", 217, 0, baseDepth);
			} else {
				tBlueBot = RgCreator.CreateTexture (mVSCont, "externalNGUI/Textures/battle2_bluebot", "battle2_bluebot", -217, 0, baseDepth);
				tRedBot = RgCreator.CreateTexture (mVSCont, "externalNGUI/Textures/battle2_redbot", "battle2_redbot", 217, 0, baseDepth);
			}

			RgSprite tMyTeam = UtilUI.CreateStaticActor(tBlueBot.tf,180,-30,tBlueBot.Depth+2, null, UtilG.ConvertToInt32(mMagicGirlsList[0].mcdata.acter), 1);
			// Mirroring rules differ by side: the girl is flipped when her actor's flip is "0",
			// the monster when its flip is "1". An actor id missing from the table makes
			// GetActerDataByID return null, and the flip read throws.
			if(girlActer.flip=="0")
			{
				tMyTeam.SetScale(new Vector3(-1,1,1));
			}
			tMyTeam.SetScale(0.5f);
			tMyTeam.SetTweenTowardPos(-120,-30,0.3f,UITweener.Style.Once, UITweener.Method.EaseOut);
			RgSprite tBlueName;
			if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0)== 0) {
				tBlueName = RgCreator.CreateSprite (tBlueBot.tf, "internalNGUI/Atlas/FirstPlayBase/FirstPlayBase", mMagicGirlsList [0].mdata.nameicon, -800, 240, tBlueBot.Depth + 3, UIWidget.Pivot.Right);
			
			} else {
				tBlueName = RgCreator.CreateSprite (tBlueBot.tf, "externalNGUI/Atlas/Names/Names", mMagicGirlsList [0].mdata.nameicon, -800, 240, tBlueBot.Depth + 3, UIWidget.Pivot.Right);
			}
			tBlueName.SetTweenTowardPos(330,240,0.3f,UITweener.Style.Once, UITweener.Method.EaseOut);
			RgSprite tEnemy = null;
			tEnemy = UtilUI.CreateStaticActor(tRedBot.tf,-250,-30,tRedBot.Depth+3, null, UtilG.ConvertToInt32(mSendMonster[0].mdata.acter), 2);

			CONFIG_ACTER enemyActer=this.GetActerDataByID(mSendMonster[0].mdata.acter.ToString());
			if(enemyActer.flip=="1")
			{
				tEnemy.SetScale(new Vector3(-1,1,1));
			}
			RgSprite tRedName;
			if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) ==0) {
				tRedName = RgCreator.CreateSprite (tRedBot.tf, "internalNGUI/Atlas/FirstPlayBase/FirstPlayBase", mSendMonster [0].mgirldata.nameicon, 800, -240, tRedBot.Depth + 10, UIWidget.Pivot.Left);
		
			} else {
				tRedName = RgCreator.CreateSprite (tRedBot.tf, "externalNGUI/Atlas/Names/Names", mSendMonster [0].mgirldata.nameicon, 800, -240, tRedBot.Depth + 10, UIWidget.Pivot.Left);
			
			}
			tRedName.SetTweenTowardPos(-330,-240,0.3f,UITweener.Style.Once, UITweener.Method.EaseOut);
			tEnemy.SetScale(0.5f);
			tEnemy.SetTweenTowardPos(80,-30,0.3f,UITweener.Style.Once, UITweener.Method.EaseOut);

			RgTexture tBlue;
			RgTexture tRed;
			if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 0) {
				tBlue = RgCreator.CreateTexture (tBlueBot.tf, "internalNGUI/Textures/FirstPlay/battle2_blue", "battle2_blue", -500, 0, tBlueBot.Depth + 1);
		
				tRed = RgCreator.CreateTexture (tRedBot.tf, "internalNGUI/Textures/FirstPlay/battle2_red", "battle2_red", 500, 0, tRedBot.Depth + 1);
			} else {
				tBlue = RgCreator.CreateTexture (tBlueBot.tf, "externalNGUI/Textures/battle2_blue", "battle2_blue", -500, 0, tBlueBot.Depth + 1);
				tRed = RgCreator.CreateTexture (tRedBot.tf, "externalNGUI/Textures/battle2_red", "battle2_red", 500, 0, tRedBot.Depth + 1);
			}
		
			tBlue.SetTweenTowardPos (150, 0, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);
			// Only the red panel's arrival drives the rest of the sequence. Every later step hangs
			// off a tween's onFinished as a one-shot callback.
			TweenPosition toward = tRed.SetTweenTowardPos (-125, 0, 0.5f, UITweener.Style.Once, UITweener.Method.EaseOut);

			EventDelegate.Add (toward.onFinished, delegate() {
				Sound.instance.PlaySoundOneShotSpecial("internalSound/se_5000");

				RgSprite tVs = RgCreator.CreateSprite (mVSCont, "internalNGUI/Atlas/Base2/Base2", "vs", 0, 0, tBlueBot.Depth + 10);
				tVs.SetScale (5);
				TweenScale toward2 = tVs.SetTweenTowardScale (1, 0.2f, UITweener.Style.Once, UITweener.Method.EaseIn);
				EventDelegate.Add (toward2.onFinished, delegate() {
					Effect ef=EffectMgr.inst.AddEffect (new Vector3 (0, 0, 1), EffectType.SceneEffect, "Vs_effect");
					for(int i=0;i<ef.mRenderers.Length;i++)
					{
						if(ef.mRenderers[i].material!=null)
						{
							ef.mRenderers[i].material.renderQueue =3200;
						}
					}
					
					EffectMgr.inst.DestroyEffect(ef,1);
					RgSprite tVs2 = RgCreator.CreateSprite (tVs.tf, "internalNGUI/Atlas/Base2/Base2", "vs", 0, 0, tVs.Depth + 1);
					tVs2.SetTweenTowardAlpha(0,0.25f,UITweener.Style.Once);
					TweenScale tween = tVs2.SetTweenTowardScale (2, 0.25f, UITweener.Style.Once, UITweener.Method.EaseOut);
					EventDelegate.Add (tween.onFinished, delegate() {
						// The battle begins here, after the VS flourish, with the arguments ShowVS
						// received and no item list.
						StartBattle(parent,mMagicGirlsList,mSendMonster,mMaxHp,mMaxEHp,null);
						
						tBlueBot.SetTweenTowardPos(-900,0,0.5f,UITweener.Style.Once, UITweener.Method.EaseOut);
						TweenPosition tWeen2 = tRedBot.SetTweenTowardPos(900,0,0.5f,UITweener.Style.Once, UITweener.Method.EaseOut);
						
						tVs.SetTweenTowardAlpha(0,0.5f,UITweener.Style.Once);
						EventDelegate.Add(tWeen2.onFinished,delegate()
						{
							// The whole intro, panels and VS sprites included, is removed once the
							// red panel has left.
							mVSCont = UtilG.Destroy<RgContainer>(mVSCont);
						},true);
						
					}, true);
					
				}, true);
				
			}, true);
		}

		/// <summary>
		/// Linear search of the talk actor table, comparing IDs as text. Returns the first match,
		/// or null when none matches. Callers in this class read flip straight from the result, so
		/// an unknown id throws there.
		/// </summary>
		public CONFIG_ACTER GetActerDataByID(string id)
		{
			for(int i=0;i<(TableMgr.inst.TalkActorArray.items).Count;i++)
			{
				if(TableMgr.inst.TalkActorArray.items[i].ID.ToString()==id)
				{
					return TableMgr.inst.TalkActorArray.items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Guide-step coroutine started by StartBattle. After half a second it freezes every
		/// fighter with TimeStop. If the guide is still on step 14, it also makes both HP bars
		/// pulse and unpauses the current lesson. It does not call TimeRun itself.
		/// </summary>
		private IEnumerator WaitASec ()
		{
			yield return new _Wait (0.5f);
			TimeStop ();
			if (Dt.inst.mguide.Split (',') [1] == "14") {
				mHpSlider.SetTweenTowardAlpha (0, 1, UITweener.Style.PingPong);
				mEnemyHpSlider.SetTweenTowardAlpha (0, 1, UITweener.Style.PingPong);
				LessonMgr.inst.mCurLesson.SetPause (false);
			}

		}

		/// <summary>
		/// Builds a sliced HP background of the given width on mWinCont at pos, one depth above the
		/// window.
		/// </summary>
		private RgSprite SetHpBg (Vector2 pos, float width)
		{
			RgSprite hpBg = RgCreator.CreateSprite (mWinCont, "internalNGUI/Atlas/Base3/Base3", "battle_blood", pos.x, pos.y, mWinCont.Depth + 1, UIWidget.Pivot.Center);
			hpBg.SetStyle (UIBasicSprite.Type.Sliced);
			hpBg.Width = width;
			return hpBg;
		}

		/// <summary>
		/// Creates a 372 by 26 horizontally filled bar that starts full. A rotY of 180 mirrors it,
		/// which is how the player's bar at x -230 is set up opposite the enemy's bar at +230.
		/// </summary>
		private RgSprite SetHpSlider (RgSprite parent, string path, Vector2 pos, int rotY)
		{
			RgSprite hpSlider = RgCreator.CreateSprite (parent.tf, "internalNGUI/Atlas/Base2/Base2", path, pos.x, pos.y, parent.Depth + 1, UIWidget.Pivot.Center);
			hpSlider.RY = rotY;
			hpSlider.SetWH (372, 26);
			hpSlider.SetStyle (UIBasicSprite.Type.Filled);
			hpSlider.SetFillAmountDir (UIBasicSprite.FillDirection.Horizontal);
			hpSlider.SetFillAmount (1);
			return hpSlider;
		}

		/// <summary>
		/// Black label with a white outline placed on a bar and rotated with it by rotY.
		/// </summary>
		private RgLabel SetHpText (RgSprite parent, string text, Vector2 pos, int rotY)
		{
			RgLabel hpText = RgCreator.CreateText (parent.tf, text, pos.x, pos.y, parent.Depth + 1, 25, UIWidget.Pivot.Center);
			hpText.RY = rotY;
			hpText.SetColor (Color.black);
			hpText.SetOutline (Color.white, 2, 2);
			return hpText;
		}

		/// <summary>
		/// Updates the label and sets the fill to cur/max, so 250 of 1000 gives 0.25. maxHp must be
		/// positive; with 0 the float division yields NaN or infinity.
		/// </summary>
		private void SetHpAmount (RgSprite sprite, int curHp, int maxHp, RgLabel hpText)
		{
			SetHpTextValue (hpText, curHp, maxHp);
			sprite.SetFillAmount (curHp / (float)maxHp);
		}

		private void SetHpTextValue (RgLabel hpText, int curHp, int maxHp)
		{
			hpText.Text = curHp + "/" + maxHp;
		}

		/// <summary>
		/// value is the fill fraction, so callers pass energy divided by its maximum; 60 of 100
		/// gives 0.6.
		/// </summary>
		public void SetEnergyAmount (RgSprite sprite, float value)
		{
			sprite.SetFillAmount (value);
		}

		/// <summary>
		/// 加载战斗背景动态命名数据等
		/// </summary>
		private void InitBattleWin (List<MagicGirlsForFight> tMg, List<FightMonster> enemy)
		{
			// Builds the battle screen under mParent: a cover layer, a panel at depth 10, an
			// optional exit button, the ground with card slots, the energy gauge, the top bar with
			// countdown and HP bars, and side names. It reads the HP totals, so StartBattle sets
			// them before calling it. Maze input is blocked first.
			mWinCont = RgCreator.CreateContainer (mParent, "BattleCont", 0, 0, mParent.Depth + 1, 0);
			UtilUI.CreateCoverLayer (mWinCont, 255, 0.01f, -1);
			mWinCont.SetPanel ().depth = 10;
			MazeMgr.inst.CantInput ();

			// The exit button appears only when FIRSTPLAY_KEY is 1 and the guide's third comma
			// field parses to 26 or more. Clicking it ends the battle as a loss.
			if (PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 1 && UtilG.ConvertToInt32 (Dt.inst.mguide.Split (',') [2]) >= 26) {
				RgSprite leaveBg = RgCreator.CreateSprite (mWinCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", 500, 260, mWinCont.Depth + 1);
				leaveBg.SetStyle (UIBasicSprite.Type.Sliced);
				leaveBg.SetWH (130, 57);
				RgLabel leaveText = RgCreator.CreateText (leaveBg.tf, "退出", 0, 0, leaveBg.Depth + 1, 25);
				leaveText.SetOutline (0x1B71ABFF, 1, 1);
				leaveBg.GetEventLis (true).onClick += delegate(GameObject _go) {
					GetOutFromBattle ();
				};
			}

			if (PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 0) {
				mTimeLine = RgCreator.CreateTexture (mWinCont, "internalNGUI/Textures/FirstPlay/battle2_ground02", "battle2_ground02", 0, -240, mWinCont.Depth + 1);
		
			} else {
				mTimeLine = RgCreator.CreateTexture (mWinCont, "externalNGUI/Textures/battle2_ground02", "battle2_ground02", 0, -240, mWinCont.Depth + 1);
			}
			// Five slots per side, mirrored about x 0. Slot 0 sits at ±490; the others are moved
			// onto a 100-unit stride from ±485. The player's slots therefore end up at -490, -385,
			// -285, -185 and -85.
			for (int i = 0; i < 5; i++) {
				RgSprite card = RgCreator.CreateSprite (mTimeLine.tf, "internalNGUI/Atlas/Base5/Base5", "txd", -490 + i * 110, -48, mTimeLine.Depth + 1, UIWidget.Pivot.Bottom);
				RgSprite eCard = RgCreator.CreateSprite (mTimeLine.tf, "internalNGUI/Atlas/Base5/Base5", "txd", 490 - i * 110, -48, mTimeLine.Depth + 1, UIWidget.Pivot.Bottom);
				if (i > 0) {
					card.X = -485 + i * 100;
					eCard.X = 485 - i * 100;
				}
				mCardBgList.Add (card);
				mECardBgList.Add (eCard);
				// Slot 0 on each side is the leader slot and gets its marker sprite.
				if (i == 0) {
					RgSprite labelLeaderBg = RgCreator.CreateSprite (card.tf, "internalNGUI/Atlas/Base3/Base3", "fight_18", 0, 90, card.Depth + 1);
					RgSprite labelEnemyLeaderBg = RgCreator.CreateSprite (eCard.tf, "internalNGUI/Atlas/Base3/Base3", "fight_19", 0, 90, eCard.Depth + 1);
				}
				// When FIRSTPLAY_KEY is 0, the shared choose data is replaced on every pass with
				// one whose b is 5, so no slot is locked.
				if(PlayerPrefs.GetInt("FIRSTPLAY_KEY",0)==0)
				{
					Dt.inst.dChoose=new DNetChoose();
					Dt.inst.dChoose.b=5;
				}

				// Player slots at index b or higher get a lock icon; with b 3, slots 3 and 4 are
				// locked. Enemy slots are never locked.
				if (i >=Dt.inst.dChoose.b) {
					RgSprite lockBg = RgCreator.CreateSprite (card.tf, "internalNGUI/Atlas/Base/Base", "sign_lock", 0, 45, card.Depth + 1);
				}
			}


			
			// Both sides' energy fills share one frame, each filling horizontally in the inverted
			// direction. The enemy's fill is mirrored by an x scale of -1 and offset to the other
			// side of the centre. Both start empty.
			RgSprite energy = RgCreator.CreateSprite (mWinCont, "internalNGUI/Atlas/Base2/Base2", "battle2_fever4", 0, 165, mWinCont.Depth + 1);
			mFighterEnergySprite = RgCreator.CreateSprite (energy.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_fever2", 2, -23.5f, energy.Depth + 1, UIWidget.Pivot.BottomRight);
			mFighterEnergySprite.SetStyle (UIBasicSprite.Type.Filled);
			mFighterEnergySprite.SetFillAmountDir (UIBasicSprite.FillDirection.Horizontal);
			mFighterEnergySprite.mUISprite.invert = true; 
			SetEnergyAmount (mFighterEnergySprite, 0);

			mEnemyEnergySprite = RgCreator.CreateSprite (energy.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_fever2", -2, -23.5f, energy.Depth + 1, UIWidget.Pivot.BottomRight);
			mEnemyEnergySprite.SetStyle (UIBasicSprite.Type.Filled);
			mEnemyEnergySprite.SetFillAmountDir (UIBasicSprite.FillDirection.Horizontal);
			mEnemyEnergySprite.mUISprite.invert = true;
			mEnemyEnergySprite.tf.localScale = new Vector3 (-1,1,1);

			SetEnergyAmount (mEnemyEnergySprite, 0);

			RgSprite energyImg = RgCreator.CreateSprite (energy.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_fever3",0 , 0, energy.Depth + 2);
			RgSprite energyText = RgCreator.CreateSprite (energy.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_fever", 0, 15, energy.Depth + 3);

			// The top bar carries the countdown label, which the timer from StartBattle may fill,
			// and both HP bars.
			tBloodBg = RgCreator.CreateSprite (mWinCont, "internalNGUI/Atlas/Base5/Base5", "xc", 0, 250, mWinCont.Depth + 1);
			RgSprite timeBg = RgCreator.CreateSprite (tBloodBg.tf, "internalNGUI/Atlas/Base5/Base5", "djs", -5, 0, tBloodBg.Depth + 2);
			tTimeLabel = RgCreator.CreateText (timeBg.tf, string.Empty, 5, -6, timeBg.Depth + 1, 30);
			tTimeLabel.SetColor(0x0759D9FF);
			tTimeLabel.SetOutline(UnityEngine.Color.white,2,2);

			mEnemyHpSlider = SetHpSlider (tBloodBg, "battle2_redblood", new Vector2 (230f, 8.5f), 0);
			mHpSlider = SetHpSlider (tBloodBg, "battle2_greenblood", new Vector2 (-230f, 8.5f), 180);
			// The labels show the totals StartBattle set before this call, for example 500/500.
			mEnemyHpText = SetHpText (mEnemyHpSlider, mEnemysHp + "/" + mMaxEnemysHp, Vector2.zero, 0);
			mHpText = SetHpText (mHpSlider, mFightersHp + "/" + mMaxFightersHp, Vector2.zero, 180);

			// Side names appear only when FIRSTPLAY_KEY is 1: the hero name on the left and the
			// first enemy's name on the right.
			if (PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 1) {
				RgLabel labelHpText = RgCreator.CreateText (mWinCont, Dt.inst.dHeroName, -240f, 300, mWinCont.Depth + 1, 24, UIWidget.Pivot.Center, true);
				labelHpText.SetColor (0x0055E9FF);
				labelHpText.SetOutline (Color.white, 2, 2);
				RgLabel labelEnemyHpText = RgCreator.CreateText (mWinCont, enemy [0].mgirldata.name, 240, 300f, mWinCont.Depth + 1, 24, UIWidget.Pivot.Center, true);
				labelEnemyHpText.SetColor (0xE55479FF);
				labelEnemyHpText.SetOutline (Color.white, 2, 2);
			}
		}

		/// <summary>
		/// Shows the full-screen special-attack cut-in for one combatant. A null monData means
		/// battleData is a player girl, shown on the left. Otherwise the monster is shown and every
		/// offset below flips sign; the actor goes to x 300 instead of -300. The container destroys
		/// itself after three tweens of 0.2, 1.5 and 0.2 run in sequence.
		/// </summary>
		public void ShowBiSha (RgContainer parent, int baseDepth, MagicGirlsForFight battleData, FightMonster monData)
		{
			RgContainer tBiShaCont = RgCreator.CreateContainer (parent, "tBiShaCont", 0, 0, baseDepth, 0);
			tBiShaCont.SetPanel ().renderQueue = UIPanel.RenderQueue.StartAt;
			RgSprite tParent = RgCreator.CreateSprite (tBiShaCont, "internalNGUI/Atlas/Base/Base", "bg_white", 0, 0);
			// A 2 by 2 white sprite serves as the anchor transform for the actor, texts and
			// banners. Its final scale tween is what ends the cut-in.
			tParent.SetWH (2, 2);
			RgSprite tBlackBg = UtilUI.CreateCoverLayer (tBiShaCont, 255, 0.5f, -1);
			
			RgSprite tGirl = null;
			if (monData == null) {
				tGirl = UtilUI.CreateStaticActor (tParent.tf, 0, -30, tBlackBg.Depth + 1, null, UtilG.ConvertToInt32 (battleData.mcdata.acter), 1);

				// Flip rules match ShowVS: a girl flips when her actor flip is "0", a monster when
				// it is "1". An unknown actor id leaves acter null, and the flip read throws.
				CONFIG_ACTER acter=GetActerDataByID(battleData.mcdata.acter);
				if(acter.flip=="0")
				{
					tGirl.SetScale(new Vector3(-1,1,1));
				}
				tGirl.SetScale(0.55f);
			} else {
				tGirl = UtilUI.CreateStaticActor (tParent.tf, 0, -30, tBlackBg.Depth + 1, null, UtilG.ConvertToInt32 (monData.mdata.acter), 1);

				CONFIG_ACTER acter=GetActerDataByID(monData.mdata.acter);
				if(acter.flip=="1")
				{
					tGirl.SetScale(new Vector3(-1,1,1));
				}
				tGirl.SetScale(0.55f);
			}

			int girlX = -300;
			if (monData != null) {
				girlX = 300;
			}
			TweenPosition toward = tGirl.SetTweenTowardPos (girlX, -30, 0.2f, UITweener.Style.Once, UITweener.Method.EaseIn);

			EventDelegate.Add (toward.onFinished, delegate() {
				TweenScale toward2 = tGirl.SetTweenScale (1.1f, 1.5f, UITweener.Style.Once, UITweener.Method.Linear);
				EventDelegate.Add (toward2.onFinished, delegate() {
					TweenColor tWeenColor = tParent.SetTweenTowardAlpha (0, 0.2f, UITweener.Style.Once);
					TweenScale tScale = tParent.SetTweenTowardScale (1.5f, 0.2f, UITweener.Style.Once, UITweener.Method.Linear);
					EventDelegate.Add (tScale.onFinished, delegate() {
						tBiShaCont = UtilG.Destroy<RgContainer> (tBiShaCont);
					}, true);
				}, true);

				RgTexture tDuang;
				// This cut-in chooses internal or external assets by VERSION_KEY, not
				// FIRSTPLAY_KEY.
				if ( PlayerPrefs.GetInt ("VERSION_KEY", 0) == 0) {
					tDuang = RgCreator.CreateTexture (tParent.tf, "internalNGUI/Textures/FirstPlay/DuangMsgBg", "DuangMsgBg", 0, -160, tGirl.Depth + 1);

				} else {
					tDuang = RgCreator.CreateTexture (tParent.tf, "externalNGUI/Textures/DuangMsgBg", "DuangMsgBg", 0, -160, tGirl.Depth + 1);

				}
				// The text group enters from x -600 and stops at -40. When that tween ends it
				// drifts to 0.
				RgContainer tTextCont = RgCreator.CreateContainer (tParent.tf, "tTextCont", -600, 0, tDuang.Depth + 1);
				TweenPosition tWeenToXiao = tTextCont.SetTweenTowardPos (-40, 0, 0.5f, UITweener.Style.Once, UITweener.Method.EaseIn);
				EventDelegate.Add (tWeenToXiao.onFinished, delegate() {
					tTextCont.SetTweenTowardPos (0, 0, 1, UITweener.Style.Once, UITweener.Method.Linear);
				}, true);
				
				string tNameStr=string.Empty;
				if (monData == null) {
					// The displayed name is the '|' separated entry at the current level. A level
					// past the last entry throws.
					tNameStr=battleData.mcdata.names.Split('|')[battleData.lv];
				}
				if (monData != null) {
					tNameStr=monData.mdata.names.Split('|')[monData.mlv];
				}
				RgLabel tNameText = RgCreator.CreateText (tTextCont, tNameStr, -530, -130, 1, 50, UIWidget.Pivot.Left);
				tNameText.SetColor(0x2C91D1FF);
				tNameText.SetOutline(Color.white,2,2);
				tNameText.SpacingX =5;

				int level = 0;
				if (monData == null) {
					level = battleData.lv;
				}
				if (monData != null) {
					level = monData.mlv;
				}
				// Seven star frames are always drawn, and the first `level` of them are filled,
				// with level capped at 7. Level 3 fills three and level 9 fills all seven. Star i
				// sits at -430 + name width + 55·i, which is 100 units past the end of the name;
				// the name starts at -530.
				if (level > 7) {
					level = 7;
				}
				for (int i = 0; i < 7; i++) {
					RgSprite black = RgCreator.CreateSprite (tTextCont, "internalNGUI/Atlas/Base3/Base3", "battle_blackstar", (-430) +tNameText.Width + i*55, -125, 1);
					black.SetScale (1.2f);
					if (i < level) {
						
						RgSprite bg2 = RgCreator.CreateSprite (black.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_stars", 0, 0, black.Depth + 1);
						bg2.SetScale (1.2f);
					}
				}

				
				string hpStr = string.Empty;
				if (monData == null) {
					// Player stats are truncated to int. Monster stats are formatted with G7, so
					// fractional monster values keep up to seven significant digits.
					hpStr = "HP:" + (int)battleData.mHp;
				}
				if (monData != null) {
					hpStr = "HP:" + monData.mHp.ToString("G7");
				}
				RgLabel hpText = RgCreator.CreateText (tTextCont, hpStr, -500, -225, 1, 40, UIWidget.Pivot.Left);
				hpText.SetOutline(0xC54A21FF,1,1);
				
				string  atkStr = string.Empty;
				if (monData == null) {
					atkStr = "ATK:" + (int)battleData.matk;
				}
				if (monData != null) {
					atkStr = "ATK:" + monData.matk.ToString("G7");
				}
				RgLabel atkText =                                                                                   
					RgCreator.CreateText (tTextCont, atkStr, -300, -225, 1, 40,                               
					                     UIWidget.Pivot.Left);
				atkText.SetOutline(0xC54A21FF,1,1);
				
				string spdStr = string.Empty;
				string bisha = string.Empty;
				if (monData == null) {
					spdStr = "SPD:" + battleData.mSpd.ToString("G7");
					bisha = battleData.mdata.nameicon;
				}
				if (monData != null) {
					spdStr = "SPD:" + monData.mSpd.ToString("G7");
					bisha = monData.mgirldata.nameicon;
				}
				RgLabel spdText = RgCreator.CreateText (tTextCont, spdStr, -100, -225, 1, 40, UIWidget.Pivot.Left);
				spdText.SetOutline(0xC54A21FF,1,1);
				RgSprite tNameIcon;
				if ( PlayerPrefs.GetInt ("VERSION_KEY", 0) == 0) {
					tNameIcon = RgCreator.CreateSprite (tParent.tf, "internalNGUI/Atlas/FirstPlayBase/FirstPlayBase", bisha, 0, -160, tDuang.Depth + 1,UIWidget.Pivot.Right);

				} else {
					tNameIcon = RgCreator.CreateSprite (tParent.tf, "externalNGUI/Atlas/Names/Names", bisha, 0, -160, tDuang.Depth + 1,UIWidget.Pivot.Right);

				}

				TweenPosition tWeenNameIcon=tNameIcon.SetTweenTowardPos(510, -160, 0.5f, UITweener.Style.Once, UITweener.Method.EaseIn);

				EventDelegate.Add(tWeenNameIcon.onFinished,delegate() {
					tNameIcon.SetTweenTowardPos(550, -160, 1, UITweener.Style.Once, UITweener.Method.Linear);
				},true);

				string bishaName=" ";
				if(monData==null)
				{
					bishaName= battleData.mdata.nameicon;
				}

				RgSprite tDuangMessage = RgCreator.CreateSprite (tTextCont, "internalNGUI/Atlas/Text/Text",	bishaName, 550, -160, tDuang.Depth + 1,UIWidget.Pivot.Right);
				
				// The banner starts transparent at scale 3 and shrinks to 1 while fading in. The
				// end of its fade-in starts the second banner and the effect carrier.
				tDuang.SetAlpha (0);
				tDuang.SetScale (3);
				tDuang.SetTweenTowardScale (1, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
				TweenColor toward3 = tDuang.SetTweenTowardAlpha (1, 0.2f, UITweener.Style.Once);
				// The second banner drops from y 300 to 0 at x 170, or at -170 mirrored for a
				// monster. Then a white carrier with the skill effect named by mSkillName travels,
				// for a player, from (-150, 350) to (125, 150), to (150, 100) over 0.8, and off to
				// (1000, -800). A monster uses mirrored x values and a tilt of -130 instead of
				// -50.
				EventDelegate.Add (toward3.onFinished, delegate() {
					int duangX = 170;
					if (monData != null) {
						duangX = -170;
					}
					RgTexture tDuang2;
					if ( PlayerPrefs.GetInt ("VERSION_KEY", 0) == 0) {
						tDuang2 = RgCreator.CreateTexture (tParent.tf, "internalNGUI/Textures/FirstPlay/duangBg2", "duangBg2", duangX, 300, tBlackBg.Depth + 1);

					} else {
						tDuang2 = RgCreator.CreateTexture (tParent.tf, "externalNGUI/Textures/duangBg2", "duangBg2", duangX, 300, tBlackBg.Depth + 1);

					}


					if (monData != null) {
						tDuang2.SetScale (new Vector3 (-1, 1, 1));
					}
					TweenPosition toward4 = tDuang2.SetTweenTowardPos (duangX, 0, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
					EventDelegate.Add (toward4.onFinished, delegate() {
						RgSprite tDuangWhite = RgCreator.CreateSprite (tBiShaCont, "internalNGUI/Atlas/Base/Base", "bg_white", 0, 0, -100);
						
						string bishaName2=" ";
						if(monData==null)
						{
							bishaName2= battleData.mSkillName;
						}
						else
						{
							bishaName2=monData.mSkillName;
						}

						Effect ef=EffectMgr.inst.AddEffect (new Vector3 (0, 0, -1), EffectType.SceneEffect, bishaName2);
						// Parenting the effect to the carrier makes it follow the carrier's
						// tweens.
						ef.Go.transform.parent=tDuangWhite.tf;

						for(int i=0;i<ef.mRenderers.Length;i++)
						{
							if(ef.mRenderers[i].material!=null)
							{
								ef.mRenderers[i].material.renderQueue =6000;
							}
						}

						int tDuangXx = -150;
						if (monData != null) {
							tDuangXx = 150;
						}
						tDuangWhite.SetPos (tDuangXx, 350);
						int tDuangRZ = -50;
						if (monData != null) {
							tDuangRZ = -130;
						}
	
						tDuangWhite.RZ = tDuangRZ;

						int tDuangXx3 = 125;
						if (monData != null) {
							tDuangXx3 = -125;
						}

						TweenPosition toward5 = tDuangWhite.SetTweenTowardPos (tDuangXx3, 150, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);

						EventDelegate.Add (toward5.onFinished, delegate(){
							int tDuangXx4 = 150;
							if (monData != null) {
								tDuangXx4 = -150;
							}
							TweenPosition toward6 = tDuangWhite.SetTweenTowardPos (tDuangXx4, 100, 0.8f, UITweener.Style.Once, UITweener.Method.EaseOut);
							
							EventDelegate.Add (toward6.onFinished, delegate() {								
								int tDuangXx5 = 1000;
								if (monData != null) {
									tDuangXx5 = -1000;
								}
								tDuangWhite.SetTweenTowardPos (tDuangXx5, -800, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
							}, true);
						}, true);

					}, true);
					
				}, true);
				
				
				
			}, true);

			
			
		}

		/// <summary>
		/// Applies a buff from the buff table on behalf of fighter; an unknown id does nothing. A
		/// config target of "2" aims at the caster's own leader, and any other value at the
		/// opposing leader. A target of "1" is stored in the opposing side's list, and any other
		/// value in the caster's list. An existing buff with the same id in that list has BuffEnd
		/// called before the new one is appended.
		/// </summary>
		public void AddBuff (int buffId, int buffValue, Fighter fighter)
		{
			CONFIG_BUFF bData = GetBuffData (buffId);
			if (bData == null) {
				return;
			}

			// mEnemys[0] is the starting target, so the list must be non-empty. The null check
			// covers only a null entry.
			Fighter target = mEnemys [0];
			if (target == null) {
				return;
			}

			if (bData.target == "2") {
				//对方自己
				switch (fighter.mType) {
				case  FighterType.MagicGirl:
					target = mFighters [0];
					break;
				case  FighterType.Enemy:
					target = mEnemys [0];
					break;
				}
			} else {
				//对方
				switch (fighter.mType) {
				case FighterType.MagicGirl:
					target = mEnemys [0];
					break;
				case FighterType.Enemy:
					target = mFighters [0];
					break;
				}
			}

			Buff buff = new Buff (bData, buffValue, target, fighter);
			int index;
			if (bData.target == "1") {
				//放给敌人
				switch (fighter.mType) {
				case FighterType.MagicGirl:
					index = CheckSameBuff (mEnemyBuffs, buff.mID);
					if (index != -1) {
						mEnemyBuffs [index].BuffEnd ();
					}
					mEnemyBuffs.Add (buff);
					break;
				case FighterType.Enemy:
					index = CheckSameBuff (mFighterBuffs, buff.mID);
					if (index != -1) {
						mFighterBuffs [index].BuffEnd ();
					}
					mFighterBuffs.Add (buff);
					break;
				}
			} else {
				//放给自己
				switch (fighter.mType) {
				case FighterType.MagicGirl:					
					index = CheckSameBuff (mFighterBuffs, buff.mID);
					if (index != -1) {
						mFighterBuffs [index].BuffEnd ();
					}
					mFighterBuffs.Add (buff);
					break;
				case FighterType.Enemy:
					index = CheckSameBuff (mEnemyBuffs, buff.mID);
					if (index != -1) {
						mEnemyBuffs [index].BuffEnd ();
					}
					mEnemyBuffs.Add (buff);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the index of the first buff with the id, or -1 when the list is null, empty or
		/// has no match.
		/// </summary>
		public int CheckSameBuff (List<Buff> buffs, int id)
		{
			if (buffs == null || buffs.Count <= 0) {
				return -1;
			}
			for (int i = 0; i < buffs.Count; i++) {
				if (buffs [i].mID == id) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Linear search of the buff table. Returns null when no row has the id.
		/// </summary>
		public CONFIG_BUFF GetBuffData (int id)
		{
			foreach (CONFIG_BUFF buff in TableMgr.inst.BuffArray.items) {
				if (buff.id == id) {
					return buff;
				}
			}
			return null;
		}

		/// <summary>
		/// A critical hit appends "b" to the number text before UWinTool renders it. The number
		/// container sits ten depths above the window and is tweened by flyDir over 5.
		/// </summary>
		public void DamageTextFly (Vector2 spawnPos, string damage, NumType type, Vector2 flyDir, bool crit)
		{
			if (crit) {
				damage = damage + "b";
			}
			RgContainer tNumCont = UWinTool.GetEffectNumText (mWinCont.tf, damage, type, spawnPos.x, spawnPos.y, mWinCont.Depth + 10);
			tNumCont.SetTweenPos (flyDir.x, flyDir.y, 5, UITweener.Style.Once, UITweener.Method.EaseOut);
		}

		/// <summary>
		/// Handles one Battle:OnDamage event against the pooled side HP. The attacker's baoji is a
		/// crit chance in percent: Random.Range(0, 100) yields 0 to 99, so 25 crits a quarter of
		/// the time and 100 or more always crits. A crit scales both damage and heals by 1.5,
		/// truncated toward zero. Events after BattleEnd are ignored.
		/// </summary>
		private void OnDamage(EventArgs args)
		{
			if (!mIsStartBattle) {
				return;
			}
			BattleOnDamageEvent d = args as BattleOnDamageEvent;
			bool crit = false;
			if (d.mAttacker != null) {
				int critRate = UtilG.ConvertToInt32 (d.mAttacker.baoji);
				if (UnityEngine.Random.Range (0, 100) < critRate) {
					crit = true;
				}
			}
			// For damage, mDamage is a positive amount that is negated, so HP changes below are
			// negative. A crit on 15 gives (int)(-22.5) = -22.
			if (d.mSkillType == SkillType.Damage) {
				int damage = -d.mDamage;
				if (crit) {
					damage = (int)(damage * 1.5f);
				}
				// Player hitting the enemy: fighting and curse enlarge the hit, the enemy's shield
				// and truncated defence shrink it, and Mathf.Min keeps at least 1 damage. For
				// example, base -20 with fighting 5, shield 8, curse 0 and defence 3.7 gives -20 -
				// 5 + 8 - 0 + 3 = -14. With shield 30 the sum is positive and becomes -1.
				if (d.mTarget.mType == FighterType.Enemy) {
					//自己伤害NPC
					int enemyDamage = Mathf.Min (damage - mFightingValue + mEShieldValue - mCurseValue + (int)mEFangyu, -1);
					mEnemysHp += enemyDamage;
					SetHpAmount (mEnemyHpSlider, mEnemysHp, mMaxEnemysHp, mEnemyHpText);
					// Fighting is a one-hit bonus. Once used, it is zeroed and the first Fighting
					// buff is removed from the player list.
					if (mFightingValue != 0) {
						mFightingValue = 0;
						RemoveSpecialBuff (BuffType.Fighting, false);
					}
					// The enemy leader shows its angry face now, then after half a second its
					// relex face when above half HP or its sad face otherwise. The face icon also
					// depends on HP: above half it is 1003 or 1005 with equal odds, and at or
					// below half it is 1002 or 1004.
					if (mEnemys [0] != null && mEnemys [0].mMonster != null && mEnemys [0].mData != null) {
						ChangeFace (mEnemys [0].mMonster, int.Parse (mEnemys [0].mData.acter), mEnemys [0].mData.angry, true, mEnemys [0]);
						if ((float)mEnemysHp / mMaxEnemysHp > 0.5f) {
							mEnemys [0].mReviveFaceTask = TaskManager.inst.RunSimpleTask (ReviveFace (mEnemys [0].mMonster, int.Parse (mEnemys [0].mData.acter), mEnemys [0].mData.relex, true, mEnemys [0]));
						} else {
							mEnemys [0].mReviveFaceTask = TaskManager.inst.RunSimpleTask (ReviveFace (mEnemys [0].mMonster, int.Parse (mEnemys [0].mData.acter), mEnemys [0].mData.sad, true, mEnemys [0]));
						}
						int i = UnityEngine.Random.Range (0, 2);
						int faceIconId = 1005;
						if ((float)mEnemysHp / mMaxEnemysHp > 0.5f) {
							if (i == 0) {
								faceIconId = 1003;
							} else {
								faceIconId = 1005;
							}
						} else {
							if (i == 0) {
								faceIconId = 1002;
							} else {
								faceIconId = 1004;
							}
						}
						mEnemys [0].ChangeFaceIcon (faceIconId, mEnemys [0].mMonster, mEnemys [0].mFighterEye, TalkDirection.Right);
					}

					// Numbers for damage to the enemy fly up and left from the monster. Without a
					// monster sprite they start at the origin.
					Vector2 flyDir = new Vector2 (-600, 600);
					Vector2 spawnPos = Vector2.zero;
					if (d.mTarget.mMonster != null) {
						spawnPos = d.mTarget.mMonster.GetPos ();
					}
					DamageTextFly (spawnPos, enemyDamage.ToString (), NumType.AtkNum, flyDir, crit);
				} else {
					//NPC伤害自己
					int fighterDamage = Mathf.Min (damage - mEFightingValue + mShieldValue - mECurseValue + (int)mFangyu, -1);
					// Enemy hitting the player uses the same formula with the sides swapped: the
					// enemy's fighting and curse add, the player's shield and defence subtract,
					// and at least 1 damage lands. HP can drop below 0 here; the end check below
					// clamps it.
					mFightersHp += fighterDamage;
					SetHpAmount (mHpSlider, mFightersHp, mMaxFightersHp, mHpText);
					// The enemy's fighting bonus is spent on this hit, and its Fighting buff is
					// removed from the enemy list.
					if (mEFightingValue != 0) {
						mEFightingValue = 0;
						RemoveSpecialBuff (BuffType.Fighting, true);
					}

					// Same face and icon logic as for the enemy, applied to the leader portrait
					// and the manager's own eye and mouth. The delayed restore is kept in
					// mReviveFaceTask.
					if (mLeaderTexture != null) {
						ChangeFace (mLeaderTexture, int.Parse (mFighters [0].mData.acter), mFighters [0].mData.angry, false, null);
						if ((float)mFightersHp / mMaxFightersHp > 0.5f) {
							mReviveFaceTask = TaskManager.inst.RunSimpleTask (ReviveFace (mLeaderTexture, int.Parse (mFighters [0].mData.acter), mFighters [0].mData.relex, false));
						} else {
							mReviveFaceTask = TaskManager.inst.RunSimpleTask (ReviveFace (mLeaderTexture, int.Parse (mFighters [0].mData.acter), mFighters [0].mData.sad, false));
						}
						int i = UnityEngine.Random.Range (0, 2);
						int faceIconId = 1005;
						if ((float)mFightersHp / mMaxFightersHp > 0.5f) {
							if (i == 0) {
								faceIconId = 1003;
							} else {
								faceIconId = 1005;
							}
						} else {
							if (i == 0) {
								faceIconId = 1002;
							} else {
								faceIconId = 1004;
							}
						}
						mFighters [0].ChangeFaceIcon (faceIconId, mLeaderTexture, mFighterEye, TalkDirection.Left);
					}
					// Numbers for damage to the player fly up and right from the leader portrait.
					Vector2 flyDir = new Vector2 (600, 600);
					Vector2 spawnPos = Vector2.zero;
					if (mLeaderTexture != null) {
						spawnPos = mLeaderTexture.GetPos ();
					}
					DamageTextFly (spawnPos, fighterDamage.ToString (), NumType.AtkNum, flyDir, crit);
				}
			} else {
				// Every skill type other than Damage is handled as healing, with mDamage as the
				// positive amount.
				int damage = d.mDamage;
				if (crit) {
					damage = (int)(damage * 1.5f);
				}
				// Enemy heal: dedication adds, ill subtracts, at least 1 HP is restored, and the
				// total is capped at the maximum. A heal of 30 with dedication 5 and ill 40 gives
				// max(-5, 1) = 1. Dedication is spent on use, like Fighting.
				if (d.mTarget.mType == FighterType.Enemy) {
					//给敌人加血

					int hp = Mathf.Max (damage + mEDedicationValue - mEIllValue, 1);
					mEnemysHp += hp;
					if (mEnemysHp > mMaxEnemysHp) {
						mEnemysHp = mMaxEnemysHp;
					}
					SetHpAmount (mEnemyHpSlider, mEnemysHp, mMaxEnemysHp, mEnemyHpText);
					if (mEDedicationValue != 0) {
						mEDedicationValue = 0;
						RemoveSpecialBuff (BuffType.Dedication, true);
					}

					Vector2 flyDir = new Vector2 (0, 600);
					Vector2 spawnPos = Vector2.zero;
					if (d.mTarget.mMonster != null) {
						spawnPos = d.mTarget.mMonster.GetPos ();
					}
					DamageTextFly (spawnPos, "+" + hp.ToString (), NumType.HpNum, flyDir, crit);
					// Any heal shows face icon 1001, regardless of HP.
					if (mEnemys [0].mData != null) {
						mEnemys [0].ChangeFaceIcon (1001, mEnemys [0].mMonster, mEnemys [0].mFighterEye, TalkDirection.Right);
					}
				} else {
					//给自己加血
					int hp = Mathf.Max (damage + mDedicationValue - mIllValue, 1);
					// Player heal uses the player's dedication and ill values, with the same floor
					// of 1 and cap at the maximum.
					mFightersHp += hp;
					if (mFightersHp > mMaxFightersHp) {
						mFightersHp = mMaxFightersHp;
					}
					SetHpAmount (mHpSlider, mFightersHp, mMaxFightersHp, mHpText);
					if (mDedicationValue != 0) {
						mDedicationValue = 0;
						RemoveSpecialBuff (BuffType.Dedication, false);
					}

					Vector2 flyDir = new Vector2 (0, 600);
					Vector2 spawnPos = Vector2.zero;
					if (mLeaderTexture != null) {
						spawnPos = mLeaderTexture.GetPos ();
					}
					DamageTextFly (spawnPos, "+" + hp.ToString (), NumType.HpNum, flyDir, crit);
					mFighters [0].ChangeFaceIcon (1001, mLeaderTexture, mFighterEye, TalkDirection.Left);
				}
			}

			// Runs after every event. The player pool is checked first, so an empty player pool
			// counts as a loss. The losing pool is clamped to 0 and redrawn before BattleEnd,
			// since a hit can push it below 0.
			if (mFightersHp <= 0 || mEnemysHp <= 0) {
				bool result = true;
				if (mFightersHp <= 0) {
					result = false;
					mFightersHp = 0;
					SetHpAmount (mHpSlider, mFightersHp, mMaxFightersHp, mHpText);
				} else {
					mEnemysHp = 0;
					SetHpAmount (mEnemyHpSlider, mEnemysHp, mMaxEnemysHp, mEnemyHpText);
				}
				BattleEnd (result);
			}
		}

		/// <summary>
		/// Builds a talk-style actor portrait. The atlas path is
		/// ActorTalk/&lt;route&gt;/&lt;route&gt; with "_stand" removed, so abc_stand gives
		/// ActorTalk/abc/abc. Decorations come from the actor row, and the eye and mouth from the
		/// brow row for faceID, returned through the out parameters. It is turned 180 degrees about
		/// Y when flip is "1" for an enemy or "0" for a player, then scaled.
		/// </summary>
		public RgSprite CreateLeaderActor (RgContainer container, float x, float y, int actorID, out RgSprite fighterEye, out RgSprite fighterMouth, int faceID = 0, bool isEnemy = true, float scale = 0.5f)
		{
			CONFIG_ACTER aData = TalkMgr.inst.GetTalkActorData (actorID);
			string[] feeldesc = aData.feeldesc.Split (',');
			string routeName = aData.route.Replace ("_stand", string.Empty);
			string path = "ActorTalk/" + routeName + "/" + routeName;
			RgSprite go;
			if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 0) {
				go = RgCreator.CreateSprite (container, "internalNGUI/Atlas/" + path, aData.route, x, y, 2);
		
			} else {
				go = RgCreator.CreateSprite (container, "externalNGUI/Atlas/" + path, aData.route, x, y, 2);
			}
			TalkMgr.inst.GetDecorations (go, path, aData.decorations, aData.flipf, aData.position, false);
			CONFIG_BROW bData = TalkMgr.inst.GetBrowData (faceID);

			fighterEye =TalkMgr.inst.GetFace (go, path, bData.eye, bData.flipe, bData.positione, false);
			fighterMouth =TalkMgr.inst.GetFace (go, path, bData.mouth, bData.flipm, bData.positionm, false);
			if (aData.flip == "1" && isEnemy || aData.flip == "0" && !isEnemy) {
				go.RY = 180;
			}
			go.SetScale (scale);
			return go;
	

		}

		/// <summary>
		/// Builds an element icon with a class icon on top for a clothes id. The element comes from
		/// the nature of the magic girl whose ID matches the clothes row's girlid, and the class
		/// from that clothes row's type. Both loops scan the whole table and keep the last match.
		/// Natures 1 to 4 and types "1" to "5" map to sprite names; anything else logs and leaves
		/// the name empty.
		/// </summary>
		public RgSprite CreateProSprite (Transform parent, int clothesID, float x, float y, int depth)
		{
			CONFIG_CLOTHES clothesData = TableMgr.inst.GetClothesData (clothesID);
			string girlID = clothesData.girlid;
			int nature = 0;
			string clothesType = string.Empty;
			foreach (CONFIG_MAGICGIRL girlData in TableMgr.inst.MagicGirlArray.items) {
				if (girlData.ID == UtilG.ConvertToInt32 (girlID)) {
					nature = girlData.nature;
				}
			}
			foreach (CONFIG_CLOTHES clothes in TableMgr.inst.ClothesArray.items) {
				if (clothes.id == clothesID) {
					clothesType = clothes.type;
				}
			}
			string spName = string.Empty;
			switch (nature) {
			case 1:
				spName = "shui";
				break;
			case 2:
				spName = "huo";
				break;
			case 3:
				spName = "feng";
				break;
			case 4:
				spName = "tu";
				break;
			default:
				Debug.Log ("没有对应的属性");
				break;
			}
			RgSprite natureSp = RgCreator.CreateSprite (parent, "internalNGUI/Atlas/Base2/Base2", spName, x, y, depth);
			string spName2 = string.Empty;
			switch (clothesType) {
			case "1":
				spName2 = "jian";
				break;
			case "2":
				spName2 = "dun";
				break;
			case "3":
				spName2 = "fa";
				break;
			case "4":
				spName2 = "long";
				break;
			case "5":
				spName2 = "gong";
				break;
			default:
				Debug.Log ("没有对应类型");
				break;
			}
			RgSprite typeSp = RgCreator.CreateSprite (natureSp.tf, "internalNGUI/Atlas/Base2/Base2", spName2, 0, 0, natureSp.Depth + 1);
			return natureSp;
		}

		/// <summary>
		/// Sums a tiered growth. stargrow and starlv are parallel comma lists, and tier i adds
		/// grow[i] times the levels it covers, up to lv[i]. For stargrow "2,3", starlv "5,5" and
		/// intenLv 7, the result is 2×5 + 3×2 = 16. Levels beyond the sum of starlv add nothing,
		/// and intenLv 0 or below returns 0.
		/// </summary>
		public float GetIntensifyValue (int intenID, int intenLv)
		{
			CONFIG_TRAIN tData = TableMgr.inst.GetTrainDataByID (intenID);
			string[] grow = tData.stargrow.Split (',');
			string[] lv = tData.starlv.Split (',');
			int remainLv = intenLv;
			float tResultValue = 0;
			if (intenLv > 0) {
				for (int i = 0; i < lv.Length; i++) {
					if (remainLv > 0) {
						tResultValue = tResultValue + UtilG.ConvertToFloat (grow [i]) * Mathf.Min (remainLv, UtilG.ConvertToInt32 (lv [i]));
						remainLv = remainLv - Mathf.Min (remainLv, UtilG.ConvertToInt32 (lv [i]));
					}

				}
			}

			return tResultValue;	
		}

		/// <summary>
		/// Same icons as the clothes-id overload, but with the nature and class type passed in
		/// directly.
		/// </summary>
		public RgSprite CreateProSprite (Transform parent, string type, int nature, float x, float y, int depth)
		{
			string spName = string.Empty;
			switch (nature) {
			case 1:
				spName = "shui";
				break;
			case 2:
				spName = "huo";
				break;
			case 3:
				spName = "feng";
				break;
			case 4:
				spName = "tu";
				break;
			default:
				Debug.Log ("没有对应的属性");
				break;
			}
			RgSprite natureSp = RgCreator.CreateSprite (parent, "internalNGUI/Atlas/Base2/Base2", spName, x, y, depth);

			string spName2 = string.Empty;
			switch (type) {
			case "1":
				spName2 = "jian";
				break;
			case "2":
				spName2 = "dun";
				break;
			case "3":
				spName2 = "fa";
				break;
			case "4":
				spName2 = "long";
				break;
			case "5":
				spName2 = "gong";
				break;
			default:
				Debug.Log ("没有对应类型");
				break;
			}
			RgSprite typeSp = RgCreator.CreateSprite (natureSp.tf, "internalNGUI/Atlas/Base2/Base2", spName2, 0, 0, natureSp.Depth + 1);

			return natureSp;
		}

		/// <summary>
		/// Coroutine used by OnDamage. It waits half a second, then applies the given face, so the
		/// angry face shows briefly before the relex or sad one.
		/// </summary>
		private IEnumerator ReviveFace (RgSprite npc, int actorID, int faceID, bool isEnemy, Fighter target = null)
		{
			yield return new _Wait (0.5f);
			ChangeFace (npc, actorID, faceID, isEnemy, target);
		}

		/// <summary>
		/// Swaps an actor's eye and mouth overlays to brow row faceID. Enemy faces live on the
		/// target Fighter and need a non-null target; player faces use the manager's own fields.
		/// Only overlays that already exist are replaced, so a null eye or mouth stays null. A null
		/// npc or unknown face id changes nothing.
		/// </summary>
		public void ChangeFace (RgSprite npc, int actorID, int faceID, bool isEnemy, Fighter target = null)
		{
			if (npc == null) {
				return;
			}
			CONFIG_ACTER aData = TalkMgr.inst.GetTalkActorData (actorID);
			string[] feeldesc = aData.feeldesc.Split (',');
			string routeName = aData.route.Replace ("_stand", string.Empty);
			string path = "ActorTalk/" + routeName + "/" + routeName;
			CONFIG_BROW bData = TalkMgr.inst.GetBrowData (faceID);

			if (bData == null) {
				return;
			}

			if (isEnemy) {
				//敌人语气
				if (target == null) {
					return;
				}
				if (target.mFighterEye != null) {
					target.mFighterEye = UtilG.Destroy<RgSprite> (target.mFighterEye);
					target.mFighterEye = TalkMgr.inst.GetFace (npc, path, bData.eye, bData.flipe, bData.positione, false);
				}
				if (target.mFighterMouth != null) {
					target.mFighterMouth = UtilG.Destroy<RgSprite> (target.mFighterMouth);
					target.mFighterMouth = TalkMgr.inst.GetFace (npc, path, bData.mouth, bData.flipm, bData.positionm, false);
				}

			} else {
				//自己语气
				if (mFighterEye != null) {
					mFighterEye = UtilG.Destroy<RgSprite> (mFighterEye);
					mFighterEye = TalkMgr.inst.GetFace (npc, path, bData.eye, bData.flipe, bData.positione, false);
				}
				if (mFighterMouth != null) {
					mFighterMouth = UtilG.Destroy<RgSprite> (mFighterMouth);
					mFighterMouth = TalkMgr.inst.GetFace (npc, path, bData.mouth, bData.flipm, bData.positionm, false);
				}
			}

		}

		/// <summary>
		/// Takes only the first buff of the given type out of one side's list, the enemy's when
		/// isEnemy is true. Neither BuffEnd nor Dispose is called on it here.
		/// </summary>
		private void RemoveSpecialBuff (BuffType type, bool isEnemy)
		{
			UnityEngine.Debug.Log ("删除特殊buff");
			if (!isEnemy) {
				for (int i = 0; i < mFighterBuffs.Count; i++) {
					if (mFighterBuffs [i].mBuffData.type == (int)type) {
						mFighterBuffs.Remove (mFighterBuffs [i]);
						break;
					}
				}
			} else {
				for (int i = 0; i < mEnemyBuffs.Count; i++) {
					if (mEnemyBuffs [i].mBuffData.type == (int)type) {
						mEnemyBuffs.Remove (mEnemyBuffs [i]);
						break;
					}
				}
			}
		}

		private void OnBuffEnd (EventArgs args)
		{
			// List.Remove leaves a list unchanged when the buff is no longer in it, for example
			// after RemoveSpecialBuff already took it out.
			BattleOnBuffEnd d = args as BattleOnBuffEnd;
			// The removal side follows AddBuff: a target "1" buff sits in the list opposite to its
			// caster, any other in the caster's own list.
			if ((d.mBuff.mBuffData.target == "1") == (d.mBuff.mFighter.mType == FighterType.MagicGirl)) {
				mEnemyBuffs.Remove (d.mBuff);
			} else {
				mFighterBuffs.Remove (d.mBuff);
			}
		}

		/// <summary>
		/// Per-frame driver that does nothing outside a battle. Each player fighter advances and
		/// may act, then player buffs tick, then each enemy advances and may act, then enemy buffs
		/// tick, so player actions land first within a tick. Revive skills target the caster's own
		/// leader; all others target the opposing leader.
		/// </summary>
		public void Tick ()
		{
			if (!mIsStartBattle) {
				return;
			}
			if (MazeMgr.inst.mIsMazeStart) {
				MazeMgr.inst.CantInput();
			}
			for (int i = 0; i < mFighters.Count; ++i) {
				mFighters [i].Tick ();
				Fighter target = mEnemys [0];
				if (mFighters [i].mSkillController.mSkillData.type1 == (int)SkillType.Revive) {
					target = mFighters [0];
				}
				DoAction (mFighters [i], target);
			}

			TickMyBuff ();

			for (int i = 0; i < mEnemys.Count; ++i) {
				mEnemys [i].Tick ();
				Fighter target = mFighters [0];
				if (mEnemys [i].mSkillController.mSkillData.type1 == (int)SkillType.Revive) {
					target = mEnemys [0];
				}
				DoAction (mEnemys [i], target, true);
			}

			TickEnemyBuff ();
			//主角充能满直接可能必杀技
			if (mFighterEnergy >= mMaxFighterEnergy) {
				// Energy is clamped here. When FIRSTPLAY_KEY is 1 and the guide is on step 14, the
				// ready effect is withheld; otherwise AddPlayerEffect runs on every tick while
				// energy is full.
				mFighterEnergy = mMaxFighterEnergy;
				if(PlayerPrefs.GetInt("FIRSTPLAY_KEY",0)==1&&Dt.inst.mguide.Split (',') [1] == "14")
				{
					return;
				}
				AddPlayerEffect ();
			}
			
		}
		
		/// <summary>
		/// Places an effect slightly above each player fighter's card. Fighters that already have
		/// one are skipped, so repeated calls from Tick do not stack effects.
		/// RemoveFightGirlsEffect clears them.
		/// </summary>
		public void AddPlayerEffect()
		{
			if(!mIsStartBattle)
				return;
			
			foreach(var fighter in mFighters)
			{
				if(fighter.mEffect==null)
				{
					fighter.mEffect = EffectMgr.inst.AddEffect(new UnityEngine.Vector3(fighter.mCard.go.transform.position.x,fighter.mCard.go.transform.position.y + 0.125f,0),EffectType.SceneEffect,"Icon_out_effect_03");
				}
			}
		}

		/// <summary>
		/// Ticks every player-side buff in list order. An empty or null list does nothing.
		/// </summary>
		public void TickMyBuff ()
		{
			if (mFighterBuffs != null && mFighterBuffs.Count > 0) {
				for (int i = 0; i < mFighterBuffs.Count; i++) {
					mFighterBuffs [i].Tick ();
				}
			}
		}

		public void TickEnemyBuff ()
		{
			if (mEnemyBuffs != null && mEnemyBuffs.Count > 0) {
				for (int i = 0; i < mEnemyBuffs.Count; i++) {
					mEnemyBuffs [i].Tick ();
				}
			}
		}

		/// <summary>
		/// Fires an attack when the fighter is armed and mTime has reached 10, and re-arms only
		/// once mTime passes 10. mTime 10.0 fires but is not reset; the next call with 10.2 resets
		/// it to 0 and re-arms. A jump straight to 10.3 fires and resets in the same call.
		/// </summary>
		public void DoAction (Fighter fighter, Fighter target, bool isEnemy = false)
		{
			releaseTime = TIME_LINE_MAX;
			if (fighter.mIsCanAttack && fighter.mTime >= releaseTime) {
				fighter.mIsCanAttack = false;
				bool isEnergyBuff = false;
				// isEnergyBuff is always false here, so every normal attack grants 10 energy.
				fighter.RunSkill (fighter, target, isEnergyBuff);
				
				if (!isEnergyBuff) {
					switch (fighter.mType) {
					case FighterType.MagicGirl:
						// Our energy is not capped here. Tick clamps it to the maximum once it
						// reaches mMaxFighterEnergy, and the enemy branch below clamps right away.
						mFighterEnergy += 10;
						SetEnergyAmount (mFighterEnergySprite, (float)mFighterEnergy / mMaxFighterEnergy);
						break;
					case FighterType.Enemy:
						mEnemyEnergy += 10;
						if (mEnemyEnergy >= mMaxEnemyEnergy) {
							mEnemyEnergy = mMaxEnemyEnergy;
						}
						SetEnergyAmount (mEnemyEnergySprite, (float)mEnemyEnergy / mMaxEnemyEnergy);
						break;
					}
				}
				
			}
			if (fighter.mTime > TIME_LINE_MAX) {
				fighter.mTime = 0;
				fighter.mIsCanAttack = true;
			}
		}

		/// <summary>
		/// Runs the player's full-energy skill. Energy and its gauge drop to 0 at once, and the
		/// target is chosen as in Tick. The delayed skill runs as a task kept in mEnergySkillTask
		/// so End can stop it.
		/// </summary>
		public void ClickEnergySkill (Fighter fighter)
		{
			mFighterEnergy = 0;
			SetEnergyAmount (mFighterEnergySprite, 0);
			Fighter target = mEnemys [0];
			if (fighter.mSkillController.mSkillData.type1 == (int)SkillType.Revive) {
				target = mFighters [0];

			}
			mEnergySkillTask = TaskManager.inst.RunSimpleTask (EnergySkillDelay (fighter, target, true));
		}

		/// <summary>
		/// Shows the cut-in for the caster: the girl's when mMg is set, the monster's when mFm is
		/// set. It freezes all fighters for 2, resumes them, and only then runs the skill as an
		/// energy skill. If the battle ended during the wait, the skill is dropped.
		/// </summary>
		public IEnumerator EnergySkillDelay (Fighter fighter, Fighter target, bool isEnergySkill)
		{
			if (fighter == null || target == null) {
				yield break;
			}
			if (fighter.mMg != null) {
				ShowBiSha (mWinCont, mWinCont.Depth + 100, fighter.mMg, null);
			} else if (fighter.mFm != null) {
				ShowBiSha (mWinCont, mWinCont.Depth + 100, null, fighter.mFm);
			}
			TimeStop ();
			yield return new _Wait (2);
			TimeRun ();
			if (!mIsStartBattle) {
				yield break;
			}

			fighter.RunSkill (fighter, target, isEnergySkill);
		}

		/// <summary>
		/// Freezes every fighter on both sides through isEnergyFight and the skill controller's
		/// stop flag. Nothing happens when there is no enemy or the first enemy is null.
		/// </summary>
		public void TimeStop ()
		{
			if (mEnemys.Count == 0 || mEnemys [0] == null || mFighters == null) {
				return;
			}
			for (int i = 0; i < mFighters.Count; i++) {
				mFighters [i].isEnergyFight = true;
				mFighters [i].mSkillController.mIsEnergySkillStop = true;
			}

			for (int i = 0; i < mEnemys.Count; i++) {
				mEnemys [i].isEnergyFight = true;
				mEnemys [i].mSkillController.mIsEnergySkillStop = true;
			}
		}

		/// <summary>
		/// Clears the flags TimeStop set, under the same guard.
		/// </summary>
		public void TimeRun ()
		{
			if (mEnemys.Count == 0 || mEnemys [0] == null || mFighters == null) {
				return;
			}
			for (int i = 0; i < mFighters.Count; i++) {
				mFighters [i].isEnergyFight = false;
				mFighters [i].mSkillController.mIsEnergySkillStop = false;
			}

			for (int i = 0; i < mEnemys.Count; i++) {
				mEnemys [i].isEnergyFight = false;
				mEnemys [i].mSkillController.mIsEnergySkillStop = false;
			}
		}

		/// <summary>
		/// Fills the player's energy. The next Tick then clamps it and shows the ready effects.
		/// </summary>
		public void SetFeverMax ()
		{
			mFighterEnergy = mMaxFighterEnergy;
			SetEnergyAmount (mFighterEnergySprite, (float)mFighterEnergy / mMaxFighterEnergy);
		}

		/// <summary>
		/// Leaving the battle, by the exit button or when the countdown expires, counts as a loss.
		/// </summary>
		public void GetOutFromBattle ()
		{
			BattleEnd (false);
		}

		public void BattleEnd (bool result)
		{
			if (!mIsStartBattle) {
				return;
			}
			mIsStartBattle = false;
			// Ready effects are removed at once, before the half-second fade.
			RemoveFightGirlsEffect();
			if (result) {
				// The result can only fire once because BattleEnd clears mIsStartBattle first, and
				// it, OnDamage and Tick return early while it is false. End runs only after the
				// half-second fade of the losing actor finishes.
				TweenColor toward = mEnemys [0].mMonster.SetTweenTowardAlpha (0, 0.5f, UITweener.Style.Once);
				EventDelegate.Add (toward.onFinished, delegate() {
					End (result);
				}, true);
			} else {
				// On a loss, the leader portrait fades instead of the enemy.
				TweenColor toward = mLeaderTexture.SetTweenTowardAlpha (0, 0.5f, UITweener.Style.Once);
				EventDelegate.Add (toward.onFinished, delegate() {
					End (result);
				}, true);
			}
			
		}

		/// <summary>
		/// Destroys each player fighter's ready effect and nulls the field, which lets
		/// AddPlayerEffect create a new one later.
		/// </summary>
		public void RemoveFightGirlsEffect()
		{
			foreach(var fighter in mFighters)
			{
				if(fighter.mEffect != null)
				{
					EffectMgr.inst.DestroyEffect(fighter.mEffect);
					fighter.mEffect = null;
				}
			}
		}

		/// <summary>
		/// Tears the battle down and reports the result. Pending tasks are stopped, fighters and
		/// buffs are disposed, and all four lists are cleared, which the next StartBattle relies
		/// on. Both event subscriptions are dropped.
		/// </summary>
		public void End (bool result)
		{
			if (mPortal != null) {
				EffectMgr.inst.DestroyEffect (mPortal, 0);
			}

			if (mEnergySkillTask != null) {
				TaskManager.inst.StopTask (mEnergySkillTask);
			}
			if (mReviveFaceTask != null) {
				TaskManager.inst.StopTask (mReviveFaceTask);
			}
			if (mTimeCountTask != null) {
				TaskManager.inst.StopTask (mTimeCountTask);
			}
			for (int i = 0; i < mFighters.Count; i++) {
				mFighters [i].Dispose ();
			}
			mFighters.Clear ();
			foreach (var buff in mFighterBuffs) {
				buff.Dispose ();
			}
			mFighterBuffs.Clear ();

			for (int i = 0; i < mEnemys.Count; i++) {
				mEnemys [i].Dispose ();
			}
			mEnemys.Clear ();
			foreach (var buff in mEnemyBuffs) {
				buff.Dispose ();
			}
			mEnemyBuffs.Clear ();
			
			if (mOnDamageSub != null) {
				mOnDamageSub.Unsubscribe ();
			}

			if (mOnBuffEndSub != null) {
				mOnBuffEndSub.Unsubscribe ();
			}

			// On a win, FIRSTPLAY_KEY 0 calls uWinFirstPlay.Win. In a friend's home, the i13
			// request is sent with the friend id and the window's mBid. A battle flagged mIsAnLei
			// sends k15 or j15 depending on mBattleForm, and any other battle sends k2 or j2.
			if (result) {
				if ( PlayerPrefs.GetInt ("FIRSTPLAY_KEY", 0) == 0) {
					UMain.mr.uWinFirstPlay.Win ();
				} else {
					if (MazeMgr.inst.mIsFriend) {
						RgNetwork.SendHttp (UMain.mr, "action", "&key=i13&fid=" + Dt.inst.dFhome.fid + "&a=" + UMain.mr.uWinFriendHome.mBid + "&c=1");

					} else if (UMain.mr.uWinBattle.mIsAnLei) {
						if (mBattleForm == BattleForm.Battle) {
							RgNetwork.SendHttp (UMain.mr, "action", "&key=k15&a=1", HttpView.NetType.Battle_SubMit_MstData);//打暗雷战斗跳过对话直接请求
						} else {
							RgNetwork.SendHttp (UMain.mr, "action", "&key=j15&a=1", HttpView.NetType.Battle_SubMit_MstData);//打暗雷战斗跳过对话直接请求
						}

					} else {
						// Before a normal win is submitted, if the current grid event has type 8
						// and fguide equals twice the field id, the field's end entry becomes the
						// next talk id. Field id 4 needs fguide 8.
						if(MazeMgr.inst.mNowEventGrid != null && MazeMgr.inst.mNowEventGrid.mData != null && MazeMgr.inst.mNowEventGrid.mData.type == 8 && MazeMgr.inst.mFieldData != null && Dt.inst.fguide == MazeMgr.inst.mFieldData.id * 2)
						{
							MazeMgr.inst.mTalkID = int.Parse(MazeMgr.inst.mFieldData.end);
						}
						if (mBattleForm == BattleForm.Battle) {
							RgNetwork.SendHttp (UMain.mr, "action", "&key=k2&a=1", HttpView.NetType.Battle_SubMit_Data);//打普通战斗跳过对话直接请求
						} else {
							RgNetwork.SendHttp (UMain.mr, "action", "&key=j2&a=1", HttpView.NetType.Battle_SubMit_Data);//打普通战斗跳过对话直接请求
						}
					}
				}
			} else {
				// Only losses raise Battle:End here; wins are reported through the requests above.
				BattleEndEvent d = new BattleEndEvent ();
				d.mResult = result;
				EventManager.Notify ("Battle:End", d);
			}
		}
	}
}
