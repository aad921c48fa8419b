namespace com.rg.RgOne
{
    /// <summary>
    /// An item card of the team screen: in the item list (isSelected false, mBg in mItemsCont; a click puts
    /// one up) or among the chosen items (isSelected true, mIcon in mTeamCont; a click takes one down).
    /// mBattleData.mNum is the count on the card.
    /// </summary>
    public class ItemForBattle
    {
        public int mid;
        public FightItem mBattleData;
        public RgSprite mBg;
        public RgSprite mIcon;
        private RgLabel mNumText;

        public ItemForBattle(int index, UWinBattle win, bool isSelected, int id, int num)
        {
            mid = id;
            mBattleData = new FightItem(id, num, true);
            string tAtlas = "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam;
            RgSprite tCard;
            if (isSelected)
            {
                mIcon = RgCreator.CreateSprite(win.mTeamCont, tAtlas, mBattleData.midata.icon, -65 + (index % 3) * 65, 110 - (index / 3) * 70, win.mTeamCont.Depth + 2, UIWidget.Pivot.Center);
                tCard = mIcon;
            }
            else
            {
                mBg = RgCreator.CreateSprite(win.mItemsCont, "internalNGUI/Atlas/Base5/Base5", "g5_3", -165 + (index % 4) * 110, 55 - (index / 4) * 110, win.mItemsCont.Depth + 1, UIWidget.Pivot.Center);
                RgCreator.CreateSprite(mBg.tf, tAtlas, mBattleData.midata.icon, 0, 0, mBg.Depth + 1, UIWidget.Pivot.Center);
                tCard = mBg;
            }
            mNumText = RgCreator.CreateText(tCard.tf, num.ToString(), 40, -35, tCard.Depth + 2, 20, UIWidget.Pivot.Right);
            UIEventListener tLis = tCard.GetEventLis(true);
            tLis.parameter = this;
            if (isSelected)
                tLis.onClick += win.GetItemDown;
            else
                tLis.onClick += win.PutItemUp;
        }

        public void RefreshNum()
        {
            mNumText.Text = mBattleData.mNum.ToString();
        }
    }
}
