/*
 * Holds a last level number and a gold coin count for a level-complete view.
 */
namespace BrivaRix.CallaVik.View.Data
{
    public class LevelCompleteUI1Data
    {
        public int LastLevel { get; set; }
        public int GoldCoinNum { get; set; }
    }
}
