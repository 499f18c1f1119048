/*
 * A daily reward window with three boxes. UIInit resets state, binds the toggles from
 * RewardToggleList, loads closed and open box effects under them, and shows only the toggles with
 * their closed effects. Picking a toggle runs ClickGiftToggle, which hides the other boxes and
 * moves the chosen one. It swaps that box's closed effect for the open one, records
 * CurrentDailyRewardType, and then reveals the gold amount, text, background and OK button. OK
 * grants that reward once; if the reward holds gold, coins fly to the top bar and then the special
 * offer shows or the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  每日奖励开箱子界面
/// </summary>
public class DailyRewardSelectUI : UIWindowBase
{
    [SerializeField]
    private Button CloseBtn;

    [SerializeField]
    private Button OkBtn;

    [SerializeField]
    private Text DescribeText;

    [SerializeField]
    private Text GoldText;

    /// <summary>
    /// UIInit binds these only when there are exactly three. In ClickGiftToggle, list position i is
    /// compared with (int)DailyRewardType, so the list order must agree with the enum values.
    /// </summary>
    [SerializeField]
    private List<Toggle> RewardToggleList;

    /// <summary>
    /// Its transform.position is the target handed to DOLocalMove for the chosen box; the second
    /// box is never moved.
    /// </summary>
    [SerializeField]
    private GameObject CenterEffectPos;

    /// <summary>
    /// Start point of the gold fly-to-top animation played when OK grants a reward containing gold.
    /// </summary>
    [SerializeField]
    private GameObject GlodStarObj;

    [SerializeField]
    private Image BaseBgImg;

    /// <summary>
    /// Panel shifted up or down by ShowBanner and put back at the origin by CloseBanner and UIInit.
    /// </summary>
    [SerializeField]
    private Transform BannnerMovePanel;
    /// <summary>
    /// 第一个togle
    /// </summary>
    private Toggle FirstToggle;
    /// <summary>
    /// 第二个togle
    /// </summary>
    private Toggle SecondToggle;
    /// <summary>
    /// 第三个togle
    /// </summary>
    private Toggle ThirdToggle;

    private GameObject FristCloseEffect;//开关时第一个宝箱

    private GameObject SecondCloseEffect;//开关时第二个宝箱

    private GameObject ThirdCloseEffect;

    private GameObject FristOpenEffect;//开关时第一个宝箱

    private GameObject SecondOpenEffect;//开关时第二个宝箱

    private GameObject ThirdOpenEffect;//开关时第三个宝箱

    /// <summary>
    /// Set from UIInit's argument. Both ClickGiftToggle and the OK handler index its
    /// DailyRewardList with (int)CurrentDailyRewardType.
    /// </summary>
    private DailyRewardSelectUIData dailyRewardSelectUIData;

    /// <summary>
    /// Set only near the end of ClickGiftToggle; the OK button that reads it stays hidden until
    /// after that point.
    /// </summary>
    private DailyRewardType CurrentDailyRewardType;

    /// <summary>
    /// Lets OK open the reward package at most once per showing; UIInit resets it to false.
    /// </summary>
    private bool hasGetGift;

    /// <summary>
    /// The chosen toggle's object. Closed also uses it as the sign that a box was picked.
    /// </summary>
    private GameObject currentObj;

    /// <summary>
    /// The chosen box's local position before it moves, restored in Closed.
    /// </summary>
    private Vector3 currentRewardObjPostion;

    #region Unity回调
    /// <summary>
    /// Start subscribes to FirstToggle, SecondToggle and ThirdToggle, which are assigned only in
    /// UIInit, so UIInit must have bound them before Start runs.
    /// </summary>
    void Start()
    {
        if (null == CloseBtn)
        {
        }
        else
        {
            CloseBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                // Closes the window through HiUIManager without granting any reward.
                HiUIManager.Instance.Close();
            });
        }

        if (null == OkBtn)
        {
        }
        else
        {
            OkBtn.onClick.AddListener(()=> {

                if (hasGetGift == false)
                {
                    hasGetGift = true;
                    // The reward is granted before any animation. If the chosen entry has no Gold
                    // key the handler ends here and the window stays open; the close button still
                    // works.
                    GameViewController.Instance.OpenRewardPackage(dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType]);
                    if (dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType].ContainsKey(ItemIDType.Gold))
                    {
                        // OpenSpecialOffer runs only from this completion callback, after the
                        // coins reach the top bar's gold transform.
                        GameViewController.Instance.AddGlod(GlodStarObj.transform, TopTipsUI.Instance.GoldTransform, 0, () =>
                        {
                            StartCoroutine(OpenSpecialOffer());
                        });
                    }
                }
            });
        }

        // Toggles also fire when switched off; only the change to on starts opening a box. The
        // other two toggles follow the same pattern with their own type.
        FirstToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.OneType));
            }
        });
        SecondToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.TwoType));
            }
        });
        ThirdToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.ThreeType));
            }
        });
    }

    public override void UIInit(IUIData uidata)
    {
        // Reset so each new showing allows one claim again.
        hasGetGift = false;

        // Clearing the offsets, anchored position and local position returns the banner panel to
        // its base placement, undoing any ShowBanner shift from a previous showing.
        BannnerMovePanel.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        BannnerMovePanel.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        BannnerMovePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        BannnerMovePanel.transform.localPosition = Vector3.zero;

        dailyRewardSelectUIData = (DailyRewardSelectUIData)uidata;

        // Only a list of exactly three rebinds the toggle fields; with any other count they keep
        // their previous values.
        if (RewardToggleList != null && RewardToggleList.Count == 3)
        {
            FirstToggle = RewardToggleList[0];
            SecondToggle = RewardToggleList[1];
            ThirdToggle = RewardToggleList[2];
        }

        // Effects are fetched on every UIInit; CreateEffectObject hands back those already under
        // the toggles.
        LoadEffect();

        // Hides the gold text, background and OK button, and shows all three boxes closed, so the
        // reveal in ClickGiftToggle starts from a clean state.
        GoldText.gameObject.SetActive(false);
        SetTogleStatue(true);

        BaseBgImg.gameObject.SetActive(false);
        OkBtn.gameObject.SetActive(false);
    }

    public override void Closed()
    {
        // Only when a box was chosen does this move it back and recycle all six effects into the
        // pool. If the window closes before any choice, the effects stay under the toggles.
        if (currentObj != null)
        {
            currentObj.transform.localPosition = currentRewardObjPostion;
            GameObjectPoolManager.Recycle(FristOpenEffect,true);
            GameObjectPoolManager.Recycle(FristCloseEffect,true);
            GameObjectPoolManager.Recycle(SecondCloseEffect,true);
            GameObjectPoolManager.Recycle(SecondOpenEffect,true);
            GameObjectPoolManager.Recycle(ThirdCloseEffect,true);
            GameObjectPoolManager.Recycle(ThirdOpenEffect,true);
        }
    }

    //显示 banner
    public override void ShowBanner(BannerType bannerType,float bannerHeight)
    {
        // Resetting to the origin first stops repeated calls from stacking shifts. Afterwards x
        // and z are 0, so only y changes below.
        CloseBanner();
        switch (bannerType)
        {
            case BannerType.Normal:

                // E.g. with bannerHeight 100, Normal gives (0,0,0) minus (0,50,0), so the panel
                // sits at y = -50.
                BannnerMovePanel.transform.localPosition = BannnerMovePanel.transform.localPosition - new Vector3(BannnerMovePanel.transform.localPosition.x,(bannerHeight/2), BannnerMovePanel.transform.localPosition.z);
                break;
            case BannerType.Banner:

                // E.g. with bannerHeight 100, Banner adds (0,50,0), so the panel sits at y = 50.
                BannnerMovePanel.transform.localPosition = BannnerMovePanel.transform.localPosition + new Vector3(BannnerMovePanel.transform.localPosition.x, (bannerHeight / 2), BannnerMovePanel.transform.localPosition.z);
                break;
            default:
                break;
        }
    }

    //关闭 banner
    public override void CloseBanner()
    {
        // Also called by ShowBanner to clear the previous shift before applying a new one.
        BannnerMovePanel.localPosition = Vector3.zero;
    }

    #endregion

    #region UI事件

    #endregion

    #region UI方法


    /// <summary>
    /// True shows all three toggles and their closed effects and hides the open effects; false does
    /// the reverse. The effects are null-checked, the toggles are not.
    /// </summary>
    private void SetTogleStatue(bool isShow)
    {
        FirstToggle.gameObject.SetActive(isShow);
        SecondToggle.gameObject.SetActive(isShow);
        ThirdToggle.gameObject.SetActive(isShow);

        if(FristCloseEffect != null)
            FristCloseEffect.SetActive(isShow);

        if (SecondCloseEffect != null)
            SecondCloseEffect.SetActive(isShow);

        if (ThirdCloseEffect != null)
            ThirdCloseEffect.SetActive(isShow);

        if (FristOpenEffect != null)
            FristOpenEffect.SetActive(!isShow);

        if (SecondOpenEffect != null)
            SecondOpenEffect.SetActive(!isShow);

        if(ThirdOpenEffect != null)
            ThirdOpenEffect.SetActive(!isShow);
    }


    #endregion

    #region 内部方法
    IEnumerator ClickGiftToggle(DailyRewardType dailyRewardType)
    {
        AudioManager.Instance.PlayAudio("s_click");
        // Keeps only the toggle whose index equals (int)dailyRewardType and hides the rest.
        if (RewardToggleList != null && RewardToggleList.Count > 0)
        {
            for (int i = 0; i < RewardToggleList.Count; i++)
            {
                if (i == (int)dailyRewardType)
                {
                    currentObj = RewardToggleList[i].gameObject;
                    currentObj.SetActive(true);
                }
                else
                {
                    RewardToggleList[i].gameObject.SetActive(false);
                }
            }
        }
        // Saved before the tween so Closed can put the box back.
        currentRewardObjPostion = currentObj.transform.localPosition;

        // The first and third boxes glide to the centre target over 0.5 s, then the coroutine
        // waits 1 s. The second box stays in place and skips that wait.
        if (dailyRewardType != DailyRewardType.TwoType)
        {
            currentObj.transform.DOLocalMove(CenterEffectPos.transform.position, 0.5f);

            yield return new WaitForSeconds(1.0f);
        }
        switch (dailyRewardType)
        {
            // Each case hides the box's closed effect, shows its open effect, waits 0.5 s, plays
            // the open sound and only then records the type.
            case DailyRewardType.OneType:
                if (FristCloseEffect != null)
                    FristCloseEffect.SetActive(false);
                FristOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                AudioManager.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.OneType;
                break;
            case DailyRewardType.TwoType:
                if (SecondCloseEffect != null)
                    SecondCloseEffect.SetActive(false);
                SecondOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                AudioManager.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.TwoType;
                break;
            case DailyRewardType.ThreeType:
                if (ThirdCloseEffect != null)
                    ThirdCloseEffect.SetActive(false);
                ThirdOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                AudioManager.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.ThreeType;
                break;
            default:
                break;
        }
        Debug.Log("CurrentDailyRewardType==>" + CurrentDailyRewardType);
        // The text is set now but shown only after a further 1 s. This lookup needs the chosen
        // dictionary to contain a Gold key.
        GoldText.text = "+" + dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType][ItemIDType.Gold];
        // Total delay before OK appears: 1 + 0.5 + 1 = 2.5 s for the first or third box, and 0.5 +
        // 1 = 1.5 s for the second.
        yield return new WaitForSeconds(1.0f);
        GoldText.gameObject.SetActive(true);
        DescribeText.text = ResourceManager.TextDataPool["DailyRewardSelectUI_PcikGofts"].Value;
        BaseBgImg.gameObject.SetActive(true);
        OkBtn.gameObject.SetActive(true);
    }

    void LoadEffect()
    {
        // Creates six effects, one closed and one open per box, parented under each toggle's
        // transform. Each effect must carry a ParticleLayerSet, whose TargetLayer is set to
        // MaxSortingOrder before SetTargetLowLayer. This needs the toggles bound, which UIInit
        // does before calling here.
        FristCloseEffect = GameViewController.Instance.CreateEffectObject(FirstToggle.transform, "DailyBox_Close_01");
        FristCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        FristCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        SecondCloseEffect = GameViewController.Instance.CreateEffectObject(SecondToggle.transform, "DailyBox_Close_02");
        SecondCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        SecondCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        ThirdCloseEffect = GameViewController.Instance.CreateEffectObject(ThirdToggle.transform, "DailyBox_Close_03");
        ThirdCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        ThirdCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        FristOpenEffect = GameViewController.Instance.CreateEffectObject(FirstToggle.transform, "DailyBox_Open_01");
        FristOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        FristOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        SecondOpenEffect = GameViewController.Instance.CreateEffectObject(SecondToggle.transform, "DailyBox_Open_02");
        SecondOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        SecondOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        ThirdOpenEffect = GameViewController.Instance.CreateEffectObject(ThirdToggle.transform, "DailyBox_Open_03");
        ThirdOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        ThirdOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
    }

    //开启 Special_Offer 界面  商店满足条件
    private IEnumerator OpenSpecialOffer()
    {
        // When the offer check passes, waits 0.5 s and shows SpecialOfferUI; otherwise closes the
        // current window immediately.
        if (GameViewController.Instance.CheckSpecialOfferShow())
        {
            yield return new WaitForSeconds(0.5f);
            GameViewController.Instance.Show("SpecialOfferUI");
        }
        else
        {
            HiUIManager.Instance.Close();
        }
    }
    #endregion


}
