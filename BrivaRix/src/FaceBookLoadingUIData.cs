/// <summary>
/// Data for a Facebook loading window: login state and a wait type.
/// </summary>
public class FaceBookLoadingUIData : IUIData
{
    public bool IsFacebookLoggedIn;

    public WaitUIType waitUIType {
        get;
        set;
    }
}
