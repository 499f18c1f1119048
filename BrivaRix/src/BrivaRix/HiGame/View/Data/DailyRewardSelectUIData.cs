/*
 * Data for the three-box daily reward window; DailyRewardList is indexed by the chosen box's
 * DailyRewardType.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;

namespace BrivaRix.HiGame.View.Data
{
    public class DailyRewardSelectUIData : IUIData
    {
        public List<Dictionary<ItemIDType, int>> DailyRewardList;
        public int OneRewardNum; 

        public int TwoRewardNum;

        public int ThreeRewardNum;
    }
}
