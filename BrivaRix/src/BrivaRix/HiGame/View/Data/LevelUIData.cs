/*
 * Gold count for the level screen, plus pack and level entries that each carry an id and a
 * PackAndLevelState.
 */
using System.Collections.Generic;

namespace BrivaRix.HiGame.View.Data
{
    public class LevelUIData : IUIData
    {
        public int GoldCoinNum;
    }

    public class PackItemData
    {
        public int Id
        {
            get;
            set;
        }

        public int TotalStarCount
        {
            get;
            set;
        }

        public int CurrentStarCount
        {
            get;
            set;
        }

        public PackAndLevelState State;

        /// <summary>
        /// Starts as an empty list, so a new pack can be iterated or appended to without a null
        /// check.
        /// </summary>
        public List<LevelItemData> LevelDatas = new List<LevelItemData>();
    }

    public class LevelItemData
    {
        public int Id
        {
            get;
            set;
        }

        public PackAndLevelState State;
    }

}
