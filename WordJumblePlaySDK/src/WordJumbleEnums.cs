namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 提示状态
    /// </summary>
    enum HintState
    {
        /// <summary>
        /// Values are implicit from 0 in declaration order. Inserting or reordering members changes
        /// any stored or cast integers.
        /// </summary>
        None,
        /// <summary>
        /// 提示
        /// </summary>
        Hint,
        /// <summary>
        /// 同色提示
        /// </summary>
        SameHint,
        /// <summary>
        /// 高亮提示
        /// </summary>
        SuperHint,
    }

    /// <summary>
    /// 卡牌状态
    /// </summary>
    public enum CardState
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 选中
        /// </summary>
        Choose,
        /// <summary>
        /// 提示
        /// </summary>
        Hint,
        /// <summary>
        /// 同色提示
        /// </summary>
        SameHint,
        /// <summary>
        /// 高亮提示
        /// </summary>
        SuperHint,
        /// <summary>
        /// 开启状态
        /// </summary>
        Extra,
        /// <summary>
        /// 拥有使用过的额外状态
        /// </summary>
        UsedExtra,
        /// <summary>
        /// 锁定状态
        /// </summary>
        LockState,
        /// <summary>
        /// 完成状态
        /// </summary>
        FinishState,
        /// <summary>
        /// 飞行状态
        /// </summary>
        Fly,

        // The view's names for the states above.
        ORIGIN = Normal,
        CHOOSE = Choose,
        ORIGINCORRECT = Hint,
        SUPERHINT = SuperHint,
        EXTRA = Extra,
        LOCK = LockState,
        FINISHCORRECT = FinishState,
        Finish = FinishState,

        // States of the view only; stored values above keep their numbers.
        FINISHWRONG = Fly + 1,
        BACKTRACE,
        MOVE,
        INVISUAL,
        Hide,
        Question,
        Answer,
    }

    /// <summary>
    /// 额外状态
    /// </summary>
    public enum ExtraState
    {
        /// <summary>
        /// 无额外
        /// </summary>
        None,
        /// <summary>
        /// 额外
        /// </summary>
        Extra,
        /// <summary>
        /// 使用过的额外
        /// </summary>
        Used,

        NONE_EXTRA_STATE = None,

        // Results of a swap for the view only.
        EffectOnly = Used + 1,
        Error,
    }
}
