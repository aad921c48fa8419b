using System.Collections;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The UI root: loads the tables and the language, logs in, then opens the first play or the home board.
    /// Drives the tasks, the window updates and the battle every frame, and opens what the server's answers call for.
    /// </summary>
    public class UMain : MonoBehaviour
    {
        public static UMain mr;
        public NewBoard newBoard;
        public UHomeInfo uHomeInfo;
        public UWinBattle uWinBattle;
        public UWinCoffee uWinCoffee;
        public UWinDormitory uWinDormitory;
        public UWinFirstPlay uWinFirstPlay;
        public UWinFriendHome uWinFriendHome;

        void Start()
        {
            mr = this;
            _ = TableMgr.inst;
            _ = MultiLanguage.inst;
            RgNetwork.SendHttp(this, "login", "");
        }

        void Update()
        {
            TaskManager.inst.Update();
            RgMono.UpdateAll();
            BattleMgr.inst.Tick();
        }

        /// <summary>
        /// The server's answer, already copied into Dt.inst.
        /// </summary>
        public void OnHttp(string act, string key, int tag)
        {
            if (act == "login")
            {
                if (PlayerPrefs.GetInt("FIRSTPLAY_KEY", 0) == 0)
                {
                    uWinFirstPlay = new UWinFirstPlay();
                    uWinFirstPlay.Init(this);
                }
                else
                    ShowHome();
            }
            else if (act == "bdata")
                OpenBuild(newBoard.mDicHadBuild[Dt.inst.dBuild.b]);
            else if (key == "j1" || key == "k1" || key == "j14" || key == "k14" || key == "i12")
                uWinBattle.StartVS(key);
            else if (key == "j2" || key == "k2" || key == "j15" || key == "k15")
                uWinBattle.ShowBattleWin();
            else if (key == "i13")
                uWinFriendHome.BattleWon();
            else if (act == "mazehouse")
                uWinBattle.GetDropItem();
            else if (act == "mazestart")
                MazeMgr.inst.StartMaze();
            else if (act == "mazemove")
                uWinBattle.RefreshMazeMsg();
            else if (key == "n5")
                uWinCoffee.CreateFood();
            else if (key == "f9")
                uWinDormitory.ChooseGirl(tag);
            else if (act == "dormgift")
            {
                int tLevel = uWinDormitory.magicGirlList[uWinDormitory.mSwitchIndex].heartLevel;
                uWinDormitory.UpdateHeartInfo();
                uWinDormitory.UpdateTalkInfo();
                if (Dt.inst.dDormReceive.b > tLevel)
                    uWinDormitory.HeartLevelAddition(Dt.inst.dDormReceive.b);
            }
        }

        public void ShowHome()
        {
            uHomeInfo = new UHomeInfo();
            newBoard = new NewBoard();
            newBoard.Init(this);
        }

        /// <summary>
        /// Opens the window of a building (bdata answer); the bakery only reports the bread the server added.
        /// </summary>
        private void OpenBuild(Build _build)
        {
            switch (_build.mData.id)
            {
                case 200001:
                    uWinCoffee = new UWinCoffee();
                    uWinCoffee.Init(this);
                    break;
                case 200002:
                    uWinDormitory = new UWinDormitory();
                    uWinDormitory.Init(this);
                    break;
                case 300001:
                    uWinBattle = new UWinBattle();
                    uWinBattle.Init(this);
                    uWinBattle.ShowMakeTeam();
                    break;
                case 300004:
                    UWinTool.ShowTextPrompt(this, "面包 +" + Dt.inst.dRewards.ks[0].n);
                    return;
            }
            newBoard.CantInputForUI();
        }

        public void RemoveWinBattle()
        {
            uWinBattle = null;
            newBoard.CanInputForUI();
        }

        public void RemoveWinCoffee()
        {
            uWinCoffee = null;
            newBoard.CanInputForUI();
        }

        public void RemoveWinDormitory()
        {
            uWinDormitory = null;
            newBoard.CanInputForUI();
        }

        /// <summary>
        /// Shakes the UI root for t seconds.
        /// </summary>
        public void ShakeCam(float t)
        {
            TaskManager.inst.RunSimpleTask(Shake(t));
        }

        private IEnumerator Shake(float t)
        {
            for (; t > 0; t -= Time.deltaTime)
            {
                transform.localPosition = new Vector3(UnityEngine.Random.Range(-8f, 8f), UnityEngine.Random.Range(-8f, 8f)) * transform.localScale.x;// 8 pixels
                yield return null;
            }
            transform.localPosition = new Vector3(0, 0);
        }

        /// <summary>
        /// The dormitory's staff: its girl list.
        /// </summary>
        public void UpdateWinDormStaff()
        {
            uWinDormitory.GetInDorm();
        }

        /// <summary>
        /// The room girl's intensify: her bonus panel.
        /// </summary>
        public void UpdateWinDormIntensify()
        {
            uWinDormitory.ShowHeart();
        }
    }
}
