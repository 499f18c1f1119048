/*
 * Builds the window descriptors that the UI manager opens and closes. Each screen or popup has a
 * static template holding its prefab path and layer type. Each getter copies those into a new
 * WindowData that carries the caller's data. ViewToCellMessage bundles the callbacks passed
 * between the view and its cells.
 */
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using BrivaRix.HiGame.View.Data;
using BrivaRix.CallaVik.View.Data;
public class ViewToCellMessage
{
    public System.Action<int> ClickCallback;
    public System.Action<int, int> EnterCallback;
    public System.Action<int> ExitCallback;
    public System.Action CheckResultCallback;
    public System.Action<int> OpenEnterLock;
    public System.Func<bool> CheckEnterLock;
    public ViewToCellMessage()
    {
        // Every callback starts as a no-op and CheckEnterLock returns false, so the callbacks can
        // be invoked without null checks until real handlers are assigned.
        CheckEnterLock = () => { return false; };
        ClickCallback = (id) => { };
        CheckResultCallback = () => { };
        EnterCallback = (id, pointId) => { };
        ExitCallback = (id) => { };
        OpenEnterLock = (pointId) => { };
    }
}
public class PlayViewManager
{
    /// <summary>
    /// Templates are read only for Path and UIType; the getters do not pass their own UIData
    /// objects out.
    /// </summary>
    private static WindowData GameUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/PlayUI/PlayUI",
        UIType = UIType.NormalType,
        UIData = new GameMainUIData()
    };
    private static WindowData GuideUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/GuideUI/GuideLayer",
        UIType = UIType.NormalType
    };
    private static WindowData ExtraUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/ExtraUI/ExtraUI",
        UIType = UIType.PopUpType,
        UIData = new ExtraUIData(),
    };
    private static WindowData LevelCompleteUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
        UIType = UIType.PopUpType,
        UIData = new LevelCompleteUIData()
    };
    public static WindowData GetGameUIWindowData(GameMainUIData uiData)
    {
        return new WindowData()
        {
            Path = GameUIWindowData.Path,
            UIType = GameUIWindowData.UIType,
            UIData = uiData,
        };
    }
    /// <summary>
    /// The guide overlay gets no data object.
    /// </summary>
    public static WindowData GetGuideUIWindowData()
    {
        return new WindowData()
        {
            Path = GuideUIWindowData.Path,
            UIType = GuideUIWindowData.UIType,
        };
    }
    /// <summary>
    /// ExtraUI.CloseTip passes null here, so the popup is closed by its path and type alone.
    /// </summary>
    public static WindowData GetExtraUIWindowData(ExtraUIData uiData)
    {
        return new WindowData()
        {
            Path = ExtraUIWindowData.Path,
            UIType = ExtraUIWindowData.UIType,
            UIData = uiData,
        };
    }
    public static WindowData GetLevelCompleteUIWindowData(LevelCompleteUIData uiData)
    {
        return new WindowData()
        {
            Path = LevelCompleteUIWindowData.Path,
            UIType = LevelCompleteUIWindowData.UIType,
            UIData = uiData
        };
    }
}
