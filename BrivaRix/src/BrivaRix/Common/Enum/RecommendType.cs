namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// 商店推荐标签；名字与商品配置 var_name 中的写法一致
    /// </summary>
    public enum RecommendType
    {
        NONE,
        POPULAR,
        BARGAIN,

        // The shop item's names for the same badges.
        None = NONE,
        popular = POPULAR,
        best = BARGAIN,
    }
}
