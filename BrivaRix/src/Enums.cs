/// <summary>
/// 商品购买类型；名字与商品配置 var_name 中的写法一致
/// </summary>
public enum ShopBuyType
{
    Nomal,
    OnlyOnce,
}

public enum PackAndLevelState
{
    UnLock,
}

public enum PackStructureType
{
    ExpandPack,
    ExpandChapter,
    ExpandLevel,
}

/// <summary>
/// 顶部栏显示的按钮组合；配置中以数字给出
/// </summary>
public enum GameUIType
{
    STARTUI_PACKUI_LEVELUI,
    STARTUI_LEVELUI,
}

public enum DailyRewardType
{
    OneType = 0,
    TwoType = 1,
    ThreeType = 2,
}

/// <summary>
/// 结算界面的答案面板
/// </summary>
public enum LevelCompleteUIType
{
    SingleWord,
    MultiWord,
    Setup,

    // The play's result shows its words with the clue.
    Default = MultiWord,
}

public enum WaitUIType
{
}

public enum ComponentType
{
    Image,
    RawImage,
    ParticleSystem,
    Text,
}
