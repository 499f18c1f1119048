/*
 * Carries the reward amount that DailyRewardGetUI writes into its label.
 */
using BrivaRix.Common.Enum;

namespace BrivaRix.HiGame.View.Data
{
    public class DailyRewardGetUIData : IUIData
    {

        public int RewardNum;
       
    }
}
