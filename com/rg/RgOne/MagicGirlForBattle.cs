using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// A girl card of the team screen: in the list (isSelected false, mBg in mGirlsCont; a click puts her
    /// up) or in team slot index (isSelected true, mClothTex in mTeamCont; a click takes her down). A slot
    /// made with netdata null is empty: it has no mClothTex. mFette is the pair mark: on a team slot always, in the
    /// slot's colour (or her partner's slot's, UWinBattle.Tick), on a listed girl while her partner is up;
    /// mFetteID is the partner's id (first field of fette).
    /// </summary>
    public class MagicGirlForBattle
    {
        // The pair-mark colour of each team slot, as in UWinBattle.RemoveGirlFromSelect.
        private static readonly string[] FETTE_SPRITES = { "battle_rh", "battle_oh", "battle_ph", "battle_bh", "battle_yh" };

        public RDChoose.Gs mNetdata;
        public MagicGirlsForFight mBattleData;
        public int mFetteID;
        public RgSprite mBg;
        public RgTexture mClothTex;
        public RgSprite mFette;
        private RgLabel mMsg;

        public MagicGirlForBattle(int index, UWinBattle win, bool isSelected, RDChoose.Gs netdata, bool canClick, bool hasUE)
        {
            mNetdata = netdata;
            if (netdata == null)
                return;
            mBattleData = new MagicGirlsForFight(netdata);
            mFetteID = UtilG.ConvertToInt32(mBattleData.mdata.fette.Split(',')[0]);
            string tHead = mBattleData.mcdata.head;
            RgView tCard;
            if (isSelected)
            {
                mClothTex = RgCreator.CreateTexture(win.mTeamCont, "externalNGUI/Textures/MagicHead/" + tHead, tHead, -300 + index * 150, 180, win.mTeamCont.Depth + 2, UIWidget.Pivot.Center, false);
                mFette = RgCreator.CreateSprite(mClothTex.tf, "internalNGUI/Atlas/Base3/Base3", FETTE_SPRITES[index], 40, 40, mClothTex.Depth + 1);
                if (hasUE)
                    UtilUI.WinScaleEffect2(null, mClothTex);
                tCard = mClothTex;
            }
            else
            {
                mBg = RgCreator.CreateSprite(win.mGirlsCont, "internalNGUI/Atlas/Base2/Base2", "battle2_cardbot", -230 + (index % 5) * 115, 60 - (index / 5) * 110, win.mGirlsCont.Depth + 1, UIWidget.Pivot.Center);
                RgCreator.CreateTexture(mBg.tf, "externalNGUI/Textures/MagicHead/" + tHead, tHead, 0, 0, mBg.Depth + 1, UIWidget.Pivot.Center, false);
                mFette = RgCreator.CreateSprite(mBg.tf, "internalNGUI/Atlas/Base3/Base3", FETTE_SPRITES[0], 40, 40, mBg.Depth + 2);
                mMsg = RgCreator.CreateText(mBg.tf, string.Empty, 0, -45, mBg.Depth + 2, 18);
                tCard = mBg;
            }
            mFette.active = isSelected;
            if (canClick)
            {
                UIEventListener tLis = tCard.GetEventLis(true);
                tLis.parameter = this;
                if (isSelected)
                    tLis.onClick += win.GetMagicGirlDown;
                else
                    tLis.onClick += win.PutMagicGirlUp;
            }
        }

        /// <summary>
        /// What the list card shows under the head (UWinBattle.mBattleHeadType): 1 attack, 2 health, else the level.
        /// </summary>
        public void ShowMsg(int headType)
        {
            switch (headType)
            {
                case 1:
                    mMsg.Text = "ATK " + Mathf.CeilToInt(mBattleData.mBaseAtk);
                    break;
                case 2:
                    mMsg.Text = "HP " + Mathf.CeilToInt(mBattleData.mBaseHp);
                    break;
                default:
                    mMsg.Text = "Lv." + mBattleData.lv;
                    break;
            }
        }
    }
}
