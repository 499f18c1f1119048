/*
 * Shows a single special-offer purchase popup. UIInit and UIDataChanged fill the texts from
 * SpecialOfferUIData and pick between the remove-ads layout and the common layout. The buy button
 * starts a purchase through GameViewController with success and failure callbacks. isLock blocks a
 * second purchase press, and any close, while a purchase is pending. On success, a close is
 * scheduled 1.5 s later on GameViewController's coroutine runner, and CloseUI refreshes the top
 * bar's coin count before closing.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferUI : UIWindowBase
{
    [SerializeField] private Button PurchaseBtn;
    [SerializeField] private Button CloseBtn;
    [SerializeField] private Text GoldCoinText;
    [SerializeField] private Text DollarText;
    [SerializeField] private Text DiscountText;
    [SerializeField] private Text DescribeText;
    [SerializeField] private GameObject CurrencyADObj;
    [SerializeField] private GameObject CurrencyCommonObj;
    [SerializeField] private Transform CoinStartFlyPostion;
    [SerializeField] private GameObject TopObj;
    [SerializeField] private Transform BgImg;

    /// <summary>
    /// Holds the IapKey that the buy button reads; it is assigned by UIInit and UIDataChanged.
    /// </summary>
    private SpecialOfferUIData currentUIData = null;

    /// <summary>
    /// Set by the buy button and cleared by either purchase callback or by init and data changes.
    /// </summary>
    private bool isLock = false;
    /// <summary>
    /// Single currency effect instance, created on the first ChangeUIType call and then only
    /// reparented.
    /// </summary>
    private GameObject SpecitlOffer;
    /// <summary>
    /// Handle for the delayed close. It is started on GameViewController, so it is tied to that
    /// object's lifetime rather than this window's.
    /// </summary>
    private Coroutine coroutine;
    void Start()
    {
        if (PurchaseBtn != null)
        {
            PurchaseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                // The lock is set after this check in every case, so a press while a purchase is
                // pending is ignored until a callback clears it.
                if (isLock == false)
                {
                    MonoSingleton<GameViewController>.Instance.Purchase(currentUIData.IapKey, CoinStartFlyPostion, () =>
                      {
                          isLock = false;
                          // After a successful purchase, DelayCall waits 1.5 s and then calls
                          // CloseUI.
                          coroutine = MonoSingleton<GameViewController>.Instance.StartCoroutine(DelayCall(1.5f));
                      }, () =>
                      {
                          isLock = false;
                      });
                }
                isLock = true;
            });
        }

        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                // Closing is ignored while a purchase is pending; otherwise the window closes and
                // any scheduled delayed close is cancelled.
                if (isLock == false)
                {
                    MonoSingleton<HiUIManager>.Instance.Close(MonoSingleton<GameViewController>.Instance.GetWindowData("SpecialOfferUI"));
                    if (coroutine != null)
                    {
                        // Stopped on GameViewController because the coroutine was started there.
                        MonoSingleton<GameViewController>.Instance.StopCoroutine(coroutine);
                        coroutine = null;
                    }
                }
            });
        }
    }

    IEnumerator DelayCall(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

    void CloseUI()
    {
        // Pushes the current coin count from the item database to the top bar before the window
        // closes.
        TopTipsUI.Instance.SetGoleCount(MonoSingleton<GameViewController>.Instance.GetItemDB()[BrivaRix.Common.Enum.ItemIDType.Coin]);
        MonoSingleton<HiUIManager>.Instance.Close(MonoSingleton<GameViewController>.Instance.GetWindowData("SpecialOfferUI"));
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    /// <summary>
    /// Picks the remove-ads layout only when the purchase includes it and the channel is not Apple;
    /// the currency effect is created once and moved under whichever layout is shown.
    /// </summary>
    void ChangeUIType(bool isRmAd, bool IsAppleChannel)
    {
        if (isRmAd && !IsAppleChannel)
        {
            CurrencyADObj.SetActive(true);
            CurrencyCommonObj.SetActive(false);
            if (SpecitlOffer == null)
            {
                SpecitlOffer = MonoSingleton<GameViewController>.Instance.CreateEffectObject(CurrencyADObj.transform, "SpecialOffer_Currency_01");
                SpecitlOffer.transform.localPosition = new Vector3(0, -10, 0);
            }
            // Passing false keeps the (0, -10, 0) local offset when the effect moves between
            // layouts.
            SpecitlOffer.transform.SetParent(CurrencyADObj.transform, false);
        }
        else
        {
            CurrencyADObj.SetActive(false);
            CurrencyCommonObj.SetActive(true);

            if (SpecitlOffer == null)
            {
                SpecitlOffer = MonoSingleton<GameViewController>.Instance.CreateEffectObject(CurrencyCommonObj.transform, "SpecialOffer_Currency_01");
                SpecitlOffer.transform.localPosition = new Vector3(0, -10, 0);
            }
            SpecitlOffer.transform.SetParent(CurrencyCommonObj.transform, false);
        }
    }

    /// <summary>
    /// Moves the top group by half the banner height, up for a bottom banner and down for a top
    /// banner; it starts from zero so repeated calls do not add up.
    /// </summary>
    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        TopObj.transform.localPosition = Vector3.zero;
        switch (bannerType)
        {
            case BannerType.BottomBanner:
                Vector3 raisedPosition = TopObj.transform.localPosition;
                raisedPosition.y = bannerHeight / 2f;
                TopObj.transform.localPosition = raisedPosition;
                break;
            case BannerType.TopBanner:

                Vector3 loweredPosition = TopObj.transform.localPosition;
                loweredPosition.y = -bannerHeight / 2f;

                TopObj.transform.localPosition = loweredPosition;
                break;
        }
    }

    public override void UIInit(IUIData data)
    {
        isLock = false;
        SpecialOfferUIData currentData = (SpecialOfferUIData)data;
        // The cast throws on a wrong data type; this check only catches null input, which leaves
        // the window unchanged.
        if (currentData == null)
        {
            Debug.Log("SpecialOfferUIData 数据为Null");
            return;
        }
        ChangeUIType(currentData.IsRmAd, currentData.IsAppleChannel);
        if (GoldCoinText != null)
        {
            GoldCoinText.text = currentData.Gold.ToString();
        }
        if (DollarText != null)
        {
            // Here the price is shown as a plain number, whereas UIDataChanged prefixes "$" and
            // formats the discount and description from other text keys.
            DollarText.text = currentData.Price.ToString();
        }
        if (DiscountText != null)
        {
            DiscountText.text = string.Format(ResourceManager.TextDataPool["ShopUI_GiftDiscount"].Value, currentData.Discount);
        }
        if (DescribeText != null)
        {
            DescribeText.text = string.Format(ResourceManager.TextDataPool["SpecialOfferUI_DescribeText"].Value, currentData.Gold);
        }
        currentUIData = currentData;
        // StartUI's CheckDailyReward reads this flag and does not open the offer automatically
        // once it is set.
        MonoSingleton<GameViewController>.Instance.SpecialRecommonUIHasOpen = true;
        if (SpecitlOffer != null)
        {
            // Aligns the effect's particle sorting with the window's highest order. On the first
            // init, ChangeUIType above has already created the effect.
            SpecitlOffer.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
            SpecitlOffer.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
        }
    }

    public override void UIDataChanged(IUIData data)
    {
        isLock = false;
        SpecialOfferUIData currentData = (SpecialOfferUIData)data;
        if (currentData != null)
        {
            if (GoldCoinText != null)
            {
                GoldCoinText.text = currentData.Gold.ToString();
            }
            if (DollarText != null)
            {
                DollarText.text = "$" + currentData.Price.ToString();
            }
            if (DiscountText != null)
            {
                DiscountText.text = string.Format(ResourceManager.TextDataPool["ShopUI_Discount"].Value, currentData.Discount);
            }
            if (DescribeText != null)
            {
                DescribeText.text = string.Format(ResourceManager.TextDataPool["SpecialOfferUI_TipText"].Value, currentData.Gold, currentData.Discount);
            }
            // Updates the layout after the texts; unlike UIInit, this path does not set
            // SpecialRecommonUIHasOpen or re-sort the effect.
            ChangeUIType(currentData.IsRmAd, currentData.IsAppleChannel);
            currentUIData = currentData;
        }
    }
}
