namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面类型：整屏界面、弹窗、遮挡下层的弹窗
    /// </summary>
    public enum UIType
    {
        None,
        PopUp,
        Hide,

        // Other names of the same types.
        NormalType = None,
        PopUpType = PopUp,
    }

    /// <summary>
    /// 横幅广告的位置
    /// </summary>
    public enum BannerType
    {
        Top,
        Bottom,

        // Other names of the same positions.
        TopBanner = Top,
        ban_top = Top,
        RT = Top,
        Normal = Top,
        BottomBanner = Bottom,
        ban_bottom = Bottom,
        LB = Bottom,
        Banner = Bottom,
    }
}
