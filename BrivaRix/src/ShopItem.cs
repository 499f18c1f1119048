/*
 * Renders one purchasable row of the shop and starts its purchase. InitUI stores a ShopItemData
 * and passes its fields to the private setters, each of which sets its own images or text;
 * SetRemoveAds styles the count text before SetItemCount fills it. The buy click goes through the
 * ShopUI given by SetShopUI: with none set, or while that ShopUI is locked, a click only plays the
 * sound. The currency effect exists only after SetEffectObjLayer, so SetEffetStatue does nothing
 * before that.
 */
using BrivaRix.Analytics;
using BrivaRix.Common;
using BrivaRix.Common.Enum;
using BrivaRix.HiBase.Common;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店项
/// </summary>
public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// 首充背景
    /// </summary>
    [SerializeField]
    private GameObject ItemOnecBuyBgImg;
    /// <summary>
    /// 普通背景
    /// </summary>
    [SerializeField]
    private GameObject ItemNomalBgImg;
    /// <summary>
    /// 推荐节点
    /// </summary>
    [SerializeField]
    private GameObject RecommendObj;
    /// <summary>
    /// 推荐最优
    /// </summary>
    [SerializeField]
    private Image RecommendBestImg;
    /// <summary>
    /// 推荐热门
    /// </summary>
    [SerializeField]
    private Image RecommendPopularImg;
    /// <summary>
    /// 推荐文本
    /// </summary>
    [SerializeField]
    private Text RecommendTxt;

    /// <summary>
    /// 打折图标
    /// </summary>
    [SerializeField]
    private Image DiscountImg;

    /// <summary>
    /// 打折文本
    /// </summary>
    [SerializeField]
    private Text DiscountTxt;

    /// <summary>
    /// 物品图标
    /// </summary>
    [SerializeField]
    private Image GoldCoinIcon;
    /// <summary>
    /// 物品数量文本
    /// </summary>
    [SerializeField]
    private Text GoldCoinNumTxt;
    /// <summary>
    /// 购买按钮
    /// </summary>
    [SerializeField]
    private Button BuyBtn;
    /// <summary>
    /// 价格文本
    /// </summary>
    [SerializeField]
    private Text PriceTxt;
    /// <summary>
    /// 加一倍图片
    /// </summary>
    [SerializeField]
    private Image PlusOneTimeImg;
    /// <summary>
    /// 加一倍图片
    /// </summary>
    [SerializeField]
    private Image PlusCommonImg;
    /// <summary>
    /// 去广告图片
    /// </summary>
    [SerializeField]
    private Image RemoveAdsImg;
    /// <summary>
    /// 一次性任务提示
    /// </summary>
    [SerializeField]
    private GameObject OneTimeBuyTipObj;
    /// <summary>
    /// 物品特效节点
    /// </summary>
    [SerializeField]
    private Transform GoldCoinParent;

    /// <summary>
    /// Glod了
    /// </summary>
    [SerializeField]
    private GameObject GlodObj;
    /// <summary>
    /// 只有广告图
    /// </summary>
    [SerializeField]
    private GameObject OnlyAds;
    /// <summary>
    /// 商店数据
    /// </summary>
    private ShopItemData shopItemData;
    /// <summary>
    /// 中间特效
    /// </summary>
    private GameObject effect;

    /// <summary>
    /// Set through SetShopUI; while it is null, BuyBtn clicks only play the click sound.
    /// </summary>
    private ShopUI shopUI;

    /// <summary>
    /// Adds the buy listener once; the handler reads shopItemData when clicked, so InitUI can
    /// refill the row later without rewiring it.
    /// </summary>
    private void Start()
    {
        // BuyBtn is optional; without it the row shows its data but cannot start a purchase.
        if (BuyBtn != null) BuyBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            if (shopUI != null)
            {
                // The lock check keeps a second purchase from starting while one is pending;
                // SetLock(true) comes after Purchase is called, and nothing in this class clears
                // it.
                if (!shopUI.IsLock())
                {
                    // The purchase is keyed by the row's IapKey; the two callbacks are identical,
                    // each refreshing the ShopUI window.
                    GameViewController.Instance.Purchase(shopItemData.IapKey, GoldCoinParent,
                                  () =>
                                  {
                                      GameViewController.Instance.Refresh("ShopUI");
                                  },
                                  () =>
                                  {
                                      GameViewController.Instance.Refresh("ShopUI");
                                  });

                    shopUI.SetLock(true);
                }
            }
        });
    }

    /// <summary>
    /// 获取特效对象
    /// </summary>
    private void GetEffectObj()
    {
        // CreateEffectObject hands back the effect already under GoldCoinParent, so a reused row
        // keeps one effect.
        effect = GameViewController.Instance.CreateEffectObject(this.GoldCoinParent, "ShopUI_Currency_01");
        // The effect is activated on every fetch, so SetEffectObjLayer also makes it visible until
        // SetEffetStatue(false) hides it.
        effect.SetActive(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="shopItemData"></param>
    /// <param name="isFirst"></param>
    public void InitUI(ShopItemData shopItemData, bool isFirst = false)
    {
        this.shopItemData = shopItemData;
        // A pure ad-removal item with no gold gets the ads-only layout: RemoveAds true with Gold 0
        // hides GlodObj, while RemoveAds true with Gold 500 still shows the gold layout.
        if (shopItemData.RemoveAds && shopItemData.Gold <= 0)
        {
            GlodObj.SetActive(false);
            OnlyAds.SetActive(true);
        }
        else
        {
            GlodObj.SetActive(true);
            OnlyAds.SetActive(false);
        }
        // isFirst defaults to false, so callers that omit it hide the one-time tip;
        // SetFirstOneTimeFlagShow can change it later.
        if (OneTimeBuyTipObj != null) OneTimeBuyTipObj.SetActive(isFirst);
        SetBg(shopItemData.BuyType);
        SetRecommendObj(shopItemData.RecommendType);
        SetSealObj(shopItemData.Discount);
        // Runs before SetItemCount so the count text has its font, colour and size before its
        // number is written.
        SetRemoveAds(shopItemData.RemoveAds, shopItemData.BuyType);
        SetItemCount(shopItemData.Gold);
        SetPrice(shopItemData.Price);
    }

    /// <summary>
    /// 设置shopUI
    /// </summary>
    /// <param name="shopUI"></param>
    public void SetShopUI(ShopUI shopUI)
    {
        this.shopUI = shopUI;
    }

    /// <summary>
    /// 设置渲染层级
    /// </summary>
    /// <param name="renderLayer"></param>
    public void SetEffectObjLayer(int renderLayer)
    {
        // Gets the effect before setting its layer; a reused row gets its own effect back.
        GetEffectObj();
        // If no effect comes back, or it carries no ParticleLayerSet, the layer request is
        // ignored.
        if (effect != null)
        {
            ParticleLayerSet particleLayerSet = effect.GetComponent<ParticleLayerSet>();
            if (particleLayerSet != null)
            {
                particleLayerSet.TargetLayer = renderLayer;
                particleLayerSet.SetTargetLowLayer();
            }
        }
    }

    /// <summary>
    /// 设置特效显示状态
    /// </summary>
    /// <param name="isShow"></param>
    public void SetEffetStatue(bool isShow)
    {
        if (effect != null)
        {
            effect.SetActive(isShow);
        }
    }

    /// <summary>
    /// 设置首充标签
    /// </summary>
    /// <param name="isShow"></param>
    public void SetFirstOneTimeFlagShow(bool isShow)
    {
        if (OneTimeBuyTipObj != null) OneTimeBuyTipObj.SetActive(isShow);
    }

    /// <summary>
    /// 设置BG
    /// </summary>
    /// <param name="shopBuyType"></param>
    private void SetBg(ShopBuyType shopBuyType)
    {
        // OnlyOnce gets the one-time background; every other type, Nomal included, gets the normal
        // one.
        switch (shopBuyType)
        {
            case ShopBuyType.OnlyOnce:
                if (ItemOnecBuyBgImg != null) ItemOnecBuyBgImg.gameObject.SetActive(true);
                if (ItemNomalBgImg != null) ItemNomalBgImg.gameObject.SetActive(false);
                break;

            default:
                if (ItemOnecBuyBgImg != null) ItemOnecBuyBgImg.gameObject.SetActive(false);
                if (ItemNomalBgImg != null) ItemNomalBgImg.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 设置Gold图片
    /// </summary>
    /// <param name="shopBuyType"></param>
    /// <param name="goodId"></param>
    private void SetGoldIcon(ShopBuyType shopBuyType, int goodId)
    {
        // The icon index is derived from goodId by type: Nomal with goodId 5 loads
        // Images/ShopUI_CurrencyIcon2, and OnlyOnce with goodId 0 loads
        // Images/ShopUI_CurrencyIcon1. Any other type keeps the current sprite, and a path with no
        // sprite makes Resources.Load return null, clearing the icon.
        int goldType = 0;
        switch (shopBuyType)
        {
            case ShopBuyType.Nomal:
                goldType = goodId - 3;
                GoldCoinIcon.sprite = Resources.Load<Sprite>(string.Format("Images/ShopUI_CurrencyIcon{0}", goldType));
                break;

            case ShopBuyType.OnlyOnce:
                goldType = goodId + 1;
                GoldCoinIcon.sprite = Resources.Load<Sprite>(string.Format("Images/ShopUI_CurrencyIcon{0}", goldType));
                break;
        }
    }

    /// <summary>
    /// 设置推荐标签
    /// </summary>
    /// <param name="shopRecommendType"></param>
    private void SetRecommendObj(RecommendType shopRecommendType)
    {
        // None hides the whole tag; best and popular show the tag with one of the two images, and
        // take the text, font, size, alignment and style from that tag's text pool entry. A value
        // not handled here leaves the tag as an earlier InitUI set it.
        switch (shopRecommendType)
        {
            case RecommendType.None:
                if (RecommendObj != null) RecommendObj.SetActive(false);
                break;
            case RecommendType.best:
                if (RecommendObj != null) RecommendObj.SetActive(true);
                if (RecommendBestImg != null) RecommendBestImg.gameObject.SetActive(true);
                if (RecommendPopularImg != null) RecommendPopularImg.gameObject.SetActive(false);
                if (RecommendTxt != null)
                {
                    TextData textData = ResourceManager.TextDataPool["ShopUI_Recommend_Best"];
                    RecommendTxt.text = textData.Value;
                    RecommendTxt.font = textData.TextFont;
                    RecommendTxt.fontSize = textData.FontSize;
                    RecommendTxt.alignment = textData.TextAnchor;
                    RecommendTxt.fontStyle = textData.FontStyle;
                }
                break;

            case RecommendType.popular:
                if (RecommendObj != null) RecommendObj.SetActive(true);
                if (RecommendBestImg != null) RecommendBestImg.gameObject.SetActive(false);
                if (RecommendPopularImg != null) RecommendPopularImg.gameObject.SetActive(true);
                if (RecommendTxt != null)
                {
                    TextData textData = ResourceManager.TextDataPool["ShopUI_Recommend_Popular"];
                    RecommendTxt.text = textData.Value;
                    RecommendTxt.font = textData.TextFont;
                    RecommendTxt.fontSize = textData.FontSize;
                    RecommendTxt.alignment = textData.TextAnchor;
                    RecommendTxt.fontStyle = textData.FontStyle;
                }
                break;
        }
    }

    /// <summary>
    /// 设置折扣标签
    /// </summary>
    /// <param name="sealRate"></param>
    private void SetSealObj(int sealRate)
    {
        // A zero or negative rate hides the badge image and leaves DiscountTxt untouched.
        if (sealRate <= 0)
        {
            if (DiscountImg != null) DiscountImg.gameObject.SetActive(false);
            return;
        }
        if (DiscountImg != null) DiscountImg.gameObject.SetActive(true);
        if (DiscountTxt != null)
        {
            // The pool text is a format template filled with the rate at {0}, so a rate of 20 puts
            // 20 there; escaped \n sequences in it are then turned into real line breaks.
            DiscountTxt.text = string.Format(ResourceManager.TextDataPool["ShopUI_Discount"].Value, sealRate).Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// 设置去广告字体
    /// </summary>
    /// <param name="isRemoveAds"></param>
    /// <param name="shopType"></param>
    private void SetRemoveAds(bool isRemoveAds, ShopBuyType shopType)
    {
        // OnlyOnce and Nomal each pick their plus image and a count-text style key, and the
        // TextBindKey key is switched to the same entry whose style is applied below. For any
        // other type textData stays null and the count text keeps its previous style and key.
        TextData textData = null;
        switch (shopType)
        {
            case ShopBuyType.OnlyOnce:
                // RemoveAdsImg shows whenever the item removes ads; only the plus image differs
                // between the two types.
                if (PlusOneTimeImg != null) PlusOneTimeImg.gameObject.SetActive(isRemoveAds);
                if (PlusCommonImg != null) PlusCommonImg.gameObject.SetActive(false);
                if (RemoveAdsImg != null) RemoveAdsImg.gameObject.SetActive(isRemoveAds);
                GoldCoinNumTxt.GetComponent<TextBindKey>().Key = "ShopUI_GoldNum";
                textData = ResourceManager.TextDataPool["ShopUI_GoldNum"];
                break;

            case ShopBuyType.Nomal:
                if (PlusOneTimeImg != null) PlusOneTimeImg.gameObject.SetActive(false);
                if (PlusCommonImg != null) PlusCommonImg.gameObject.SetActive(isRemoveAds);
                if (RemoveAdsImg != null) RemoveAdsImg.gameObject.SetActive(isRemoveAds);
                GoldCoinNumTxt.GetComponent<TextBindKey>().Key = "ShopUI_GoldNum_White";
                textData = ResourceManager.TextDataPool["ShopUI_GoldNum_White"];
                break;
        }
        if (textData != null)
        {
            GoldCoinNumTxt.font = textData.TextFont;
            GoldCoinNumTxt.color = textData.FontColor;
            GoldCoinNumTxt.fontSize = textData.FontSize;
            GoldCoinNumTxt.alignment = textData.TextAnchor;
            GoldCoinNumTxt.fontStyle = textData.FontStyle;
        }
    }

    /// <summary>
    /// 设置价格
    /// </summary>
    /// <param name="price"></param>
    private void SetPrice(string price)
    {
        if (PriceTxt != null)
        {
            PriceTxt.text = price.ToString();
        }
    }

    /// <summary>
    /// 设置数量
    /// </summary>
    /// <param name="count"></param>
    private void SetItemCount(int count)
    {
        if (GoldCoinNumTxt != null)
        {
            // Written as a plain integer with no digit grouping, so 1200 shows as 1200.
            GoldCoinNumTxt.text = count.ToString();
        }
    }

}
