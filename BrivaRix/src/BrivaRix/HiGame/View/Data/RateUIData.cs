/*
 * Level id and gold reward passed to the rating window.
 */
namespace BrivaRix.HiGame.View.Data
{
    public class RateUIData : IUIData
    {
        public int LevelId;

        public int RewardGoldNum;
    }
}
