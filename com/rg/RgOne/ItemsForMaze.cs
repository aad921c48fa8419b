/*
 * Builds the on-screen cell for one item in the in-run battle bag, wrapping a FightItem together
 * with its NGUI sprites and labels. Each of the three constructors picks a parent mask, a grid
 * position and a click handler on UWinBattle. Event rewards and victory loot call
 * PutEventItemInBag, and clickable bag cells call GetBagItemToEvent. The click parameter is mKey,
 * which lets the handler tell cells apart. Cells with a count of zero stop once the data is
 * stored, leaving tCont and the sprites null.
 */
using UnityEngine;

namespace com.rg.RgOne 
{
    /// <summary>
    /// 局内战斗背包里的物体
    /// </summary>
    public class ItemsForMaze
    {
        //靠道具id查找对应的道具数据
        public FightItem mBattleData;
        //本身的容器
        public RgContainer tCont;
        //对应每格的背景
        public RgSprite tItemBg;
        //靠道具的id来查找图标
        public RgSprite tItemHd;
        //右下角的数量标签
        public RgLabel mNum_Txt;
        //点击的引用
        public UIEventListener uClick;
        //点击对齐key
        public string mKey;
        //判断当前是否已经打完战斗
        public bool mIsBattleEnd;
        /// <summary>
        /// Builds a cell for an event reward, with mIsBattleEnd set to false. The cell sits in a
        /// single row under the house event mask and scrolls with mHouseEventScroll.
        /// </summary>
        public ItemsForMaze (int id, UWinBattle uWinBattle, RDRewards.Ks netdata, string key)
        {
            // A t of 1 marks a resource, so the FightItem reads mrdata; any other t is treated as
            // an item.
            if (netdata.t == 1)
            {
                mBattleData = new FightItem (netdata.i, netdata.n, false);
            }
            else
            {
                mBattleData = new FightItem (netdata.i, netdata.n, true);
            }
            mKey = key;
            mIsBattleEnd = false;
            // Cells sit 115 apart starting from x = -280: id 3 gives -280 + 345 = 65.
            tCont = RgCreator.CreateContainer (uWinBattle.mHouseEventMask, "tCont", -280 + id * 115, 0, uWinBattle.mHouseEventMask.Depth + 1);
            tItemBg = RgCreator.CreateSprite (tCont, "internalNGUI/Atlas/Base5/Base5", "g5_3", 0, 0, tCont.Depth + 1, UIWidget.Pivot.Center);
            if (mBattleData.mIsItem == true)//1：道具
            {
                // Item icons are raised by 13 and shrunk to 0.7 to leave room for the name label
                // at y -45. Resource icons stay centred at full size.
                tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam, mBattleData.midata.icon.ToString (), 0, 13, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                tItemHd.SetScale (0.7f);
                RgLabel text = RgCreator.CreateText (tItemBg.tf, MultiLanguage.inst.Format (mBattleData.midata.name), 0, -45, tItemBg.Depth + 1, 16, UIWidget.Pivot.Center);
                text.SetColor (0x677272FFU);//顶部的文字的颜色
            }
            else
            {
                tItemHd = RgCreator.CreateSprite ((tItemBg.tf), "externalNGUI/Atlas/Item/Item" + mBattleData.mrdata.iconteam, mBattleData.mrdata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                RgLabel text = RgCreator.CreateText (tItemBg.tf, MultiLanguage.inst.Format (mBattleData.mrdata.name), 0, -45, tItemBg.Depth + 1, 16, UIWidget.Pivot.Center);
                text.SetColor (0x677272FFU);
            }
            // The count label is drawn two depths above the background, so it stays over the icon,
            // which is one depth above.
            mNum_Txt = RgCreator.CreateText (tItemBg.tf, mBattleData.mNum.ToString (), 35, -10, tItemBg.Depth + 2, 25, UIWidget.Pivot.Center);
            mNum_Txt.SetColor (Color.white);
            mNum_Txt.SetOutline (0xA7805CFFU, 2, 2);
            // The listener's parameter carries mKey, which is how PutEventItemInBag knows which
            // reward was clicked.
            uClick = tCont.GetEventLis (true);
            uClick.parameter = mKey;
            uClick.onClick += uWinBattle.PutEventItemInBag;
            tCont.SetDrag (uWinBattle.mHouseEventScroll);
        }

        /// <summary>
        /// 战斗胜利的物品
        /// </summary>
        /// <param name="id">0开始的从左到右</param>
        /// <param name="uWinBattle"></param>
        /// <param name="itemId"></param>
        /// <param name="itemNum"></param>
        /// <param name="isItem"></param>
        public ItemsForMaze (int id, UWinBattle uWinBattle, int itemId, int itemNum, bool isItem, string key)
        {
            // Builds a victory loot cell. mBattleData is built before the zero-count return, so an
            // empty slot still carries its data but has no visuals.
            mKey = key;
            mIsBattleEnd = true;//打完战斗
            mBattleData = new FightItem (itemId, itemNum, isItem);
            if (itemNum == 0)
                return;//道具数量为0，即无道具
            // Loot is laid out three per row, 125 apart across and 110 down per row: id 4 is
            // column 1, row 1, giving x = 0 and y = -55.
            tCont = RgCreator.CreateContainer (uWinBattle.mVicMask, "itemCont", -125 + (id % 3) * 125, 55 - 110 * (id / 3), uWinBattle.mVicMask.Depth + 2);
            tItemBg = RgCreator.CreateSprite (tCont, "internalNGUI/Atlas/Base5/Base5", "g5_8", 0, 0, tCont.Depth + 1, UIWidget.Pivot.Center);
            mNum_Txt = RgCreator.CreateText (tItemBg.tf, itemNum.ToString (), 45, -37, tItemBg.Depth + 2, 20, UIWidget.Pivot.Right);
            mNum_Txt.SetColor (0x008ED9FFU);
            uClick = tCont.GetEventLis (true);
            uClick.parameter = mKey;
            uClick.onClick += uWinBattle.PutEventItemInBag;
            if (isItem)//1：道具
            {
                tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam, mBattleData.midata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                tItemHd.SetScale (0.7f);
                // Draws one star sprite per point of the row's star value, 16 apart from x = -40,
                // so three stars land at -40, -24 and -8. A star value of zero or less draws none.
                for (int i = 0; i < UtilG.ConvertToInt32 (mBattleData.midata.star); i++)
                {
                    RgSprite starSprite = RgCreator.CreateSprite (tItemBg.tf, "internalNGUI/Atlas/Base2/Base2", "store_03", -40 + i * 16, 38, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                    starSprite.SetScale (0.8f);
                }
            }
            else
            {
                tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.mrdata.iconteam, mBattleData.mrdata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                for (int i = 0; i < UtilG.ConvertToInt32 (mBattleData.mrdata.star); i++)
                {
                    RgSprite starSprite = RgCreator.CreateSprite (tItemBg.tf, "internalNGUI/Atlas/Base2/Base2", "store_03", -40 + i * 16, 38, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                    starSprite.SetScale (0.8f);
                }
            }
            tCont.SetDrag (uWinBattle.mVicScroll);
        }
        /// <summary>
        /// 右边背包的物品
        /// is_show是否显示右边背包
        /// is_battle_end是否战斗已经结束
        /// </summary>
        /// <param name="key">key对应数据表的主键</param>
        public ItemsForMaze (int id, UWinBattle uWinBattle, FightItem battleData, bool isShow, bool isBattleEnd, string key)
        {
            // mBattleData refers to the caller's FightItem object, so the count shown is whatever
            // it holds when the cell is built.
            mBattleData = battleData;
            mKey = key;
            mIsBattleEnd = isBattleEnd;
            // isShow is checked before isBattleEnd, so a shown cell is always the right-hand bag,
            // whatever the battle phase.
            if (isShow)//右侧的背包
            {
                if (mBattleData.mNum == 0)
                    return;//数量为0
                // The right-hand bag is a five-column grid, 120 apart each way: id 7 is column 2,
                // row 1, giving x = 0 and y = 30.
                tCont = RgCreator.CreateContainer (uWinBattle.mBagItemMask, "mItemCont", -240 + (id % 5) * 120, 150 - 120 * (id / 5), uWinBattle.mBagItemMask.Depth + 2);
                RgSprite btnItembg = RgCreator.CreateSprite (tCont, "internalNGUI/Atlas/Base5/Base5", "maze_bbd", 0, 0, tCont.Depth + 1, UIWidget.Pivot.Center);
                if (mBattleData.mIsItem)//1：道具
                {
                    tItemHd = RgCreator.CreateSprite (btnItembg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam, mBattleData.midata.icon, 0, 10, btnItembg.Depth + 1, UIWidget.Pivot.Center);
                    tItemHd.SetScale (0.5f);
                }
                else
                {
                    tItemHd = RgCreator.CreateSprite (btnItembg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.mrdata.iconteam, mBattleData.mrdata.icon, 0, 0, btnItembg.Depth + 1, UIWidget.Pivot.Center);
                }
                // This branch attaches no click listener and keeps the count label in a local, so
                // tItemBg, mNum_Txt and uClick remain null for shown cells.
                RgLabel tNumText = RgCreator.CreateText (btnItembg.tf, mBattleData.mNum.ToString (), 33, -44, btnItembg.Depth + 2, 20, UIWidget.Pivot.Right);
                tCont.SetDrag (uWinBattle.mBagShowScrollView);
            }
            else if (isBattleEnd)//战斗已经结束
            {
                if (mBattleData.mNum == 0)
                    return;//道具数量为0，即无道具
                // After battle, the bag uses the same three-column grid as the victory loot, but
                // under mBagMask, and clicks go to GetBagItemToEvent.
                tCont = RgCreator.CreateContainer (uWinBattle.mBagMask, "itemCont", -125 + (id % 3) * 125, 55 - 110 * (id / 3), uWinBattle.mBagMask.Depth + 2);
                tItemBg = RgCreator.CreateSprite (tCont, "internalNGUI/Atlas/Base5/Base5", "g5_8", 0, 0, tCont.Depth + 1, UIWidget.Pivot.Center);
                mNum_Txt = RgCreator.CreateText (tItemBg.tf, mBattleData.mNum.ToString (), 45, -37, tItemBg.Depth + 2, 20, UIWidget.Pivot.Right);
                mNum_Txt.SetColor (0x008ED9FFU);
                uClick = tCont.GetEventLis (true);
                uClick.parameter = mKey;
                uClick.onClick += uWinBattle.GetBagItemToEvent;
                if (mBattleData.mIsItem)//1：道具
                {
                    tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam, mBattleData.midata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                    tItemHd.SetScale (0.7f);
                    for (int i = 0; i < UtilG.ConvertToInt32 (mBattleData.midata.star); i++)
                    {
                        RgSprite starSprite = RgCreator.CreateSprite (tItemBg.tf, "internalNGUI/Atlas/Base2/Base2", "store_03", -40 + i * 16, 38, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                        starSprite.SetScale (0.8f);
                    }
                }
                else
                {
                    tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.mrdata.iconteam, mBattleData.mrdata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                    for (int i = 0; i < UtilG.ConvertToInt32 (mBattleData.mrdata.star); i++)
                    {
                        RgSprite starSprite = RgCreator.CreateSprite (tItemBg.tf, "internalNGUI/Atlas/Base2/Base2", "store_03", -40 + i * 16, 38, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                        starSprite.SetScale (0.8f);
                    }
                }
                tCont.SetDrag (uWinBattle.mBagScroll);
            }
            else//战斗未结束
            {
                if (mBattleData.mNum == 0)
                    return;//道具数量为0，即无道具
                // During battle, cells form a single row 110 apart from x = -290 under the house
                // bag mask: id 2 sits at -70.
                tCont = RgCreator.CreateContainer (uWinBattle.mHouseBagMask, "tCont", -290 + id * 110, 0, uWinBattle.mHouseBagMask.Depth + 1);
                tItemBg = RgCreator.CreateSprite (tCont, "internalNGUI/Atlas/Base3/Base3", "fight_03", 0, 0, tCont.Depth + 1, UIWidget.Pivot.Center);
                if (mBattleData.mIsItem)//1：道具
                {
                    tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.midata.iconteam, mBattleData.midata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                    tItemHd.SetScale (0.7f);
                }
                else
                {
                    tItemHd = RgCreator.CreateSprite (tItemBg.tf, "externalNGUI/Atlas/Item/Item" + mBattleData.mrdata.iconteam, mBattleData.mrdata.icon.ToString (), 0, 0, tItemBg.Depth + 1, UIWidget.Pivot.Center);
                }
                mNum_Txt = RgCreator.CreateText (tItemBg.tf, mBattleData.mNum.ToString (), 40, -35, tItemBg.Depth + 2, 20, UIWidget.Pivot.Right);
                // During battle the count is drawn with a white outline, and the cell scrolls with
                // mHouseBagScroll.
                mNum_Txt.SetColor (0xA7805CFFU);
                mNum_Txt.SetOutline (Color.white, 1, 1);
                uClick = tCont.GetEventLis (true);
                uClick.parameter = mKey;
                uClick.onClick += uWinBattle.GetBagItemToEvent;
                tCont.SetDrag (uWinBattle.mHouseBagScroll);
            }
        }
    }
}
