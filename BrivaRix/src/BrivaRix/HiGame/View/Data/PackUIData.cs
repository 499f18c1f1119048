/*
 * Data for the pack window: current gold, the current level, chapter and pack, the full pack,
 * chapter and level lists, and a PackStructureType value. CurrentLevel and CurrLevelId are
 * separate members; nothing here keeps them in agreement.
 */
using System.Collections.Generic;

namespace BrivaRix.HiGame.View.Data
{
    public class PackUIData : IUIData
    {
        public int Gold
        {
            get;
            set;
        }

        /// <summary>
        /// 当前关卡
        /// </summary>
        public LevelData CurrentLevel;
        public int CurrLevelId
        {
            get;
            set;
        }
        

        public Chapter CurrentChapter;
        /// <summary>
        /// 当前包
        /// </summary>
        public Pack CurrentPack;

        public PackStructureType PackStructureType
        {
            get;
            set;
        }

        public List<Pack> PackList
        {
            get;
            set;
        }

        public List<Chapter> ChapterList
        {
            get;
            set;
        }

        public List<LevelData> LevelList
        {
            get;
            set;
        }
    }
}
