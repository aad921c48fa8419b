/*
 * Holds every config table in one shared TableMgr and offers lookups by id on some of them. All
 * tables are read in the constructor, so the first access to inst does every read at once, and
 * later accesses reuse the loaded lists. Each table file is found from the name of its array type
 * and parsed with protobuf-net into the matching CONFIG_X_ARRAY, whose items list the lookups
 * search.
 */
using System.IO;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Every config table, loaded once on creation from Resources/Config/CONFIG_X.bytes (a protobuf CONFIG_X_ARRAY).
    /// </summary>
    public class TableMgr
    {
        private static TableMgr mInstance;
        public static TableMgr inst { get { if (mInstance == null) mInstance = new TableMgr(); return mInstance; } }

        public CONFIG_COORDINATE_ARRAY CoordinateArray;
        public CONFIG_BROW_ARRAY BrowArray;
        public CONFIG_BUFF_ARRAY BuffArray;
        public CONFIG_BUILD_ARRAY BuildArray;
        public CONFIG_CLOTHES_ARRAY ClothesArray;
        public CONFIG_DORM_ARRAY DormArray;
        public CONFIG_ENTRUST_ARRAY EntrustArray;
        public CONFIG_FIELD_ARRAY FieldArray;
        public CONFIG_GIRLINFO_ARRAY GirlInfoArray;
        public CONFIG_ITEM_ARRAY ItemArray;
        public CONFIG_MAGICGIRL_ARRAY MagicGirlArray;
        public CONFIG_MAZEGRID_ARRAY MazeGridArray;
        public CONFIG_MAZELOG_ARRAY MazeLogArray;
        public CONFIG_MONSTER_ARRAY MonsterArray;
        public CONFIG_NATURE_ARRAY NatureArray;
        public CONFIG_RANK_ARRAY RankArray;
        public CONFIG_SKILL_ARRAY SkillArray;
        /// <summary>
        /// The type is CONFIG_ACTER_ARRAY, so the file is CONFIG_ACTER even though the field is
        /// called TalkActorArray.
        /// </summary>
        public CONFIG_ACTER_ARRAY TalkActorArray;
        public CONFIG_TALKUNIT_ARRAY TalkUnitArray;
        public CONFIG_TRAIN_ARRAY TrainArray;
        public CONFIG_TREES_ARRAY TreesArray;

        public TableMgr()
        {
            CoordinateArray = Load<CONFIG_COORDINATE_ARRAY>();
            BrowArray = Load<CONFIG_BROW_ARRAY>();
            BuffArray = Load<CONFIG_BUFF_ARRAY>();
            BuildArray = Load<CONFIG_BUILD_ARRAY>();
            ClothesArray = Load<CONFIG_CLOTHES_ARRAY>();
            DormArray = Load<CONFIG_DORM_ARRAY>();
            EntrustArray = Load<CONFIG_ENTRUST_ARRAY>();
            FieldArray = Load<CONFIG_FIELD_ARRAY>();
            GirlInfoArray = Load<CONFIG_GIRLINFO_ARRAY>();
            ItemArray = Load<CONFIG_ITEM_ARRAY>();
            MagicGirlArray = Load<CONFIG_MAGICGIRL_ARRAY>();
            MazeGridArray = Load<CONFIG_MAZEGRID_ARRAY>();
            MazeLogArray = Load<CONFIG_MAZELOG_ARRAY>();
            MonsterArray = Load<CONFIG_MONSTER_ARRAY>();
            NatureArray = Load<CONFIG_NATURE_ARRAY>();
            RankArray = Load<CONFIG_RANK_ARRAY>();
            SkillArray = Load<CONFIG_SKILL_ARRAY>();
            TalkActorArray = Load<CONFIG_ACTER_ARRAY>();
            TalkUnitArray = Load<CONFIG_TALKUNIT_ARRAY>();
            TrainArray = Load<CONFIG_TRAIN_ARRAY>();
            TreesArray = Load<CONFIG_TREES_ARRAY>();
        }

        /// <summary>
        /// Reads the table T from Config/ under the name of its row class (CONFIG_X_ARRAY from Config/CONFIG_X).
        /// </summary>
        private T Load<T>()
        {
            // For example, CONFIG_BUFF_ARRAY becomes Config/CONFIG_BUFF. Replace removes every
            // occurrence of _ARRAY, not only the suffix.
            TextAsset asset = Resources.Load<TextAsset>("Config/" + typeof(T).Name.Replace("_ARRAY", string.Empty));
            // Reads the asset's bytes through a MemoryStream into a new T in a single pass.
            return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(asset.bytes));
        }

        // The lookups return null when no row has the id.
        public CONFIG_ACTER GetActorData(int id)
        {
            // Each lookup is a linear scan with List.Find, so its cost grows with the table size;
            // if ids repeat, the first matching row wins.
            return TalkActorArray.items.Find(d => d.ID == id);
        }

        public CONFIG_CLOTHES GetClothesData(int id)
        {
            return ClothesArray.items.Find(d => d.id == id);
        }

        public CONFIG_ITEM GetItemData(int id)
        {
            return ItemArray.items.Find(d => d.id == id);
        }

        public CONFIG_MAGICGIRL GetMagicGirlDataByID(int id)
        {
            // Matches on ID in upper case, as this row class names it, while the clothes, item and
            // train lookups use id.
            return MagicGirlArray.items.Find(d => d.ID == id);
        }

        public CONFIG_TRAIN GetTrainDataByID(int id)
        {
            return TrainArray.items.Find(d => d.id == id);
        }
    }
}
