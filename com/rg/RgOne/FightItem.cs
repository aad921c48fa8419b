/*
 * Wraps one item usable in battle. The constructor stores the id, count and kind, then searches
 * the item table by id. It fills midata for items and mrdata for resources, so the other field
 * stays null. mClick is not set here.
 */
namespace com.rg.RgOne 
{
    /// <summary>
    /// 一个战斗中可用的道具
    /// </summary>
    public class FightItem
    {
        public int mid;//道具id
        public obdelin.CONFIG_ITEM midata;//道具数据
        public obdelin.CONFIG_ITEM mrdata;//回复道具数据
        public int mNum;//数量
        public UIEventListener mClick;//左侧战斗道具引用
        public bool mIsItem;//是否是道具还是资源Resource
        public FightItem (int id, int num, bool isItem)
        {
            mid = id;
            if (isItem)            //1：道具
                GetItemDataById ();
            else
                GetResourceDataByID ();
            mNum = num;
            mIsItem = isItem;
        }

        /// <summary>
        /// 根据道具ID获取道具数据
        /// </summary>
        public void GetItemDataById ()
        {
            foreach (obdelin.CONFIG_ITEM data in TableMgr.inst.ItemArray.items)
            {
                if (data.id == mid)
                {
                    midata = data;
                    break;
                }
            }
        }

        /// <summary>
        /// This is the same linear search over the item table as GetItemDataById, but the match
        /// goes into mrdata. If no row has this id, mrdata stays null.
        /// </summary>
        public void GetResourceDataByID ()
        {
            foreach (obdelin.CONFIG_ITEM data in TableMgr.inst.ItemArray.items)
            {
                if (data.id == mid)
                {
                    mrdata = data;
                    break;
                }
            }
        }
    }
}
