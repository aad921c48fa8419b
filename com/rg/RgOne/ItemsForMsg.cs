/*
 * Builds one row of the battle item list under uWinBattle.mItemBg: a background, an icon and a
 * count, plus a hidden description bubble to the right. Rows are spaced 110 apart upward from y
 * -170, so id 2 sits at 50. Clicking a row toggles its bubble. UWinBattle's mCurShowingItemID and
 * mCurShowingDesc keep at most one bubble open across the rows.
 */
using System;
using UnityEngine;

namespace com.rg.RgOne 
{
    public class ItemsForMsg
    {
        public RgSprite mDescBg;

        public ItemsForMsg (int id, FightItem item, UWinBattle uWinBattle)
        {
            RgSprite mBtnItemBg = RgCreator.CreateSprite (uWinBattle.mItemBg.tf, "internalNGUI/Atlas/Base2/Base2", "battle2_itembg", 0, -170 + id * 110, uWinBattle.mItemBg.Depth + 1, UIWidget.Pivot.Center);
            // The bubble is a sliced sprite, 110 by 80, pivoted on its left edge 65 to the right
            // of the icon, and its text wraps at 100 wide. Only midata is read, so the item must
            // carry item data rather than resource data.
            mDescBg = RgCreator.CreateSprite (mBtnItemBg.tf, "internalNGUI/Atlas/Base/Base", "binfo_msgbg", 65, 0, mBtnItemBg.Depth + 1, UIWidget.Pivot.Left);
            mDescBg.SetStyle (UIBasicSprite.Type.Sliced);
            mDescBg.SetWH (110, 80);
            RgLabel desc = RgCreator.CreateText (mDescBg.tf, item.midata.desc, 8, 30, mDescBg.Depth + 1, 18, UIWidget.Pivot.TopLeft);
            desc.SetColor (Color.black);
            desc.SetMaxWidth (100);
            desc.SpacingX = 1;
            desc.SpacingY = 3;
            RgSprite sanjiao = RgCreator.CreateSprite (mDescBg.tf, "internalNGUI/Atlas/Base/Base", "binfo_sanjiao", -7, 0, mDescBg.Depth + 1, UIWidget.Pivot.Center);
            // The x scale of -1 mirrors the triangle sprite, which sits at the bubble's left edge.
            sanjiao.SetScale (new Vector3 (-1, 1, 1));
            RgSprite mBtnItemHd = RgCreator.CreateSprite (mBtnItemBg.tf, "externalNGUI/Atlas/Item/Item" + item.midata.iconteam, item.midata.icon, 0, 0, mBtnItemBg.Depth + 1, UIWidget.Pivot.Center);
            mBtnItemHd.SetScale (0.8f);
            RgLabel mNumText = RgCreator.CreateText (mBtnItemBg.tf, item.mNum.ToString (), 40, -35, mBtnItemBg.Depth + 2, 20, UIWidget.Pivot.Right);
            mNumText.SetColor (Color.black);

            mDescBg.active = false;
            UIEventListener tClick = mBtnItemBg.GetEventLis (false);//点击事件
            // mCurShowingItemID is -1 when no bubble is open. Clicking another item hides the
            // bubble that was open before and shows its own.
            tClick.onClick += delegate(GameObject go)
            {
                if (uWinBattle.mCurShowingItemID == -1)            //没有出现过
                {
                    uWinBattle.mCurShowingItemID = id;                   //出现过
                    mDescBg.active = true;
                    uWinBattle.mCurShowingDesc = mDescBg;
                }
                else if (uWinBattle.mCurShowingItemID == id)          //出现过,点击的是同一个
                {
                    mDescBg.active = false;
                    uWinBattle.mCurShowingItemID = -1;
                }
                else
                {
                    // mCurShowingDesc is set whenever a bubble opens, so here it still refers to
                    // the other row's bubble.
                    uWinBattle.mCurShowingDesc.active = false;
                    mDescBg.active = true;                         //出现过
                    uWinBattle.mCurShowingItemID = id;
                    uWinBattle.mCurShowingDesc = mDescBg;
                }
            };
        }


    }
}
