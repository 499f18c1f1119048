/*
 * Holds one card's model state and turns it into the view's WordCellPlayData. NowCardState is a
 * property over tempNowState: each assignment first moves the old state into LastCardState, and
 * CloseTouch assigns through it.
 */
using UnityEngine;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 运行中的一张卡片（模型侧），存档时整体序列化
    /// </summary>
    public class WordData
    {
        public int Id;
        public Vector2Int Pos;
        public string CellText = string.Empty;
        public bool TouchEnable = true;
        // NowCardState 的存储字段
        public CardState tempNowState = CardState.Normal;
        public CardState LastCardState = CardState.Normal;
        public int IndexOfSameStateCardArray = -1;
        public int SuperHintSortIndex;
        public string TargetSuperHintWord = string.Empty;
        public string Answer;

        /// <summary>
        /// Setting it keeps the previous state in LastCardState.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public CardState NowCardState
        {
            get { return tempNowState; }
            set
            {
                // This runs on every set, even to the same value: setting Hint twice leaves both
                // fields Hint.
                LastCardState = tempNowState;
                tempNowState = value;
            }
        }

        public void CloseTouch(CardState state)
        {
            TouchEnable = false;
            NowCardState = state;
        }

        public WordData CopySelf()
        {
            // Every field is a value type or an immutable string, so the copy shares nothing that
            // can change.
            return (WordData) MemberwiseClone();
        }

        /// <summary>
        /// The view shows both cards of a hint pair alike, so SameHint is handed on as Hint.
        /// </summary>
        public WordCellPlayData Copy()
        {
            // A SameHint card reaches the view with NowCardState and BaseState both Hint, while
            // LastCardState passes through unchanged; TargetSuperHintWord and Answer are not
            // copied.
            CardState shown = tempNowState == CardState.SameHint ? CardState.Hint : tempNowState;
            return new WordCellPlayData
            {
                Id = Id, Pos = Pos, CellText = CellText, TouchEnable = TouchEnable,
                NowCardState = shown, BaseState = shown, LastCardState = LastCardState,
                IndexOfSameStateCardArray = IndexOfSameStateCardArray, SuperHintSortIndex = SuperHintSortIndex
            };
        }
    }
}
