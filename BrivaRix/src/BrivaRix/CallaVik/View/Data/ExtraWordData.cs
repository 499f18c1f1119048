/*
 * Plain holder for an extra-word counter pair and two click callbacks, with no behaviour of its
 * own.
 */
using UnityEngine.Events;

namespace BrivaRix.CallaVik.View.Data
{
    public class ExtraWordData
    {
        public int TotalCount { get; set; }
        public int CurrentCount { get; set; }
        public UnityAction Collect { get; set; }         // Item's Collect click Event
        public UnityAction Extra { get; set; }
    } 
}
