namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    /// <summary>
    /// Data for the main play screen: level, gold, the hint, clue and bonus buttons with their
    /// costs and counts, the background, and the banner and safe-area values used for layout.
    /// </summary>
    public class GameMainUIData : IUIData
    {
        /// <summary>
        /// 当前关卡id
        /// </summary>
        public int LevelId;
        /// <summary>
        /// 金币数量
        /// </summary>
        public int Gold;
        /// <summary>
        /// 是否显示主题条
        /// </summary>
        public bool ThemeOpen;
        /// <summary>
        /// 主题信息
        /// </summary>
        public string ThemeInfo = string.Empty;
        /// <summary>
        /// 是否显示线索按钮
        /// </summary>
        public bool ClueShow = true;
        /// <summary>
        /// 是否显示线索动画
        /// </summary>
        public bool ShowClueAnimation;
        /// <summary>
        /// 线索消耗
        /// </summary>
        public int ClueCost;
        /// <summary>
        /// 拥有的线索数量
        /// </summary>
        public int OwnClueNum;
        /// <summary>
        /// 是否显示提示按钮
        /// </summary>
        public bool HintShow = true;
        /// <summary>
        /// 需要消耗金币
        /// </summary>
        public int HintCost;
        /// <summary>
        /// 自有的提示数量
        /// </summary>
        public int OwnHintNum;
        /// <summary>
        /// 是否显示超级提示按钮
        /// </summary>
        public bool SuperHintShow = true;
        /// <summary>
        /// 超级提示需要消耗的金币数
        /// </summary>
        public int SuperHintCost;
        /// <summary>
        /// 拥有超级提示数量
        /// </summary>
        public int OwnSuperHintNum;
        /// <summary>
        /// 是否显示额外奖励按钮
        /// </summary>
        public bool ExtraShow = true;
        /// <summary>
        /// 额外奖励状态
        /// </summary>
        public ExtraStateType ExtraState;
        /// <summary>
        /// 背景资源
        /// </summary>
        public string BgResourcesId = string.Empty;
        /// <summary>
        /// banner显示类型
        /// </summary>
        public BannerAdPosType BannerAdPosType;
        /// <summary>
        /// banner高度
        /// </summary>
        public int BannerHeight = 100;
        /// <summary>
        /// 上方安全区域
        /// </summary>
        public int TopSafeArea;
    }
}
