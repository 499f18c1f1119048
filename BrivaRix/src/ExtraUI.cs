/*
 * Shows the extra-reward popup. It draws a progress bar of the collected count against the full
 * count, shows the gold to be gained, and shows a collect button that is green when collecting is
 * open and gray otherwise. UIInit stores the data, fills the widgets and plays a pop-in scale,
 * while UIDataChanged only refills them. Collecting goes through PlayViewController, flies coins
 * toward the top bar's gold icon and then closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.UIFramework;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
public class ExtraUI : UIWindowBase
{
    public Image ProgressImage;
    public Text AddGoldNumberLabel;
    public Image CollectButton;
    public Text ProgressLabel;
    public RectTransform MoveTransform;
    public RectTransform CoinTransform;
    public Transform CoinFlyParent;
    private ExtraUIData currentUIData;
    void Start()
    {

    }

    void Update()
    {

    }

    public override void UIInit(IUIData uiData)
    {
        currentUIData = (ExtraUIData)uiData;
        SetUI(currentUIData);
        PlayAnimation();
    }

    public override void UIDataChanged(IUIData uiData)
    {
        currentUIData = (ExtraUIData)uiData;
        SetUI(currentUIData);
    }
    private void SetUI(ExtraUIData uiData)
    {
        // Clamps the count inside the data object itself, so the capped value is also what later
        // readers of that object see; for example, 120 of 100 becomes 100 and the bar shows full.
        if (uiData.NowCollectNumber > uiData.FullNumber)
        {
            uiData.NowCollectNumber = uiData.FullNumber;
        }
        ProgressImage.fillAmount = (float)uiData.NowCollectNumber / uiData.FullNumber;
        ProgressLabel.text = string.Format("{0}/{1}", uiData.NowCollectNumber, (float)uiData.FullNumber);
        AddGoldNumberLabel.text = "+" + uiData.AddGoldNumber;
        if (uiData.OpenCollectButton)
        {
            CollectButton.sprite = ResourceManager.TexturePool["CommonTipUI_Button_Green"];
        }
        else
        {
            CollectButton.sprite = ResourceManager.TexturePool["CommonTipUI_Button_Gray"];
        }
        // Only a bottom banner shifts the content, raising it by BannerHeight (for example 100
        // units); None and Top leave it at the origin.
        switch (uiData.BannerAdPosType)
        {
            case BannerAdPosType.None:
                MoveTransform.anchoredPosition = Vector2.zero;
                break;
            case BannerAdPosType.Top:
                MoveTransform.anchoredPosition = Vector2.zero;
                break;
            case BannerAdPosType.Bottom:
                MoveTransform.anchoredPosition = new Vector2(0, uiData.BannerHeight);
                break;
            default:
                break;
        }
    }
    public void CloseTip()
    {
        // The close request carries no data object; the window is matched by the extra popup's
        // path and type.
        HiUIManager.Instance.Close(PlayViewManager.GetExtraUIWindowData(null));
    }
    public void OnClickCollect()
    {
        // Taps are ignored while the play controller reports its lock.
        if (PlayViewController.Instance.GetLockState())
        {
            return;
        }
        if (currentUIData != null && currentUIData.OpenCollectButton)
        {
            PlayViewController.Instance.CollectExtra();
            FlyCoinController.Instance.FlyCoin(CoinFlyParent, PlayViewController.Instance.GetTopTipsUI().GoldTransform, 5);
            // Clearing the flag makes a second tap before the window closes do nothing.
            currentUIData.OpenCollectButton = false;
            CloseTip();
        }
    }

    /// <summary>
    /// Caps a coin count: 10 or less passes through, 11 to 15 gives 11, and anything higher gives
    /// 12, so 14 gives 11 and 30 gives 12.
    /// </summary>
    private int GetGoldNum(int coinNum)
    {
        if (coinNum <= 10)
        {
            return coinNum;
        }
        else if (coinNum <= 15)
        {
            return 11;
        }
        else
        {
            return 12;
        }
    }
    private void PlayAnimation()
    {
        this.transform.localScale = Vector3.zero;
        // Scales the window from nothing to full size over 0.3 seconds.
        this.transform.DOScale(Vector3.one, 0.3f);
    }
}

#pragma warning disable 0414
public class ExtraUIData : IUIData
{
    /// <summary>
    /// 当前收集数量
    /// </summary>
    public int NowCollectNumber = 10;
    /// <summary>
    /// 满额收集数
    /// </summary>
    public int FullNumber = 100;
    /// <summary>
    /// 增加金币数量
    /// </summary>
    public int AddGoldNumber;
    /// <summary>
    /// 是否开启了领取按钮
    /// </summary>
    public bool OpenCollectButton;
    /// <summary>
    /// banner显示类型
    /// </summary>
    public BannerAdPosType BannerAdPosType;
    /// <summary>
    /// banner高度
    /// </summary>
    public int BannerHeight = 100;
}
