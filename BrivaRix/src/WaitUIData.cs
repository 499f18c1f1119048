/// <summary>
/// Carries only the WaitUIType for a waiting window.
/// </summary>
public class WaitUIData : IUIData
{
    public WaitUIType waitUIType
    {
        get;
        set;
    }
}
