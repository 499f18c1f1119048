/// <summary>
/// Where the banner ad sits, so screens can make room for it.
/// </summary>
public enum BannerAdPosType
{
    None,
    Top,
    Bottom,
}
