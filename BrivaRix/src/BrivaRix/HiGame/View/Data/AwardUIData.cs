/*
 * Plain award window data: two text fields and a flag, no logic.
 */
namespace BrivaRix.HiGame.View.Data
{
    public class AwardUIData : IUIData
    {
        public string Luck;
        public string AwardState;
        public bool Okay;
    }
}
