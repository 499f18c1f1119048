/*
 * Carries one award amount for a luck window.
 */
namespace BrivaRix.HiGame.View.Data
{
    public class LuckUIData : IUIData
    {
        public int AwardNum;
    }
}
