/*
 * Runs the start screen. Start sets the background and logo and wires the play and connect
 * buttons. UIInit creates the top bar once, applies the data through UIDataChanged, then runs the
 * GDPR flow, which enables the level button and triggers the daily-reward and special-offer
 * checks. Connect-button visibility is re-read from GameViewController one second after init and
 * every 51 frames. UIReActive refreshes the gift button and the top bar when the window becomes
 * active again.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartUI : UIWindowBase
{
    [SerializeField] private Button LevelBtn;
    [SerializeField] private Button ConnectBtn;
    [SerializeField] private Text LevelText;
    [SerializeField] private Text ConnectText;
    [SerializeField] private Text LogOutText;
    [SerializeField] private Image BgImg;
    [SerializeField] private Image LogoImg;
    [SerializeField] private Image FaceBookImg;
    [SerializeField] private Image RewardImg;

    [SerializeField] private Text RewardCoinText;
    [SerializeField] private GameObject RewardObj;
    [SerializeField] private GameObject bottomObj;
    [SerializeField] private GameObject topObj;
    [SerializeField] private Transform startObj;

    [SerializeField] private Button BuyBoxBg;
    /// <summary>
    /// Gift effect shown inside BuyBoxBg; ShowSpecialOfferGift replaces it each time the button is
    /// shown again after being hidden.
    /// </summary>
    private GameObject Gift;

    private StartUIData currentUIData;
    private TopTipsUI topTipsUI;

    /// <summary>
    /// Only the first UIInit forces IsFBLogin to true on the incoming data, which hides the connect
    /// button until a later refresh reads the actual state.
    /// </summary>
    bool isFirst = true;

    void Start()
    {
        SetBg(MonoSingleton<GameViewController>.Instance.GetBgKey());
        LogoImg.sprite = Resources.Load<Sprite>(MonoSingleton<GameViewController>.Instance.GetLogoKey());

        if (LevelBtn != null)
        {
            LevelBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.PlayGame(currentUIData.CurrentLevelId);
            });
        }

        if (ConnectBtn != null)
        {
            ConnectBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.Show("FaceBookLoadingUI");
            });
        }
        // Sets the main camera's clear color to white.
        Camera.main.backgroundColor = Color.white;
    }

    public override void UIInit(IUIData uiData)
    {

        // The top bar is created once and reused. UIDataChanged dereferences it, so UIInit has to
        // run before any UIDataChanged call.
        if (topTipsUI == null)
        {
            topTipsUI = MonoSingleton<GameViewController>.Instance.ShowTopTipsUI(topObj.transform);
        }
        StartUIData currentData = (StartUIData)uiData;
        if (isFirst)
        {
            // Modifies the caller's data object, not a copy.
            currentData.IsFBLogin = true;
            isFirst = false;
        }
        // Runs while currentUIData still holds the previous data (null on first use), so the level
        // text is always written on the first call.
        UIDataChanged(currentData);
        currentUIData = currentData;
        ShowGDPR();
        // One second later, DelayRefresh replaces currentUIData with fresh data from
        // GameViewController and updates the connect button.
        StartCoroutine(DelayRefresh());
    }

    IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(1);
        currentUIData = MonoSingleton<GameViewController>.Instance.GetStartUIData();
        if (currentUIData.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(true);
            ConnectText.gameObject.SetActive(true);
        }
    }
    int frameCounter = 0;
    public void Update()
    {
        // The counter resets after passing 50, so the refresh runs on every 51st frame.
        frameCounter++;
        if (frameCounter > 50)
        {
            frameCounter = 0;
            currentUIData = MonoSingleton<GameViewController>.Instance.GetStartUIData();
            if (currentUIData.IsFBLogin)
            {
                ConnectBtn.gameObject.SetActive(false);
                ConnectText.gameObject.SetActive(false);
            }
            else
            {
                ConnectBtn.gameObject.SetActive(true);
                ConnectText.gameObject.SetActive(true);
            }
        }
    }

    public override void UIDataChanged(IUIData uiData)
    {

        StartUIData currentData = (StartUIData)uiData;

        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);
        // The level label is only rewritten when there is no earlier data or the level changed.
        // Level 1 shows the play label; any other level is formatted into the level text.
        if (currentUIData == null || currentData.CurrentLevelId != currentUIData.CurrentLevelId)
        {
            if (currentData.CurrentLevelId == 1)
            {
                LevelText.text = ResourceManager.TextDataPool["StartUI_Play"].Value;
            }
            else
            {
                LevelText.text = string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, currentData.CurrentLevelId);
            }
        }
        // The reward label is hidden when the reward is zero or negative.
        if (currentData.FBConnectReward > 0)
        {
            RewardCoinText.text = string.Format(ResourceManager.TextDataPool["StartUI_GoldCoinText"].Value, currentData.FBConnectReward);
            RewardCoinText.gameObject.SetActive(true);
        }
        else
        {
            RewardCoinText.gameObject.SetActive(false);
        }
        if (currentData.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(true);
            ConnectText.gameObject.SetActive(true);
        }
        currentUIData = (StartUIData)uiData;
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // Resets before shifting. A bottom banner moves the top group down by the full banner
        // height. A top banner takes bottomObj's local x and z with y set to 0 and applies that
        // position to topObj.
        topObj.transform.localPosition = Vector3.zero;
        Debug.Log("bannerHeight:" + bannerHeight);
        switch (bannerType)
        {
            case BannerType.BottomBanner:
                Vector3 topPosition = this.topObj.transform.localPosition;
                topPosition.y = -bannerHeight;
                this.topObj.transform.localPosition = topPosition;
                break;
            case BannerType.TopBanner:
                Vector3 bottomPosition = this.bottomObj.transform.localPosition;
                bottomPosition.y = 0;
                this.topObj.transform.localPosition = bottomPosition;
                break;
        }
    }

    public override void UIReActive()
    {
        // Refreshes the gift button and re-initializes the top bar whenever the window becomes
        // active again.
        ShowSpecialOfferGift();
        StartUIData startUIData = MonoSingleton<GameViewController>.Instance.GetStartUIData();
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);
    }

    /// <summary>
    /// After 0.5 s, the daily reward takes priority. The special offer opens only when there is no
    /// reward, the offer is available, and SpecialOfferUI has not already set
    /// SpecialRecommonUIHasOpen.
    /// </summary>
    IEnumerator CheckDailyReward()
    {
        yield return new WaitForSeconds(0.5f);
        if (MonoSingleton<GameViewController>.Instance.CheckRewardShow())
        {
            MonoSingleton<GameViewController>.Instance.Show("DailyRewardSelectUI");
        }
        else if (MonoSingleton<GameViewController>.Instance.CheckSpecialOfferShow() && !MonoSingleton<GameViewController>.Instance.SpecialRecommonUIHasOpen)
        {
            MonoSingleton<GameViewController>.Instance.Show("SpecialOfferUI");
        }
    }
    void SetBg(string bgKey)
    {
        // If the effect pool also holds the background key, that effect is spawned under the
        // background one sorting order below the window's highest order.
        BgImg.sprite = ResourceManager.TexturePool[bgKey];
        if (ResourceManager.EffectPool.ContainsKey(bgKey))
        {
            GameObject bgEffect = Instantiate(ResourceManager.EffectPool[bgKey]);
            bgEffect.transform.parent = BgImg.transform;
            bgEffect.transform.localPosition = Vector3.zero;
            bgEffect.transform.localRotation = Quaternion.identity;
            bgEffect.transform.localScale = Vector3.one;
            if (bgEffect.GetComponent<ParticleLayerSet>() != null)
            {
                bgEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder - 1;
                bgEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
            }
        }
    }

    /// <summary>
    /// If consent is already recorded, it runs the reward check, shows the gift and enables play.
    /// Otherwise play stays disabled until the country request answers. For EU users, GDPR is
    /// opened and the consent window is shown without a reward check. For other users, GDPR is
    /// closed and the reward check runs. If the request fails, GDPR is opened but play is still
    /// enabled and the reward check runs. Only the already-consented branch sets up the gift button
    /// here.
    /// </summary>
    void ShowGDPR()
    {
        if (MonoSingleton<GameViewController>.Instance.CheckIsUserSetGdpr() == true)
        {
            StartCoroutine(CheckDailyReward());
            ShowSpecialOfferGift();
            LevelBtn.gameObject.SetAct(true);
        }
        else
        {
            LevelBtn.gameObject.SetAct(false);
            MonoSingleton<GameViewController>.Instance.RequestIPCountry(() =>
            {
                LevelBtn.gameObject.SetAct(true);
                if (MonoSingleton<GameViewController>.Instance.CheckUserIPIsEU() == true)
                {
                    MonoSingleton<GameViewController>.Instance.SetGdprOpen(true);
                    MonoSingleton<GameViewController>.Instance.Show("YourHelpIsNeededUI");
                    BrivaRix.Analytics.GTAController.GTAGDPRPageShow(1);
                }
                else
                {
                    MonoSingleton<GameViewController>.Instance.SetGdprOpen(false, true);
                    Debug.LogWarning("GDPR:HiSDK:IsNotEU Auto Close GDPR！");
                    StartCoroutine(CheckDailyReward());
                }
            }, () =>
            {
                MonoSingleton<GameViewController>.Instance.SetGdprOpen(true);
                LevelBtn.gameObject.SetAct(true);
                StartCoroutine(CheckDailyReward());
            });
        }
    }

    /// <summary>
    /// Shows the gift button while the offer is available. If it is already visible, only the
    /// effect's sorting is refreshed; shown again after a hide, the effect and click handler of the
    /// earlier showing are replaced.
    /// </summary>
    void ShowSpecialOfferGift()
    {
        if (MonoSingleton<GameViewController>.Instance.CheckSpecialOfferShow())
        {
            if (BuyBoxBg.gameObject.activeSelf)
            {
                if (Gift)
                {
                    Gift.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
                    Gift.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
                }
                return;
            }
            BuyBoxBg.gameObject.SetAct(true);
            if (Gift)
            {
                Destroy(Gift);
            }
            Gift = Instantiate(ResourceManager.EffectPool["StartUI_BuyBox_01"]);
            Gift.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
            Gift.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
            Gift.transform.parent = BuyBoxBg.transform;
            // Offsets the gift effect by (5, 5) inside the button.
            Gift.transform.localPosition = new Vector3(5, 5, 0);
            Gift.transform.localRotation = Quaternion.identity;
            Gift.transform.localScale = Vector3.one;

            // Clears earlier handlers so that repeated showings do not stack click handlers.
            BuyBoxBg.onClick.RemoveAllListeners();
            BuyBoxBg.onClick.AddListener(() =>
                        {
                            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                            // Availability is checked again at click time, so a button left over
                            // from an offer that has ended opens nothing.
                            if (MonoSingleton<GameViewController>.Instance.CheckSpecialOfferShow())
                            {
                                MonoSingleton<GameViewController>.Instance.Show("SpecialOfferUI");
                            }
                        });
        }
        else
        {
            BuyBoxBg.gameObject.SetAct(false);
        }
    }

    /// <summary>
    /// Yielding a plain value waits one frame in Unity, then the current level starts.
    /// </summary>
    IEnumerator AutoEnter()
    {
        yield return 1;
        MonoSingleton<GameViewController>.Instance.PlayGame(currentUIData.CurrentLevelId);
    }
}
