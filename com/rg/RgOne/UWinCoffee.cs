/*
 * Runs a coffee-shop date screen: the player picks a girl whose intimacy level is at least 5, and
 * she appears with a speech bubble and a food order. Each dish is requested from the server after
 * a coin check, animated, answered with a line of dialogue, and then raises her fullness and
 * intimacy display. Button handlers built in AddStatic drive the flow through AddGirls, CreateNpc,
 * the serve request, CreateFood, UpdateFullness and finally DateOver or GotGift. Shared flags
 * (mIsDating, mHasFood, mFirstTalk, mLastTalk, mCanQuit) and mGirlIndex gate which button actions
 * are allowed at each step. Dialogue is typed out by the DoRun iterator, which Tick advances on
 * each registered update, and the callbacks passed to UpdateTalk chain the next step. Server state
 * read from Dt.inst.dMgCoffee and Dt.inst.dMgCoffeers decides the girls, the next order, its price
 * marker and how the date ends.
 */
using com.rg.RgOne;using System;using System.Collections;using System.Collections.Generic;using UnityEngine;namespace com.rg.RgOne{public class UWinCoffee:UWin{
/// <summary>
/// mCont holds the whole screen, while mGirlsCont, mNpcCont, mHeartCont and mGiftCont are
/// sub-panels rebuilt on each use. mIsDating switches what the two bottom buttons do.
/// </summary>
private UMain mRt;private RgContainer mCont;private RgContainer mGirlsCont;private RgContainer mNpcCont;private RgContainer mGiftCont;private RgContainer mHeartCont;public RgContainer tWinContcw;private RgTexture mCaseBg;private RgTexture mBottomBg;private RgSprite mNpc;private RgTexture mGirlsBg;public ITask[] mEyeTask;public RgSprite mNpcMouth;public RgSprite mNpcEye;public RgContainer mGirlsMask;public UIScrollView mGirlsScroll;private RgLabel mDateTxt;private RgLabel mLeaveTxt;private bool mIsDating=false;public RgSprite mHeartBg;public RgLabel mHeartLevel;public RgLabel mHeartValue;private RgSprite mFoodBg;private RgSprite mCurFood;
/// <summary>
/// mHasFood marks a dish in flight from the serve tap until UpdateFullness or DateOver clears it.
/// mFirstTalk blocks serving during the greeting, and mLastTalk marks the closing line so its end
/// does not trigger UpdateFullness again. mRun, mMessageArray, mIndex and mStr hold the typewriter
/// state shared by UpdateTalk and DoRun.
/// </summary>
private obdelin.CONFIG_ITEM mCurFoodData;private RgLabel mMsg;private RgLabel mFoodState;private RgSprite mPriceState;private RgSprite mFoodFrontBg;public int mFoodValue;public ITask mNpcTask;private RgSprite tNpcTalkBg;private RgLabel tTalkMsg;private int mIndex;private string mStr;private IEnumerator mRun;private char[] mMessageArray;public ITask mShakeTask;public RgLabel tGoldTxt;private bool mHasFood=false;private bool mFirstTalk=false;private bool mLastTalk=false;

	/// <summary>
	/// Filled by AddGirls and sorted by intimacy level before the head icons are created, so each
	/// head's listener parameter is its index in this list.
	/// </summary>
	private List<SelectGirls> mGirlList=new List<SelectGirls>();
	/// <summary>
	/// Index into mGirlList of the selected girl, -1 when none; the date methods below index the
	/// list with it, so they rely on a selection having been made.
	/// </summary>
	private int mGirlIndex=-1;
	public Dictionary<int, string> mFoodTxtDic=new Dictionary<int, string>();
	/// <summary>
	/// Cleared when the end-date line starts and set again in DateOver, so repeated taps on the end
	/// button start only one farewell line.
	/// </summary>
	private bool mCanQuit=true;
	/// <summary>
	/// Builds the static screen first, then registers Tick so the dialogue iterator advances on
	/// every update; Dispose removes the same registration when the window closes.
	/// </summary>
	public override void Init (UMain _rt)
	{
		base.Init (_rt);
		mRt = _rt;
		AddStatic();

		RegisterUpdate(new RgMono.DeleUpdate(Tick));
	}
	#region 静态静态
	public void AddStatic(){
		mCont= RgCreator.CreateContainer(this,"mToyEggMain",0,0);
		UtilUI.CreateCoverLayer(mCont,255,0.1f);
		mCont.SetPanel().depth=5;
		Debug.Log ("咖啡馆！！！！");
		mCaseBg= RgCreator.CreateTexture(mCont,"externalNGUI/Textures/coffee01","coffee01",0f,0f);//咖啡馆
		mBottomBg= RgCreator.CreateTexture(mCaseBg.tf,"externalNGUI/Textures/coffee02","coffee01",0f,-220,mCaseBg.Depth+5);
		mMsg=RgCreator.CreateText(mBottomBg.tf,"邀请一位少女来约会吧.",0f,-75f,mBottomBg.Depth+1,25);//邀请一位少女来约会吧.
		mMsg.SetColor(0xef6f70ff);
		mMsg.SetOutline(Color.white,2,2);
		RgSprite tTitle=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base/Base","dorm_02",420,270,mCaseBg.Depth+1);//title bar
		RgLabel tcaseTxt=RgCreator.CreateText(tTitle.tf,"咖啡店",0,0,tTitle.Depth+1,25);//咖啡馆
		tcaseTxt.SetColor(0x027de7ff);

		RgSprite goldbg=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base2/Base2","NHomeBotG",430,200,mCaseBg.Depth+1);
		RgSprite goldIcon=RgCreator.CreateSprite(goldbg.tf,"internalNGUI/Atlas/Base/Base","gold",-75,0,goldbg.Depth+1);
		tGoldTxt=RgCreator.CreateText(goldbg.tf,Dt.inst.dCub.s.ToString(),46,0,goldbg.Depth+1,20,UIWidget.Pivot.Right);//金钱数值
		tGoldTxt.SetColor(0xfdc348ff);
		tGoldTxt.SetOutline(0x948058ff,1);
		RgSprite bcontrolbg=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base2/Base2","binfo_09",-450,-270,mCaseBg.Depth+1);//底部按钮背景
		mDateTxt=RgCreator.CreateText(bcontrolbg.tf,"邀请",0,0,bcontrolbg.Depth+1,38);
		mDateTxt.SpacingX = 10;
		mDateTxt.SetOutline(0x4d4d4dff);
		// The left button invites when idle; during a date it plays the localized farewell line,
		// and DateOver runs when that line ends.
		bcontrolbg.GetEventLis(true,false,true).onClick+=delegate(GameObject _go){
			if (mIsDating==false) {
				Debug.Log("邀请!!!");
				// Serving stays blocked until the greeting line finishes. The greeting's callback
				// in CreateNpc clears this flag.
				mFirstTalk=true;

				// Opens the girl picker only; the date itself starts when the picker's invite
				// button calls CreateNpc.
				AddGirls();


			}else{
				if(mCanQuit){
					mCanQuit=false;
					if(tNpcTalkBg!=null){
						tNpcTalkBg.active=true;
						UpdateTalk(MultiLanguage.inst.Format("15875"),DateOver);
					}

				}
			}

		};

		RgSprite bexitbg=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base2/Base2","binfo_10",450,-270,mCaseBg.Depth+1);//离开按钮背景
		mLeaveTxt=RgCreator.CreateText(bexitbg.tf,"离开",0,0,bexitbg.Depth+1,38);//离开
		mLeaveTxt.SpacingX = 10;
		mLeaveTxt.SetOutline(0x4d4d4dff);
		// The right button leaves the screen when idle; during a date its label is switched by
		// CreateNpc and it orders the current dish.
		bexitbg.GetEventLis(true,false,true).onClick+=delegate(GameObject _go){
			if(!mIsDating){
					
				CloseWin(_go);
			}else{
				// Serving needs no dish already in flight and a finished greeting.
				if(!mHasFood&&!mFirstTalk){
					if(Dt.inst.dCub.s>=Dt.inst.dMgCoffee.costsilver){
						// Set before the request so further taps are ignored until UpdateFullness
						// (for a non-final result) or DateOver clears the flag.
						mHasFood=true;
						
						// The request carries the selected girl's card id.
						RgNetwork.SendHttp(mRt,"action","&key=n5&a="+mGirlList[mGirlIndex].mCardID,1);

					}else{
						UWinTool.ShowTextPrompt(mRt,"您的金钱不足,本店未开通学院长赊账功能",10,0);//"您的金钱不足,本店未开通学院长赊账功能"
					}
				}
			}
		};
		// Food id to dialogue text key, used by CreateFood after the dish animation.
		mFoodTxtDic.Add(6076,"15862");
		mFoodTxtDic.Add(6077,"15863");
		mFoodTxtDic.Add(6078,"15864");
		mFoodTxtDic.Add(6079,"15865");
		mFoodTxtDic.Add(2001,"15866");
		mFoodTxtDic.Add(2002,"15867");
		mFoodTxtDic.Add(2003,"15868");
		mFoodTxtDic.Add(2004,"15869");
		mFoodTxtDic.Add(2005,"15870");
		mFoodTxtDic.Add(2006,"15871");
	}
	#endregion

	/// <summary>
	/// Refreshes the coin label from the shared player data; CreateFood calls it first so the label
	/// shows the current coin value.
	/// </summary>
	public void UpdateCoinNum(){
		tGoldTxt.Text=Dt.inst.dCub.s.ToString();
	}

	/// <summary>
	/// Plays the serve sequence: a shake and a happy face, then the dish icon grows to full scale,
	/// fades while rising to y 300, and once it is gone her line for that dish is typed.
	/// </summary>
	public void CreateFood(){
		UpdateCoinNum();
		// Stops any earlier shake so only one shake task is kept at a time; Dispose stops the last
		// one.
		if (mShakeTask!=null){
			TaskManager.inst.StopTask(mShakeTask);
			mShakeTask=null;
		}
		mShakeTask=TalkMgr.inst.NpcShake(mNpc,TalkShake.UpDown,0);
		ChangeActorFeel(true);
		Debug.Log(mCurFoodData.id);
		int tServedID=mCurFoodData.id;// CreateFoodInfo puts the next order into mCurFoodData before she speaks
		mCurFood=RgCreator.CreateSprite(mBottomBg.tf,"externalNGUI/Atlas/Item/Item"+mCurFoodData.iconteam,mCurFoodData.icon,0,45,mBottomBg.Depth+1);//相应图标
		mCurFood.SetScale(0.1f);
		TweenScale cfst= mCurFood.SetTweenTowardScale(1f,0.5f,UITweener.Style.Once);//放大
		// Chained on the scale tween so the fade, the rise and the new order start only after the
		// dish has grown.
		EventDelegate.Add(cfst.onFinished,()=>{
			mCurFood.SetTweenTowardAlpha(0.1f,1,UITweener.Style.Once);
			
			TweenPosition stTpos= mCurFood.SetTweenTowardPos(0,300,1,UITweener.Style.Once,UITweener.Method.EaseOut);//上移
			// When the rise ends, the icon is destroyed and the bubble shown again, because DoRun
			// hides it after every line.
			EventDelegate.Add(stTpos.onFinished,()=>{
				mCurFood=UtilG.Destroy(mCurFood);mCurFood=null;//移除图标
				if(tNpcTalkBg!=null){
					tNpcTalkBg.active=true;
					// Only a served id listed in mFoodTxtDic gets a line; that line's end makes
					// DoRun call UpdateFullness, since mHasFood is set and mLastTalk is not.
					foreach(KeyValuePair<int,string> item in mFoodTxtDic){
						if(item.Key==tServedID){
							UpdateTalk(MultiLanguage.inst.Format(item.Value));
						}
					}
				}
			});
			
			// Runs alongside the rise, so the order board already shows the next dish while this
			// one flies off.
			CreateFoodInfo();
		});
		
		
	}

	/// <summary>
	/// Rebuilds the picker from Dt.inst.dMgCoffee.fs: each entry becomes a SelectGirls record, the
	/// list is sorted by level, and a head grid is laid out inside a vertical scroll mask.
	/// </summary>
	public void AddGirls(){
		// Destroying the old picker first lets the invite button be tapped again without stacking
		// panels.
		mGirlsCont= UtilG.Destroy(mGirlsCont);
		mGirlsCont= RgCreator.CreateContainer(mCont,"mGirlsCont",0,0,5);
		UtilUI.CreateCoverLayer(mGirlsCont,255,0.3f);
		// Raises the screen panel depth from the 5 set in AddStatic to 6.
		mCont.SetPanel().depth=6;
		mGirlsBg= RgCreator.CreateTexture(mGirlsCont,"externalNGUI/Textures/cm_bot1","cm_bot1",0,0,mCaseBg.Depth+15);
		RgLabel tGirlSel=RgCreator.CreateText(mGirlsBg.tf,"选择少女",-10,175,mGirlsBg.Depth+1,30);//选择少女
		tGirlSel.SetColor(0x15718aff);
		RgSprite tSelClose=RgCreator.CreateSprite(mGirlsBg.tf,"internalNGUI/Atlas/Base4/Base4","maintip_close",315,167,mGirlsBg.Depth+1);//关闭
		tSelClose.GetEventLis(true,false,true).onClick+=delegate(GameObject _go) {
			mGirlsCont= UtilG.Destroy(mGirlsCont);
		};
		RgSprite thIcon=RgCreator.CreateSprite(mGirlsBg.tf,"internalNGUI/Atlas/Base2/Base2","ready_outbot",-10,20,mGirlsBg.Depth+1);//头像底边
		thIcon.SetWH(620,260);
		mGirlsMask= UtilUI.CreateMask(mGirlsCont,new Vector3(-10,20),new Vector4(0,0,610,245),10);
		mGirlsScroll=mGirlsMask.parent.SetDragScrollView(UIScrollView.Movement.Vertical,UIWidget.Pivot.Top,5);
		thIcon.SetDrag(mGirlsScroll);
		RgSprite tInviteBg=RgCreator.CreateSprite(mGirlsBg.tf,"internalNGUI/Atlas/Base/Base","redBtn_bg",0,-150,mGirlsBg.Depth+1);
		tInviteBg.SetColor(Color.gray);
		RgLabel tInviteLab=RgCreator.CreateText(tInviteBg.tf,"邀请",0,0,tInviteBg.Depth+1,25);//邀请
		tInviteLab.SpacingX = 10;
		tInviteLab.SetOutline(0xef6f70ff);
		// Starts the date only after a valid head tap has set mGirlIndex; the actor id is parsed
		// from the girl's clothes record.
		tInviteBg.GetEventLis(true,false,true).onClick+=delegate(GameObject _go){
			Debug.Log("邀请!!!");
			if(mGirlIndex!=-1){
				mGirlsCont= UtilG.Destroy(mGirlsCont);
				CreateNpc(int.Parse(mGirlList[mGirlIndex].mClothesData.acter));
			}
		};
		// With no girls, a hint is shown inside the scroll area and the list is left unchanged.
		if(Dt.inst.dMgCoffee.fs.Count==0){
			RgLabel minLvTip=RgCreator.CreateText(mGirlsMask,"只能邀请亲密度达到5级以上的少女。",0,0,thIcon.Depth+1,25,UIWidget.Pivot.Center,true);//只能邀请亲密度达到5级以上的少女。
			minLvTip.SetColor(0x4d4d4dff);
		}else{
			mMsg.Text="只能邀请亲密度达到5级以上的少女。";
		mGirlList.Clear();
		for(int i=0;i<Dt.inst.dMgCoffee.fs.Count;i++){
			SelectGirls info=new SelectGirls();
			mGirlList.Add(info);
			info.mClothId=Dt.inst.dMgCoffee.fs[i].id;
			info.mQLevel=Dt.inst.dMgCoffee.fs[i].blvl;
			info.mCurQ=Dt.inst.dMgCoffee.fs[i].bosom;
			info.mFullNum=Dt.inst.dMgCoffee.fs[i].fullness;
			info.flv=Dt.inst.dMgCoffee.fs[i].flv;
			info.clv=Dt.inst.dMgCoffee.fs[i].clv;
			info.mCardID=Dt.inst.dMgCoffee.fs[i].cid;
			string[] qarray=Dt.inst.dMgCoffee.fs[i].bosom.Split('/');
			// The intimacy string has the form current/needed, so "30/120" gives 0.25, which later
			// fills the heart bar in GirlQInfo.
			info.mQPercent=float.Parse(qarray[0])/float.Parse(qarray[1]);
			info.mClothesData=TableMgr.inst.GetClothesData(info.mClothId);//服装表
			info.mMagicGirlData=TableMgr.inst.GetMagicGirlDataByID(info.mCardID);//卡牌表
		}
		SortByQin();//排序
		for(int i=0;i<mGirlList.Count;i++){
			//创建框
			mGirlList[i].mHeadBg=RgCreator.CreateSprite(mGirlsMask,"internalNGUI/Atlas/Base/Base","choose_card08",-230+(i%5)*115,60-(i/5)*120,thIcon.Depth+1);
			mGirlList[i].mHeadBg.SetStyle(UIBasicSprite.Type.Sliced);
			mGirlList[i].mHeadBg.SetWH(110,110);
			mGirlList[i].mHeadBg.SetDrag(mGirlsScroll);
			mGirlList[i].mSelectBg=RgCreator.CreateSprite(mGirlList[i].mHeadBg.tf,"internalNGUI/Atlas/Base5/Base5","mg_j4",0,0,mGirlList[i].mHeadBg.Depth+1);//选中框
			mGirlList[i].mSelectBg.SetStyle(UIBasicSprite.Type.Sliced);
			mGirlList[i].mSelectBg.SetWH(112,112);
			mGirlList[i].mSelectBg.active=false;
			//头像
			RgSprite girlHead=RgCreator.CreateSprite(mGirlList[i].mHeadBg.tf,"externalNGUI/Atlas/Head/Head"+mGirlList[i].mClothesData.iconteam,mGirlList[i].mClothesData.smallhead,0,0,mGirlList[i].mHeadBg.Depth+1);
			girlHead.SetScale(0.8f);
			RgSprite tLvBg=RgCreator.CreateSprite(girlHead.tf,"internalNGUI/Atlas/Base4/Base4","dorm_18",50,-60,girlHead.Depth+1);//等阶级背景
			tLvBg.SetScale(0.8f);
			RgLabel tHLvNum=RgCreator.CreateText(tLvBg.tf,mGirlList[i].mQLevel+"",0,-2,tLvBg.Depth+1,25);//亲密度等阶
			tHLvNum.FontStyle = FontStyle.Italic;
			// Called without centering, so the badge keeps its given position whatever the level.
			RgSprite clothBadge=GetClothBadge(girlHead.tf,mGirlList[i].mClothesData.id,20,52,girlHead.Depth+1);

			UIEventListener headLis=mGirlList[i].mHeadBg.GetEventLis(true,false,true);
			// Stores the list index on the listener so the shared click delegate can recover which
			// head was tapped.
			headLis.parameter=i;
			headLis.onClick+=delegate(GameObject _go){
				mGirlIndex=(int)RgView.GetListener(_go).parameter;
				// Girls below level 5 can't be invited; the selection is cleared and the invite
				// button greyed.
				if(mGirlList[mGirlIndex].mQLevel<5){
					UWinTool.ShowTextPrompt(mRt,"少女亲密度达到5级才能被邀请哦",10,0);//少女亲密度达到5级才能被邀请哦
					mGirlIndex=-1;
					tInviteBg.SetColor(Color.gray);
					return;
				}
				if(mGirlIndex!=-1){
					// Highlights only the chosen head and turns the invite button white to show it
					// can be used.
					for(int j=0;j<mGirlList.Count;j++){
						if(j==mGirlIndex){
							mGirlList[j].mSelectBg.active=true;
						}else{
							mGirlList[j].mSelectBg.active=false;
						}
						tInviteBg.SetColor(Color.white);
					}
				}
				Debug.Log("mGirlIndex::"+mGirlIndex);
			};
		}
		}
	}
	/// <summary>
	/// 按亲密度从高到低排序
	/// </summary>
	private void SortByQin(){
		// An empty list needs no sort.
		if(mGirlList.Count==0)return;
		// Negating CompareTo sorts by level in descending order, so levels 3, 7, 5 become 7, 5, 3;
		// List.Sort is not stable, so girls of equal level may swap places.
		mGirlList.Sort((SelectGirls m1,SelectGirls m2)=>{
			return -m1.mQLevel.CompareTo(m2.mQLevel);
		});

	}

	/// <summary>
	/// Builds the fullness label and bar on first use and otherwise just resizes the bar; DateOver
	/// destroys mFoodState, so each new date builds them again.
	/// </summary>
	private void EatState(){
		if(mFoodState==null){
			mFoodState=RgCreator.CreateText(mBottomBg.tf,"饱腹度",-150f,-75f,mBottomBg.Depth+1,25);//饱腹度
			mFoodState.SetOutline(0x4d4d4dff);
			RgSprite foodBg=RgCreator.CreateSprite(mFoodState.tf,"internalNGUI/Atlas/Base5/Base5","coffee_02",200,-2,mFoodState.Depth+1);//饥饿值背景
			foodBg.SetStyle(UIBasicSprite.Type.Sliced);
			foodBg.SetWH(300f,32f);
			mFoodFrontBg=RgCreator.CreateSprite(foodBg.tf,"internalNGUI/Atlas/Base5/Base5","coffee_03",-152f,1.2f,foodBg.Depth+1,UIWidget.Pivot.Left);//饥饿值变色
			mFoodFrontBg.SetStyle(UIBasicSprite.Type.Sliced);
			mFoodValue=mGirlList[mGirlIndex].mFullNum;
			// The bar is three units wide per fullness point: 40 gives 120, and 100 fills the
			// 300-wide background.
			mFoodFrontBg.SetWH(mFoodValue*3,27f);
		}else{
			mFoodValue=mGirlList[mGirlIndex].mFullNum;
			mFoodFrontBg.SetWH(mFoodValue*3,27f);
		}
		
	}
	/// <summary>
	/// 进度条增长
	/// </summary>
	private void UpdateFullness(){
		// Copies the refreshed server values back into mGirlList by clothes id and resizes the
		// fullness bar. It then floats a heart over the girl, and when the heart arrives it
		// updates the intimacy display and reads the first field of Dt.inst.dMgCoffeers to decide
		// whether the date goes on.
		if(Dt.inst.dMgCoffee==null)return;
		for(int i=0;i<Dt.inst.dMgCoffee.fs.Count;i++){
			for(int j=0;j<mGirlList.Count;j++){
				if(mGirlList[j].mClothId==Dt.inst.dMgCoffee.fs[i].id){
					mGirlList[j].mQLevel=Dt.inst.dMgCoffee.fs[i].blvl;
					mGirlList[j].mCurQ=Dt.inst.dMgCoffee.fs[i].bosom;
					string[] qarray=mGirlList[j].mCurQ.Split('/');mGirlList[j].mQPercent=float.Parse(qarray[0])/float.Parse(qarray[1]);// UpdateHeart fills the heart with it
					mGirlList[j].mFullNum=Dt.inst.dMgCoffee.fs[i].fullness;
					mGirlList[j].flv=Dt.inst.dMgCoffee.fs[i].flv;
					mGirlList[j].clv=Dt.inst.dMgCoffee.fs[i].clv;
					// Stops at the first list entry with that clothes id.
					break;
				}
			}
		}
		if(mFoodState!=null){
			mFoodValue=mGirlList[mGirlIndex].mFullNum;
			
			mFoodFrontBg.SetWH(mFoodValue*3,27f);
		}
		// Created inside mNpcCont above the girl's depth, so destroying that container in DateOver
		// also removes it.
		RgSprite heartIcon=RgCreator.CreateSprite(mNpcCont,"internalNGUI/Atlas/Base3/Base3","dorm_65",0,-200,mNpc.Depth+10);//心icon
		Effect eftHeart=EffectMgr.inst.AddEffect(new Vector3(0,0,0),EffectType.SceneEffect,"Qinmidu_up_bao",0);
		eftHeart.RemoveEffect(2);
		TweenPosition heartT=heartIcon.SetTweenTowardPos(0,100,1,UITweener.Style.Once,UITweener.Method.EaseOut);//上移
		
		EventDelegate.Add(heartT.onFinished,()=>{

			heartIcon=UtilG.Destroy(heartIcon);
			UpdateHeart();

			// Result 1 plays a closing line that ends in OverFull, and result 2 one that ends in
			// GoodFull, which also gives a gift; mLastTalk keeps DoRun from calling UpdateFullness
			// again when that line ends.
			if(Dt.inst.dMgCoffeers.Split(',')[0]=="1"){
				mLastTalk=true;tNpcTalkBg.active=true;// the dish's line has hidden the bubble
				UpdateTalk(MultiLanguage.inst.Format("15873"),OverFull);
			}else if(Dt.inst.dMgCoffeers.Split(',')[0]=="2"){
				mLastTalk=true;tNpcTalkBg.active=true;// the dish's line has hidden the bubble
				UpdateTalk(MultiLanguage.inst.Format("15874"),GoodFull);
			}else{
				// Any other result leaves the date running and re-enables serving.
				mHasFood=false;			
			}

		});
	}

	/// <summary>
	/// Fades the girl out, then ends the date and shows the gift; nothing happens if the girl was
	/// already removed.
	/// </summary>
	private void GoodFull(){
		if(mNpc!=null){
			TweenColor npcTC= mNpc.SetTweenTowardAlpha(0.1f,0.8f,UITweener.Style.Once);
			EventDelegate.Add(npcTC.onFinished,()=>{
				DateOver();
				GotGift();
			});
		}
	}
	
	/// <summary>
	/// Same fade as GoodFull, but it ends the date without a gift.
	/// </summary>
	private void OverFull(){
		if(mNpc!=null){
			TweenColor npcTC= mNpc.SetTweenTowardAlpha(0.1f,0.8f,UITweener.Style.Once);
			EventDelegate.Add(npcTC.onFinished,()=>{
				DateOver();
			});
		}
	}
	
	
	/// <summary>
	/// 选中角色，创建
	/// </summary>
	private void CreateNpc(int actorID){
		// Builds the girl and her bubble, types the greeting and switches both bottom buttons into
		// date mode; EatState, CreateFoodInfo and GirlQInfo then build the fullness bar, order
		// board and heart display for mGirlIndex.
		mNpcCont= RgCreator.CreateContainer(mCaseBg.tf,"npcCont",0,0,3);
		mNpc=UWinTool.CreateNpc(mNpcCont,0,-50,actorID,true,0.6f,ref mNpcMouth,ref mEyeTask,mCaseBg.Depth+1);
		// The negative x scale mirrors the figure horizontally.
		mNpc.SetScale(new Vector3(-0.6f,0.6f,0.6f));
		mNpc.SetTweenPos(0,10,1,UITweener.Style.PingPong);
		tNpcTalkBg= RgCreator.CreateSprite(mNpcCont,"internalNGUI/Atlas/Base6/Base6","coffee_08",0,-35,mNpc.Depth+1);//背景
		tNpcTalkBg.SetScale(0.1f);
		tNpcTalkBg.SetTweenScale(10f,0.5f,UITweener.Style.Once);
		if(tNpcTalkBg!=null){
			tTalkMsg= RgCreator.CreateText(tNpcTalkBg.tf,"",-210,40,tNpcTalkBg.Depth+1,22,UIWidget.Pivot.TopLeft);
			tTalkMsg.SetColor(0x4e4d4bff);
			tTalkMsg.SpacingY=10;
			tTalkMsg.SetMaxWidth(420);
			UpdateTalk(MultiLanguage.inst.Format("15872"),()=>{mFirstTalk=false;});
		}
		// Tapping the girl swaps her to a random expression.
		mNpc.GetEventLis(false,false,true).onClick+=delegate(GameObject _go){
			ChangeActorFeel();
		};
		mIsDating=true;
		
		//开始约会逻辑
		mDateTxt.Text="结束约会";
		mDateTxt.SpacingX = 3;
	
		mMsg.active=false;
		EatState();
		if(mPriceState!=null){mPriceState=UtilG.Destroy(mPriceState);}//订单状态背景
		mLeaveTxt.Text="上菜";//上菜
		CreateFoodInfo();
		GirlQInfo();
		
	}
	#region 其他逻辑
	/// <summary>
	/// 切换表情
	/// </summary>
	/// <param name="isHappy">If set to <c>true</c> is happy.</param>
	private void ChangeActorFeel(bool isHappy=false){
		// Stops any running expression task and then always starts a new ChangeFeels task, so only
		// the latest request's expression plays.
		if(mNpcTask!=null){
			TaskManager.inst.StopTask(mNpcTask);
			mNpcTask=null;
		}
		if(mNpcTask==null){
			mNpcTask=TaskManager.inst.RunSimpleTask(ChangeFeels(isHappy));
		}
	}

	/// <summary>
	/// Returns the screen to its idle state: it resets every date flag and the button labels,
	/// destroys the girl, heart, order, food and price widgets, stops the expression task and
	/// clears the selection. The gift panel is left for its own close button.
	/// </summary>
	private void DateOver(){
		mIsDating=false;
		mDateTxt.Text="邀请";//邀请
		mLeaveTxt.Text="离开";//离开
		mHasFood=false;
		mLastTalk=false;
		mCanQuit=true;
		mDateTxt.SpacingX = 10;
		mNpcCont=UtilG.Destroy(mNpcCont);
		mHeartCont=UtilG.Destroy(mHeartCont);
		if(mFoodBg !=null){
			mFoodBg=UtilG.Destroy(mFoodBg);
		}
		if(mCurFood!=null){
			mCurFood=UtilG.Destroy(mCurFood);
			mCurFood=null;
		}
		if(mFoodState!=null){
			mFoodState=UtilG.Destroy(mFoodState);
		}
		if(mPriceState!=null){mPriceState=UtilG.Destroy(mPriceState);}
		
		if(mNpcTask!=null){
			TaskManager.inst.StopTask(mNpcTask);
			mNpcTask = null;
		}
		mMsg.active=true;
		mMsg.Text="邀请一位少女来约会吧.";
		mGirlIndex=-1;
	}
	/// <summary>
	/// Reads the current order from Dt.inst.dMgCoffee, falls back to item 2005 when the id has no
	/// table entry, and redraws the order board and price marker.
	/// </summary>
	private void CreateFoodInfo(){
		if(mFoodBg!=null){mFoodBg=UtilG.Destroy(mFoodBg);}
		mCurFoodData=TableMgr.inst.GetItemData(Dt.inst.dMgCoffee.food);
		if(mCurFoodData==null){
			mCurFoodData=TableMgr.inst.GetItemData(2005);
		}
		bool isKnow=true;
		// Every third order is hidden: cnt 3, 6 or 9 shows an unknown dish with a ??? price, while
		// cnt 0 or 4 shows the name, icon and cost.
		if (Dt.inst.dMgCoffee.cnt>0 && Dt.inst.dMgCoffee.cnt%3==0) {
			isKnow=false;	
		}
		mFoodBg=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base5/Base5","coffee_04",460,-160,mCaseBg.Depth+1);//订单
		if (isKnow) {
			RgLabel mfoodName=RgCreator.CreateText(mFoodBg.tf,MultiLanguage.inst.Format(mCurFoodData.name),-40,10,mFoodBg.Depth+1,24);//food name
			mfoodName.SetColor(0xfe6567ff);
			mfoodName.SetOutline(Color.white);
			RgSprite mfoodIcon=RgCreator.CreateSprite(mFoodBg.tf,"externalNGUI/Atlas/Item/Item"+mCurFoodData.iconteam,mCurFoodData.icon,60f,20,mFoodBg.Depth+1);//food icon
			mfoodIcon.SetScale(0.6f);
			RgSprite priceBg=RgCreator.CreateSprite(mFoodBg.tf,"internalNGUI/Atlas/Base/Base","dorm_24",25,-34f,mFoodBg.Depth+1);
			priceBg.SetWH(100f,25f);
			RgSprite priceIcon=RgCreator.CreateSprite(priceBg.tf,"externalNGUI/Atlas/Item/Item","silver",50,0f,priceBg.Depth+1);
			priceIcon.SetScale(0.6f);
			RgLabel Pricelab=RgCreator.CreateText(priceBg.tf,""+Dt.inst.dMgCoffee.costsilver,0,-1.5f,priceBg.Depth+1,18);
			Pricelab.SetColor(0xfe6567ff);
			Pricelab.SetOutline(Color.white);
		}else{
			RgLabel mfoodName=RgCreator.CreateText(mFoodBg.tf,"未知菜品",0f,15,mFoodBg.Depth+1,25);//food name
			mfoodName.SetColor(0x4d4d4dff);
			RgLabel Pricelab=RgCreator.CreateText(mFoodBg.tf,"？？？",15,-35,mFoodBg.Depth+1,25);
			Pricelab.SetColor(0x4d4d4dff);
		}
		if(mPriceState!=null){mPriceState=UtilG.Destroy(mPriceState);}
		// Flags 2 and 3 choose between two marker sprites; any other flag shows none, since the
		// old marker was destroyed above.
		if (Dt.inst.dMgCoffee.flag == 2) {
			mPriceState=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base5/Base5","coffee_05",480,80,mCaseBg.Depth+1);//廉价
		}else if(Dt.inst.dMgCoffee.flag == 3){
			mPriceState=RgCreator.CreateSprite(mCaseBg.tf,"internalNGUI/Atlas/Base5/Base5","coffee_06",480,80,mCaseBg.Depth+1);//昂贵
		}
		
	}
	/// <summary>
	/// 亲密度信息
	/// </summary>
	private void GirlQInfo(){
		// Rebuilds the heart display for the selected girl: a horizontally filled bar from
		// mQPercent, the level number and the raw current/needed string.
		mHeartCont=UtilG.Destroy(mHeartCont);
		mHeartCont= RgCreator.CreateContainer(mCont,"mHeartCont",0,0);
		RgSprite heartIcon=RgCreator.CreateSprite(mHeartCont,"internalNGUI/Atlas/Base3/Base3","dorm_61",-380,265,3);//心icon
		mHeartBg=RgCreator.CreateSprite(heartIcon.tf,"internalNGUI/Atlas/Base3/Base3","dorm_68",8,7,heartIcon.Depth+1);//心背景
		mHeartBg.SetStyle(UIBasicSprite.Type.Filled);
		mHeartBg.SetFillAmountDir(UIBasicSprite.FillDirection.Horizontal);
		mHeartBg.SetFillAmount(mGirlList[mGirlIndex].mQPercent);
		RgSprite heartLevelBg=RgCreator.CreateSprite(mHeartBg.tf,"internalNGUI/Atlas/Base3/Base3","dorm_67",-130f,0,mHeartBg.Depth+2);//心级背景
		mHeartLevel=RgCreator.CreateText(heartLevelBg.tf,mGirlList[mGirlIndex].mQLevel+"",0,5,heartLevelBg.Depth+1,30);//亲密度等阶
		mHeartLevel.FontStyle = FontStyle.Italic;
		mHeartLevel.SetOutline(0xc84967ff);
		mHeartValue=RgCreator.CreateText(mHeartBg.tf,mGirlList[mGirlIndex].mCurQ,10,0,mHeartBg.Depth+2,25);
		mHeartValue.SetOutline(0xc84967ff);
	}
	private void UpdateHeart(){
		
		// Compares the new level with the number shown on the label, so GirlQInfo must have run
		// first; a rise opens ShowHeart before the label is updated.
		if(mGirlList[mGirlIndex].mQLevel>int.Parse(mHeartLevel.Text)){
			ShowHeart();
		}
		mHeartBg.SetFillAmount(mGirlList[mGirlIndex].mQPercent);
		mHeartLevel.Text=mGirlList[mGirlIndex].mQLevel+"";
		mHeartValue.Text=mGirlList[mGirlIndex].mCurQ;
	}
	public void ShowHeart(){//心详情
		// Opens a detail card inside mHeartCont that closes when its full-screen cover is tapped;
		// DateOver removes it along with mHeartCont.
		RgContainer tHeartCont= RgCreator.CreateContainer(mHeartCont,"tHeartCont",0,0,6000);
		UtilUI.WinScaleEffect2(null,tHeartCont,null);
		RgSprite tCover=UtilUI.CreateCoverLayer(tHeartCont,255,0.01f);
		tCover.GetEventLis(false,false,true).onClick+=delegate(GameObject _go){
			tHeartCont= UtilG.Destroy(tHeartCont);
		};
		
		RgTexture bg=RgCreator.CreateTexture(tHeartCont,"externalNGUI/Textures/sx_d5","sx_d5",0,0,1);
		
		int starNum=mGirlList[mGirlIndex].clv;
		int limitLv=mGirlList[mGirlIndex].flv;
		
		RgLabel titSat=RgCreator.CreateText(bg.tf,mGirlList[mGirlIndex].mMagicGirlData.name+" 最大职阶",-10,110,bg.Depth+1,25,UIWidget.Pivot.Right);//最大职阶
		titSat.SetOutline(0xcf6579ff);
		// Six star slots, of which the first clv get a filled star, so clv 4 fills four.
		for(int i=0;i<6;i++){
			RgSprite tStar=RgCreator.CreateSprite(bg.tf,"internalNGUI/Atlas/Base3/Base3","battle_blackstar",30+(i*30),110,bg.Depth+1);
			tStar.SetScale(0.7f);
			if(i<starNum){
				RgSprite tHaveStar=RgCreator.CreateSprite(tStar.tf,"internalNGUI/Atlas/Base2/Base2","battle2_stars",0,0,tStar.Depth+1);
			}
		}
		RgSprite hiconBg =RgCreator.CreateSprite(bg.tf,"internalNGUI/Atlas/Base3/Base3","dorm_67",-210,45,bg.Depth+1);//等级背景
		hiconBg.SetScale(0.8f);
		RgLabel hLv=RgCreator.CreateText(hiconBg.tf,"MAX",0,6,hiconBg.Depth+1,25);//亲密度等阶
		hLv.FontStyle = FontStyle.Italic;
		hLv.SetOutline(0xc84967ff);
		RgLabel hLimit=RgCreator.CreateText(bg.tf,"：Lv."+limitLv,-170,10+30,bg.Depth+1,25,UIWidget.Pivot.Left);//等级上限
		hLimit.SetColor(0x393939ff);
		RgLabel hQinLv=RgCreator.CreateText(bg.tf,"当前亲密度等级：Lv."+mGirlList[mGirlIndex].mQLevel,-30,10+30,bg.Depth+1,25,UIWidget.Pivot.Left);//心等阶
		hQinLv.SetColor(0x393939ff);
		RgLabel cardTitle=RgCreator.CreateText(bg.tf,"卡牌亲密度加成",-200,-20,bg.Depth+1,20);//卡牌增益
		cardTitle.SetColor(0x393939ff);
		RgLabel cardHpn=RgCreator.CreateText(bg.tf,"+0",-165,-67,hiconBg.Depth+1,25);//生命+n
		cardHpn.SetColor(0xf64764ff);
		RgLabel cardAtkn=RgCreator.CreateText(bg.tf,"+0",20,-67,hiconBg.Depth+1,25);//攻击+
		cardAtkn.SetColor(0xf64764ff);
		RgLabel cardSpeedn=RgCreator.CreateText(bg.tf,"+0",200,-67,hiconBg.Depth+1,25);//速度+n
		cardSpeedn.SetColor(0xf64764ff);
		RgLabel tLvTip=RgCreator.CreateText(bg.tf,"提升少女的最大职阶可以解锁更高的亲密度等级",0,-115,hiconBg.Depth+1,20);//提升少女的最大职阶可以解锁更高的亲密度等级
		tLvTip.SetColor(0xf62b58ff);
		tLvTip.SetOutline(Color.white);
		// Bonuses come from comma lists in the card record, indexed by level minus one: level 3
		// reads the third entry of hp, atk and speed, while level 0 keeps +0.
		if(mGirlList[mGirlIndex].mQLevel>0){
			cardHpn.Text="+"+mGirlList[mGirlIndex].mMagicGirlData.hp.Split(',')[mGirlList[mGirlIndex].mQLevel-1];
			cardAtkn.Text="+"+mGirlList[mGirlIndex].mMagicGirlData.atk.Split(',')[mGirlList[mGirlIndex].mQLevel-1];
			cardSpeedn.Text="+"+mGirlList[mGirlIndex].mMagicGirlData.speed.Split(',')[mGirlList[mGirlIndex].mQLevel-1];

		}
	}
	#endregion
	#region shipin
	/// <summary>
	/// 少女好感赠礼
	/// </summary>
	private void GotGift(){
		// Shows the reward panel: the item id is the third comma field of Dt.inst.dMgCoffeers, its
		// lvl picks the frame sprite, and its star count lights that many of the six stars.
		mGiftCont=UtilG.Destroy(mGiftCont);
		mGiftCont= RgCreator.CreateContainer(this,"mGiftCont",0,0);
		UtilUI.CreateCoverLayer(mGiftCont,255,0.5f);
		mGiftCont.SetPanel().depth=8;
		RgTexture gbgBg=RgCreator.CreateTexture(mGiftCont,"externalNGUI/Textures/box_01","box_01",0,40,10);
		gbgBg.SetScale(0.1f);
		gbgBg.SetTweenTowardScale(1,0.3f,UITweener.Style.Once);
		RgSprite gClose=RgCreator.CreateSprite(gbgBg.tf,"internalNGUI/Atlas/Base4/Base4","maintip_close",229,210,gbgBg.Depth+3);//close
		RgSprite gtitBg=RgCreator.CreateSprite(gbgBg.tf,"internalNGUI/Atlas/Base4/Base4","maintip_top",-18,218,gbgBg.Depth+1);//title bg
		RgLabel gTitle=RgCreator.CreateText(gtitBg.tf,"少女赠礼",0,0,gtitBg.Depth+1,25);//少女赠礼
		gTitle.SetColor(0x15718aff);
		RgTexture gBowBg=RgCreator.CreateTexture(gbgBg.tf,"externalNGUI/Textures/pro_exchange02","pro_exchange02",-13,-13,gbgBg.Depth+1);//pink bow
		gBowBg.SetWH(430,360);
		RgSprite gWGiftBg=RgCreator.CreateSprite(gBowBg.tf,"internalNGUI/Atlas/Base5/Base5","draw_tcd",0,0,gBowBg.Depth+1);
		// The light effect is kept in a local so the close handler can remove it with the panel.
		Effect giftEffect=EffectMgr.inst.AddEffect(new Vector3(0,0),EffectType.SceneEffect,"gift_light",0);
		obdelin.CONFIG_ITEM giftData=TableMgr.inst.GetItemData(int.Parse(Dt.inst.dMgCoffeers.Split(',')[2]));
		RgSprite gicstarbg=RgCreator.CreateSprite(gWGiftBg.tf,"externalNGUI/Atlas/Item/Item","itembg"+giftData.lvl,0,0,gWGiftBg.Depth+1);//iconbg
		RgLabel gName=RgCreator.CreateText(gicstarbg.tf,MultiLanguage.inst.Format(giftData.name),0,80,gicstarbg.Depth+1,25);//礼物名
		gName.SetColor(0xa5683bff);
		gName.SetOutline(Color.white);
		RgSprite gIcon=RgCreator.CreateSprite(gicstarbg.tf,"externalNGUI/Atlas/Item/Item"+giftData.iconteam,giftData.icon,0,0,gicstarbg.Depth+1);
		gIcon.SetScale(0.8f);
		for(int i=0;i<6;i++){
			RgSprite gIconStarBg=RgCreator.CreateSprite(gicstarbg.tf,"internalNGUI/Atlas/Base2/Base2","choose_card09",-50+i*20,45,gicstarbg.Depth+2);
			RgSprite gIconStar=RgCreator.CreateSprite(gIconStarBg.tf,"internalNGUI/Atlas/Base2/Base2","choose_card07",0,0,gIconStarBg.Depth+1);
			gIconStar.active=false;
			if(i<int.Parse(giftData.star)){
				gIconStar.active=true;
			}
		}
		RgSprite gDescriptBg=RgCreator.CreateSprite(gbgBg.tf,"internalNGUI/Atlas/Base5/Base5","coffee_07",-13,-220,gbgBg.Depth+5);
		RgLabel gDescript=RgCreator.CreateText(gDescriptBg.tf,"开心的少女给予的回礼！",0,-5,gDescriptBg.Depth+1,30,UIWidget.Pivot.Center);//礼物描述
		gDescript.SpacingX = 5;
		gDescript.SetColor(0x7a3613ff);
		gClose.GetEventLis(true,false,true).onClick+=delegate(GameObject _go){
			if(giftEffect!=null){
				giftEffect.RemoveEffect(0);
			}
			mGiftCont= UtilG.Destroy(mGiftCont);
		};
	}
	#endregion
	public override void CloseWin(GameObject go){
		// Stops updates and shaking and destroys the screen. It then tells the first built
		// building whose data id is 200001 to play a random animation, and asks UMain to drop this
		// window.
		base.CloseWin(go);
		Dispose();
		mCont=UtilG.Destroy(mCont);
		foreach (var kv in UMain.mr.newBoard.mDicHadBuild) {
			if(kv.Value.mData.id == 200001){
				kv.Value.RandomAnAnime();
				break;
			}
		}
		mRt.RemoveWinCoffee();
	}
	#region 特殊逻辑 感觉不同动作
	/// <summary>
	/// 感情切换
	/// </summary>
	/// <param name="isHappy">If set to <c>true</c> is happy.</param>
	public IEnumerator ChangeFeels(bool isHappy=false){
		// Picks an expression from entries 1, 2 and 4 of the actor's comma-separated feeldesc, so
		// it needs at least five entries; happy always takes entry 4, otherwise one of the three
		// is chosen at random, since Range's int upper bound is exclusive.
		if(mEyeTask!=null){
			TalkMgr.inst.StopWinkTask(mEyeTask);
		}
		obdelin.CONFIG_ACTER actorData = TalkMgr.inst.GetTalkActorData(int.Parse(mGirlList[mGirlIndex].mClothesData.acter));
		obdelin.CONFIG_BROW browData=null;
		string[] feelIds=null;
		feelIds=new string[3]{actorData.feeldesc.Split(',')[1],actorData.feeldesc.Split(',')[2],actorData.feeldesc.Split(',')[4]};
		int faceID;if(isHappy){
			faceID=int.Parse(feelIds[2]);
		}else{
			faceID=int.Parse(feelIds[UnityEngine.Random.Range(0,feelIds.Length)]);
		}
		browData=TalkMgr.inst.GetBrowData(faceID);
		// The voice clip plays only when the actor has one set.
		if(!string.IsNullOrEmpty(actorData.vhappy)){
			Sound.instance.PlaySoundPeiYin("internalSound/PeiYin/"+actorData.vhappy);
		}
		// The face atlas path comes from the standing sprite's name: a sprite called name_stand
		// gives ActorTalk/name/name.
		string atlasName=mNpc.mUISprite.spriteName.Replace("_stand",string.Empty);
		string path="ActorTalk/"+atlasName+"/"+atlasName;
		// The mouth is replaced only if one exists, while a new eye is always created.
		if(mNpcMouth!=null){
			mNpcMouth=UtilG.Destroy(mNpcMouth);
			mNpcMouth=TalkMgr.inst.GetFace(mNpc,path,browData.mouth,browData.flipm,browData.positionm);
		}
		if(mNpcEye!=null){
			mNpcEye=UtilG.Destroy(mNpcEye);
		}
		mNpcEye=TalkMgr.inst.GetFace(mNpc,path,browData.eye,browData.flipe,browData.positione);
		// The actor's blinking eyes are removed so they don't cover the new expression; after the
		// wait, StartEyeTask brings the blinking back.
		if(TalkMgr.inst.mWinkEyes.ContainsKey(int.Parse(mGirlList[mGirlIndex].mClothesData.acter))){
			TalkMgr.inst.mWinkEyes[int.Parse(mGirlList[mGirlIndex].mClothesData.acter)].RemoveEyeSprite();
		}
		TalkMgr.inst.mWinkEyes.Remove(int.Parse(mGirlList[mGirlIndex].mClothesData.acter));
		yield return new _Wait(2f);
		StartEyeTask();		
		yield return null;
	}
	/// <summary>
	/// 开始眨眼睛
	/// </summary>
	public void StartEyeTask(){
		// Drops the static expression eye and restarts blinking with the actor's open and close
		// sprites; without an expression eye it does nothing.
		if(mNpcEye!=null){
			mNpcEye=UtilG.Destroy(mNpcEye);
			obdelin.CONFIG_ACTER actorData = TalkMgr.inst.GetTalkActorData(int.Parse(mGirlList[mGirlIndex].mClothesData.acter));
			mEyeTask=TalkMgr.inst.StartWink(mNpc,actorData.open,actorData.close,int.Parse(mGirlList[mGirlIndex].mClothesData.acter),0,false);
		}	
	}
	#endregion
	
	#region 基本窗口
	public RgSprite ShowDormConfirm(RgContainer _parentcont,string _title,string _msg=""){
		// Replaces any earlier dialog, builds a titled frame with an optional message, and returns
		// the inner sprite for the caller to fill.
		tWinContcw=UtilG.Destroy(tWinContcw);
		tWinContcw= RgCreator.CreateContainer(_parentcont,"tWinCont",0,0);
		tWinContcw.SetPanel().depth=30;
		UtilUI.CreateCoverLayer(tWinContcw,255,0.1f);
		RgTexture showBg=RgCreator.CreateTexture(tWinContcw,"externalNGUI/Textures/dorm_showbg","dorm_showbg",0,0);//背景框
		
		RgLabel Tit=RgCreator.CreateText(showBg.tf,_title,0,174,showBg.Depth+1,28);
		Tit.SetColor(0xAC6F6EFF);	
		Tit.SpacingX = 2;
		RgSprite ConfirmClose=RgCreator.CreateSprite(showBg.tf,"internalNGUI/Atlas/Base5/Base5","dorm_61",315,167,showBg.Depth+1);//title close
		ConfirmClose.GetEventLis(true,false,true).onClick+=delegate(GameObject _go){tWinContcw=UtilG.Destroy(tWinContcw);
			// The level-up talk group plays only on the first close after Dt.inst.dShowLvUpTalk is
			// set, because the flag is cleared here.
			if(Dt.inst.dShowLvUpTalk){
				TalkMgr.inst.AddTalkGroups(1858,-1,false);
				Dt.inst.dShowLvUpTalk=false;
			}
		};
		// The default empty message still creates a label; only null skips it.
		if(_msg!=null){
			RgLabel tMsgLab=RgCreator.CreateText(showBg.tf,_msg,0,80,showBg.Depth+3,40,UIWidget.Pivot.Center);
			tMsgLab.SetColor(0xf26693ff);
			tMsgLab.SetOutline(uint.MaxValue);
		}
		RgSprite limitSpri=RgCreator.CreateSprite(showBg.tf,"internalNGUI/Atlas/Base5/Base5","dorm_63",-10,-15,showBg.Depth+1);
		limitSpri.SetStyle(UIBasicSprite.Type.Sliced);
		limitSpri.SetWH(620,300);
		RgSprite limitSpri2=RgCreator.CreateSprite(limitSpri.tf,"internalNGUI/Atlas/Base5/Base5","dorm_62",0,0,limitSpri.Depth+1);
		limitSpri2.SetStyle(UIBasicSprite.Type.Sliced);
		limitSpri2.SetWH(600,280);
		return limitSpri2;
	}
	#endregion
	#region 星级
	private RgSprite GetClothBadge(Transform cont,int clothID,float x,float y,int depth,bool isPivotCent=false){
		obdelin.CONFIG_CLOTHES mClothesData = TableMgr.inst.GetClothesData(clothID);//服装表
		int lv=mClothesData.lvl;
		// The sprite name is the level appended to a fixed prefix, so level 3 gives clothbadge03.
		string spriteName="clothbadge0"+lv;
		RgSprite badge=RgCreator.CreateSprite(cont,"internalNGUI/Atlas/Base2/Base2",spriteName,x,y,depth);
		// Centered callers get a level-dependent shift to the left: 30 for level 1, 22 for levels
		// 2 and 3, 10 for levels 4 and 5, and none otherwise.
		if(isPivotCent){
			switch(lv){
			case 1:
				badge.X -= 30;
				break;
			case 2:
				badge.X -= 22;
				break;
			case 3:
				badge.X -= 22;
				break;
			case 4:
				badge.X -= 10;
				break;
			case 5:
				badge.X -= 10;
				break;
			default:
				break;
			}
		}
		return badge;
	}
	#endregion
	
	#region 组件内方法
	private void Dispose(){
		// Unregisters Tick so the dialogue iterator stops advancing after close.
		UnRegisterUpdate(new RgMono.DeleUpdate(Tick));
		if(mShakeTask!=null){
			TaskManager.inst.StopTask(mShakeTask);mShakeTask=null;
		}
	}
	public void Tick(){
		// Advances the current dialogue iterator one step per update and drops it once it
		// finishes; because UpdateTalk replaces mRun, a new line abandons the previous one
		// together with its callback.
		if(mRun!=null){
			if (!mRun.MoveNext())mRun=null;
		}
	}
	private void UpdateTalk(string msg,MDele.MCallback _dele=null){
		
		// The first character is preloaded into mStr, so the first text shown after a step already
		// holds two characters: "abc" shows "ab", then "abc", then ends.
		mMessageArray=msg.ToCharArray();
		mIndex=0;
		tTalkMsg.Text=String.Empty;
		mStr=mMessageArray[mIndex].ToString();	
		mRun=DoRun(_dele);
	}
	private IEnumerator DoRun(MDele.MCallback _dele=null){
		Debug.Log("talk::::::::::::::::::::::::");
		while(true){
			
			// tempTime starts at a tenth of a frame time, so one subtraction normally makes it
			// negative and this waits a single step; with the closing yield, each character costs
			// about two Tick calls.
			float tempTime=UnityEngine.Time.deltaTime/10;while (tempTime >= 0){tempTime -= UnityEngine.Time.deltaTime;yield return null;}
			mIndex++;
			// Past the last character: a dish line triggers UpdateFullness, the bubble fades and
			// hides, and then the callback runs.
			if( mMessageArray.Length <= mIndex ){
				if(mHasFood&&!mLastTalk){
					UpdateFullness();
				}
				mIndex=0;
				if( tNpcTalkBg != null &&  tNpcTalkBg.go != null && tNpcTalkBg.go.transform != null){
					TweenColor tween= tNpcTalkBg.SetTweenTowardAlpha(0.1f,0.5f,UITweener.Style.Once);
					// Alpha is reset after hiding so the bubble is opaque the next time it is
					// shown.
					EventDelegate.Add(tween.onFinished,()=>{tNpcTalkBg.active=false;tNpcTalkBg.SetAlpha(255);});
				}
				yield return new _Wait(0.5f);
				if(_dele!=null){
					_dele();
				}
				yield break;
				}
			float percent=((float)mIndex / mMessageArray.Length) * 100;
			mStr += mMessageArray[mIndex].ToString();
			if(tTalkMsg!=null){
				tTalkMsg.Text=mStr;
			}
			tempTime= UnityEngine.Time.deltaTime/10;
			yield return null;
		}
	}
	#endregion
	
	
	/// <summary>
	/// Per-girl record for the picker: server values copied from Dt.inst.dMgCoffee.fs, plus the
	/// table records and the head widgets built in AddGirls.
	/// </summary>
	public class SelectGirls{
		public int mClothId;
		public int mQLevel;//亲密度等阶
		public int mCardID;
		public int mFullNum;
		public int flv;
		public int clv;
		public string mCurQ;//亲密度数值
		public float mQPercent;//亲密度百分比
		public RgSprite mHeadBg;//头像背景
		public RgSprite mSelectBg;//选中背景
		public obdelin.CONFIG_CLOTHES mClothesData;//衣服配置
		public obdelin.CONFIG_MAGICGIRL mMagicGirlData;//卡牌配置
	}
}}
