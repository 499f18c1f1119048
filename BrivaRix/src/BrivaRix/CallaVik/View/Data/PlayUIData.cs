/*
 * Plain field bag holding the current level, gold count and four item prices; it has no logic.
 */
using UnityEngine.Events;

namespace BrivaRix.CallaVik.View.Data
{
    public class PlayUIData
    {   
        public int CurrLevel;
        public int GoldCount;
        public int SearchPrice;
        public int AidPrice;
        public int GuidePrice;
        public int HintPrices;
    }
}
