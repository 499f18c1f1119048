/*
 * Drives the settings window: Start wires every button once, UIInit and UIDataChanged copy a
 * SettingsUIData snapshot into the toggle visuals, and two coroutines slide and fade the panel in
 * and out. Toggle clicks first tell GameViewController the new state, then request the click
 * sound, then swap the visible button and image pair, so the shown pair matches the last request.
 * The panel position and CanvasGroup alpha are shared by ShowUIAnimation, CloseUIAnimation and
 * Closed, and ShowUIAnimation and Closed put them back to the off-screen, transparent start.
 * Thirty taps on BackDoorBtn open a separate overlay window drawn above this one.
 */
using System.Collections;
using DG.Tweening;
using BrivaRix.Analytics;
using BrivaRix.Common;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class SettingsUI : UIWindowBase
{
    /// <summary>
    /// 遮罩按钮
    /// </summary>
    [SerializeField]
    private Button MaskBtn;
    /// <summary>
    /// 回到主页按钮
    /// </summary>
    [SerializeField]
    private Button HomeBtn;
    /// <summary>
    /// 邮件联系我们
    /// </summary>
    [SerializeField]
    private Button EmailUSBtn;
    /// <summary>
    /// 游戏评论
    /// </summary>
    [SerializeField]
    private Button RateBtn;
    /// <summary>
    /// 帮助
    /// </summary>
    [SerializeField]
    private Button HelpBtn;
    /// <summary>
    /// Facebook
    /// </summary>
    [SerializeField]
    private Button FacebookBtn;
    /// <summary>
    /// 恢复购买按钮
    /// </summary>
    [SerializeField]
    private Button RestoreBtn;
    /// <summary>
    /// 声音关闭按钮
    /// </summary>
    [SerializeField]
    private Button SoundMuteBtn;
    /// <summary>
    /// 声音打开按钮
    /// </summary>
    [SerializeField]
    private Button SoundOpenBtn;
    /// <summary>
    /// 声音开启图片
    /// </summary>
    [SerializeField]
    private Image SbgOnImg;
    /// <summary>
    /// 声音关闭图片
    /// </summary>
    [SerializeField]
    private Image SbgOffImg;
    /// <summary>
    /// 音乐关闭按钮
    /// </summary>
    [SerializeField]
    private Button MusicMuteBtn;
    /// <summary>
    /// 音乐打开按钮
    /// </summary>
    [SerializeField]
    private Button MusicOpenBtn;
    /// <summary>
    /// 音乐打开图片
    /// </summary>
    [SerializeField]
    private Image MbgOnImg;
    /// <summary>
    /// 音乐关闭图片
    /// </summary>
    [SerializeField]
    private Image MbgOffImg;
    /// <summary>
    /// 通知打开按钮
    /// </summary>
    [SerializeField]
    private Button NotificationOpenBtn;
    /// <summary>
    /// 通知打开图片
    /// </summary>
    [SerializeField]
    private Image NbgOnImg;
    /// <summary>
    /// 通知关闭图片
    /// </summary>
    [SerializeField]
    private Image NbgOffImg;
    /// <summary>
    /// 通知关闭按钮
    /// </summary>
    [SerializeField]
    private Button NotificationCloseBtn;
    /// <summary>
    /// 隐私政策按钮
    /// </summary>
    [SerializeField]
    private Button PrivacyPolicyBtn;
    /// <summary>
    /// 管理我的数据按钮
    /// </summary>
    [SerializeField]
    private Button ManageMyDataBtn;
    /// <summary>
    /// 游戏版本号
    /// </summary>
    [SerializeField]
    private Text VersionText;
    /// <summary>
    /// 设置文本
    /// </summary>
    [SerializeField]
    private Text SetupText;
    /// <summary>
    /// 商店文本
    /// </summary>
    [SerializeField]
    private Text ShopText;
    /// <summary>
    /// 联系我们文本
    /// </summary>
    [SerializeField]
    private Text ContactUsText;
    /// <summary>
    /// 游戏评论文本
    /// </summary>
    [SerializeField]
    private Text RateText;
    /// <summary>
    /// 帮助文本
    /// </summary>
    [SerializeField]
    private Text HelpText;
    /// <summary>
    /// Facebook文本
    /// </summary>
    [SerializeField]
    private Text FaceBookLoginText;
    /// <summary>
    /// Facebook logout文本
    /// </summary>
    [SerializeField]
    private Text FaceBookLogOutText;
    /// <summary>
    /// 恢复购买文本
    /// </summary>
    [SerializeField]
    private Text RestoreText;
    /// <summary>
    /// 声音文本
    /// </summary>
    [SerializeField]
    private Text SoundText;
    /// <summary>
    /// 音乐文本
    /// </summary>
    [SerializeField]
    private Text MusicText;
    /// <summary>
    /// 通知文本
    /// </summary>
    [SerializeField]
    private Text NotificationText;
    /// <summary>
    /// 后门按钮
    /// </summary>
    [SerializeField]
    private Button BackDoorBtn;
    /// <summary>
    /// UI显示时间
    /// </summary>
    [SerializeField]
    private float ShowUITime = 0.8f;

    /// <summary>
    /// 当前UI数据
    /// </summary>
    private SettingsUIData currentUIData;
    /// <summary>
    /// 底部节点
    /// </summary>
    [SerializeField]
    private GameObject bottomObj;
    /// <summary>
    /// Banner广告区域
    /// </summary>
    [SerializeField]
    private GameObject BannerMovePanel;
    /// <summary>
    /// 开始位置
    /// </summary>
    private Vector3 startPostion = new Vector3(-700, 0, 0);
    /// <summary>
    /// 屏幕分辨率适配
    /// </summary>
    private float screenAdaptValue => 1334f / Screen.height;
    /// <summary>
    /// 需要移动的控制节点
    /// </summary>
    [SerializeField]
    private GameObject ControlPosObj;
    /// <summary>
    /// 渐变透明的节点
    /// </summary>
    private CanvasGroup canvasGroup;
    /// <summary>
    /// 后门按钮点击次数
    /// </summary>
    private int backdoorTapCount = 0;

    #region UI初始化

    /// <summary>
    /// Runs once when the component starts, so each listener is added a single time; the
    /// CanvasGroup is cached here and made transparent so the panel stays invisible until
    /// ShowUIAnimation fades it in.
    /// </summary>
    private void Start()
    {
        canvasGroup = ControlPosObj.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        // Counts taps for as long as the window lives; on the 30th tap the overlay opens and the
        // count restarts from zero, and Closed also clears it so taps do not carry over between
        // openings.
        BackDoorBtn.onClick.AddListener(() =>
        {
            backdoorTapCount += 1;
            if (backdoorTapCount >= 30)
            {
                ShowBackDoor();
                backdoorTapCount = 0;
            }
        });

        // The optional buttons are null-checked so a prefab without them still works; the music,
        // sound and notification buttons further down are used without a check and must be
        // assigned.
        if (MaskBtn != null) MaskBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            // Tapping the mask closes through the animated path, so the panel slides out before
            // the window manager is asked to close it.
            StartCoroutine(CloseUIAnimation());
        });

        if (PrivacyPolicyBtn != null) PrivacyPolicyBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.OpenPrivacyPolicyWeb();
        });

        if (ManageMyDataBtn != null) ManageMyDataBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show("OprStrpoUI");
        });

        if (HomeBtn != null) HomeBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show("StartUI");
            GameViewController.Instance.ExitGamePlay();
        });

        if (RateBtn != null) RateBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.GotoRate();
        });

        if (HelpBtn != null) HelpBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        });

        if (FacebookBtn != null) FacebookBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show("FaceBookLoadingUI");
        });

        if (EmailUSBtn != null) EmailUSBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.ContactUs();
        });

        if (RestoreBtn != null) RestoreBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show("WaitUI");
        });

        // MusicMuteBtn is visible only while music is off (see SetMusic), so clicking it turns
        // music on; MusicOpenBtn is the reverse and turns it off.
        MusicMuteBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetMusicEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetMusic(true);
        });

        MusicOpenBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetMusicEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetMusic(false);
        });

        // Same pairing as music: SoundMuteBtn shows while sound is off and enables it.
        // SetSoundEnable is called before the click sound is requested, so the request is made
        // under the new setting.
        SoundMuteBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetSoundEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetSound(true);
        });

        SoundOpenBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetSoundEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetSound(false);
        });

        // Despite its name, this button is shown while notifications are off and turns them on;
        // the one shown while they are on turns them off and sends the close-notification event.
        NotificationCloseBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetNotificationEnable(true);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetNotification(true);
        });

        NotificationOpenBtn.onClick.AddListener(() =>
        {
            GameViewController.Instance.SetNotificationEnable(false);
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            SetNotification(false);
            GTAController.GTACloseNotificationEvent();
        });
    }

    /// <summary>
    /// Called with the window's data when it opens. The explicit cast throws InvalidCastException
    /// if any other IUIData type is passed. The banner panel is reset to its origin, the four
    /// visual states are applied from the snapshot, and the slide-in animation is started last.
    /// </summary>
    public override void UIInit(IUIData UIData)
    {
        BannerMovePanel.transform.localPosition = Vector3.zero;
        SettingsUIData settingsUIData = (SettingsUIData)UIData;
        if (settingsUIData.Version != null)
        {
            // Version is only null-checked and shown through ToString, so it can be any reference
            // type; a null Version leaves the previous text in place.
            VersionText.text = settingsUIData.Version.ToString();
        }
        currentUIData = settingsUIData;
        SetMusic(currentUIData.IsMusicEnable);
        SetSound(currentUIData.IsSoundEnable);
        SetNotification(currentUIData.IsNotificationEnable);
        SetFaceBookBtn(settingsUIData.IsFacebookLoggedIn);

        StartCoroutine(ShowUIAnimation());
    }

    /// <summary>
    /// Refreshes the same toggle, version and Facebook state as UIInit when the data changes while
    /// the window is open, but leaves the banner panel and the animation alone.
    /// </summary>
    public override void UIDataChanged(IUIData UIData)
    {
        SettingsUIData settingsUIData = (SettingsUIData)UIData;
        SetMusic(settingsUIData.IsMusicEnable);
        SetSound(settingsUIData.IsSoundEnable);
        SetNotification(settingsUIData.IsNotificationEnable);
        if (settingsUIData.Version != null)
        {
            VersionText.text = settingsUIData.Version.ToString();
        }
        SetFaceBookBtn(settingsUIData.IsFacebookLoggedIn);
        currentUIData = settingsUIData;
    }

    /// <summary>
    /// 显示Banner
    /// </summary>
    /// <param name="bannerType"></param>
    /// <param name="bannerHeight"></param>
    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // A banner height above 0.01 keeps the inset in raw screen pixels; otherwise the inset is
        // scaled by 1334 / Screen.height. Example: Screen.height 2668 and safeArea.yMax 2580 give
        // an 88-pixel inset, which becomes 44 when bannerHeight is 0.
        float insetScale = bannerHeight > 0.01f ? 1 : screenAdaptValue;
        // Screen.height minus the safe area's top edge is the strip at the top of the screen that
        // lies outside the safe area.
        float safeAreaTopInset = insetScale * (Screen.height - Screen.safeArea.yMax);

        RectTransform rectTransform = BannerMovePanel.GetComponent<RectTransform>();
        // Any other BannerType leaves the panel's offsets unchanged.
        switch (bannerType)
        {
            // Top banner: the panel's top edge is pushed down by the banner height plus the top
            // safe-area inset, keeping it clear of both.
            case BannerType.ban_top:
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMin.x, -bannerHeight - safeAreaTopInset);
                break;

            // Bottom banner: offsetMax is set first, then offsetMin reads its current x and raises
            // the bottom edge by the banner height.
            case BannerType.ban_bottom:
                rectTransform.offsetMax = new Vector2(0, 0 - safeAreaTopInset);
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, bannerHeight);
                break;
        }
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Closed()
    {
        // Puts the panel back off-screen and transparent so a later open starts from the same
        // state, and clears the tap count.
        ControlPosObj.transform.localPosition = startPostion;
        canvasGroup.alpha = 0;
        backdoorTapCount = 0;
    }

    /// <summary>
    /// 设置音乐
    /// </summary>
    /// <param name="isOpen"></param>
    private void SetMusic(bool isOpen)
    {
        // Each toggle shows exactly one of its two buttons and one of its two images: for isOpen
        // true the open button and on-image are visible and the mute button and off-image hidden.
        // Each missing reference is skipped on its own.
        if (MusicMuteBtn != null) MusicMuteBtn.gameObject.SetActive(!isOpen);
        if (MusicOpenBtn != null) MusicOpenBtn.gameObject.SetActive(isOpen);
        if (MbgOffImg != null) MbgOffImg.gameObject.SetActive(!isOpen);
        if (MbgOnImg != null) MbgOnImg.gameObject.SetActive(isOpen);
    }
    /// <summary>
    /// 设置音效
    /// </summary>
    /// <param name="isOpen"></param>
    private void SetSound(bool isOpen)
    {
        // Same rule as SetMusic, applied to the sound pair.
        if (SoundMuteBtn != null) SoundMuteBtn.gameObject.SetActive(!isOpen);
        if (SoundOpenBtn != null) SoundOpenBtn.gameObject.SetActive(isOpen);
        if (SbgOffImg != null) SbgOffImg.gameObject.SetActive(!isOpen);
        if (SbgOnImg != null) SbgOnImg.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// 设置通知
    /// </summary>
    /// <param name="isOpen"></param>
    private void SetNotification(bool isOpen)
    {
        // Same rule; here the close button and off-image are the ones shown while notifications
        // are off.
        if (NotificationCloseBtn != null) NotificationCloseBtn.gameObject.SetActive(!isOpen);
        if (NotificationOpenBtn != null) NotificationOpenBtn.gameObject.SetActive(isOpen);
        if (NbgOffImg != null) NbgOffImg.gameObject.SetActive(!isOpen);
        if (NbgOnImg != null) NbgOnImg.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// 设置FB可显示按钮
    /// </summary>
    /// <param name="isFBConnected"></param>
    private void SetFaceBookBtn(bool isFBConnected)
    {
        // Shows the login label when not connected and the logout label when connected; the
        // FacebookBtn handler opens the same loading window in both cases.
        if (FaceBookLoginText != null) FaceBookLoginText.gameObject.SetActive(!isFBConnected);
        if (FaceBookLogOutText != null) FaceBookLogOutText.gameObject.SetActive(isFBConnected);
    }
    #endregion

    #region UI动画处理

    /// <summary>
    /// UI显示动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowUIAnimation()
    {
        // Waits one frame, then forces the start position and alpha so a reopen begins off-screen
        // and transparent whatever an earlier tween left behind.
        yield return null;
        ControlPosObj.transform.localPosition = startPostion;
        canvasGroup.alpha = 0;
        // The slide uses the serialized ShowUITime, while the panel fade is fixed at 0.8 seconds
        // and the mask fades in over 0.33; with the default ShowUITime of 0.8, slide and fade end
        // together.
        ControlPosObj.transform.DOLocalMove(Vector3.zero, ShowUITime);
        MaskBtn.gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.33f);
        canvasGroup.DOFade(1, 0.8f);
    }

    /// <summary>
    /// UI关闭动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator CloseUIAnimation()
    {
        // Slide, panel fade and mask fade all run in parallel over 0.33 seconds;
        // HiUIManager.Instance.Close is called 0.25 seconds in, before those tweens reach their
        // end values.
        ControlPosObj.transform.DOLocalMove(startPostion, 0.33f);
        canvasGroup.DOFade(0, 0.33f);
        MaskBtn.gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.33f);
        yield return new WaitForSeconds(0.25f);
        HiUIManager.Instance.Close();
    }
    #endregion;

    /// <summary>
    /// 展示后门
    /// </summary>
    private void ShowBackDoor()
    {
        // Loads the overlay prefab from a Resources path and creates a new instance each time the
        // tap count is reached.
        GameObject backdoorUI = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/BackDoorUI/BackDoorUI"));

        // Setting transform.parent keeps the world transform, so local position, rotation and
        // scale are reset afterwards to place the overlay at the parent's origin at unit scale.
        backdoorUI.transform.parent = this.transform.parent.transform;
        backdoorUI.transform.localPosition = Vector3.zero;
        backdoorUI.transform.localRotation = Quaternion.identity;
        backdoorUI.transform.localScale = Vector3.one;
        // Giving the overlay its own sorting, one above this window's MaxSortingOrder, draws it on
        // top of the settings window.
        backdoorUI.GetComponent<Canvas>().overrideSorting = true;
        backdoorUI.GetComponent<Canvas>().sortingOrder = this.MaxSortingOrder + 1;
    }
}
