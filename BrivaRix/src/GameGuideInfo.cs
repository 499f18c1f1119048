using System.Collections.Generic;

/// <summary>
/// 游戏引导数据
/// </summary>
public class GameGuideInfo
{
    public enum GuideCloseType
    {
        /// <summary>
        /// 根据卡片模式
        /// </summary>
        Card = 0,
        /// <summary>
        /// 根据游戏模式
        /// </summary>
        Play = 1,
        /// <summary>
        /// 根据关闭按钮
        /// </summary>
        CloseButton = 2,
        /// <summary>
        /// 完全隐藏
        /// </summary>
        AllHide = 3,
    }
    /// <summary>
    /// 引导标记
    /// </summary>
    public int ID;
    /// <summary>
    /// 关卡Id
    /// </summary>
    public int TargetLevelId;
    /// <summary>
    /// 引导触发类型
    /// </summary>
    public GuideEventType EventType;

    /// <summary>
    /// 玩家退出引导的方式
    /// </summary>
    public GuideCloseType CloseType;
    /// <summary>
    /// 引导框纵轴高度
    /// </summary>
    public int PanelPosY;
    /// <summary>
    /// 引导文字
    /// </summary>
    public string TalkInfo;
    /// <summary>
    /// 关闭按钮上的文字
    /// </summary>
    public string CloseButtonInfo;
    /// <summary>
    /// 需要被移至顶层的卡片Id，格式：1或者 1#2#3
    /// </summary>
    public List<int> MoveLayerCellId;
    /// <summary>
    /// 引导目标卡片
    /// </summary>
    public int HandTargetCellId;
    /// <summary>
    /// 赔偿金额
    /// </summary>
    public int SendMoneyCount;
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool FinishState;
    /// <summary>
    /// 题干中的值需要替换时使用的数组
    /// </summary>
    public string[] TalkInfoValue;

    /// <summary>
    /// Defaults to a level guide for level 1 that hides fully when closed, with no cards to raise.
    /// </summary>
    public GameGuideInfo()
    {
        ID = 0;
        TargetLevelId = 1;
        EventType = GuideEventType.LevelEvent;
        CloseType = GuideCloseType.AllHide;
        PanelPosY = 0;
        TalkInfo = string.Empty;
        CloseButtonInfo = string.Empty;
        MoveLayerCellId = new List<int>();
        HandTargetCellId = 0;
        SendMoneyCount = 0;
        FinishState = false;
        TalkInfoValue = null;
    }
}
