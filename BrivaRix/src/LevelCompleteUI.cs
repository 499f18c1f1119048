/*
 * Plays the level-complete window. UIInit reads LevelCompleteUIData, picks the single-word or
 * multi-word answer panel, primes the pack progress bar and gold counter, spawns two pooled
 * particle effects and starts ShowAnimation. That coroutine reveals panels one after another with
 * DOTween scale and fade tweens, spaced by the serialized wait fields. It then grants the coin
 * reward, may open the rating window and fades in Next. Closed hides everything again through
 * ResetUI and returns the effects to the pool, so the next show starts from the same state.
 */
using UnityEngine;
using System.Collections;
using BrivaRix.UIFramework;
using UnityEngine.UI;
using BrivaRix.HiGame.View.Data;
using BrivaRix.HiGame.View;
using DG.Tweening;
using BrivaRix.HiGame;
using BrivaRix.Common.Enum;
using BrivaRix.Analytics;
using BrivaRix.Common.Data;
using BrivaRix.Common;

public class LevelCompleteUI : UIWindowBase
{
    [SerializeField]
    private GameObject LevelCompleteObj;
    [SerializeField]
    private GameObject RewarCoinObj;
    [SerializeField]
    private Text RewarCoinObjNum;
    [SerializeField]
    private GameObject ProcessBarObj;
    [SerializeField]
    private GameObject BarObj;
    [SerializeField]
    private Transform RewardBox;
    [SerializeField]
    private GameObject ThemeObj;
    [SerializeField]
    private GameObject WordRootObj;
    [SerializeField]
    private GameObject NextBtnObj;
    [SerializeField]
    private LevelSingleAnswerCenterUI LevelSingleAnswerObj;
    [SerializeField]
    private GameObject SingleWordItemPanleObj;
    [SerializeField]
    private LevelMultiAnswerCenterUI LevelMultieAnswerObj;
    [SerializeField]
    private GameObject BannerMovePanelObj;
    [SerializeField]
    private Image FrontBarImage;
    [SerializeField]
    private Text BarText;
    [SerializeField]
    private Button NextBtn;
    [SerializeField]
    private GameObject GoldObj;
    [SerializeField]
    private Transform FlyCoinEndPostion;
    [SerializeField]
    private Text GoldText;

    /// <summary>
    /// Kept from UIInit so the coroutine and the rating and reward checks read the same level data.
    /// </summary>
    private LevelCompleteUIData currentUIData;

    /// <summary>
    /// Pooled instances created in UIInit and recycled in Closed; null before the first UIInit.
    /// </summary>
    private GameObject topEffect;
    private GameObject goldCoinEffect;

    /// <summary>
    /// Captured in Start and restored by ResetUI, because the finished-pack path slides the box
    /// with DOLocalMoveX.
    /// </summary>
    private Vector3 rewardBoxStartPosition;

    /// <summary>
    /// Child path inside the top effect prefab that holds the title Text; if Find returns null, the
    /// GetComponent call in UIInit throws.
    /// </summary>
    private string levelCompleteTextPath = "JieSuan_01/Text";

    #region Show 锁
    [SerializeField]
    private RectTransform rect;
    /// <summary>
    /// Scales pixel values to a 1334-high reference; for example, a 2668-pixel-tall screen gives
    /// 0.5. This is read on each use.
    /// </summary>
    private float screenAdaptValue => 1334f / Screen.height;
    #endregion

    #region Show动画变量
    /// <summary> levelCompleteObj的初始缩放值 </summary> 
    [SerializeField]
    private float LevelCompleteObjStartScale = 0.4f;
    /// <summary> levelCompleteObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float LevelCompleteObjScaleDuration = 0.8f;
    /// <summary> levelCompleteObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float LevelCompleteObjFadeDuration = 0.8f;
    /// <summary>
    /// Starting alpha for the fade; 0 makes the panel fade in from fully transparent.
    /// </summary>
    [SerializeField]
    private float LevelCompleteObjStartFade = 0;
    /// <summary> rewarCoinObj的初始缩放值 </summary> 
    [SerializeField]
    private float RewarCoinObjStartScale = 0.4f;
    /// <summary> rewarCoinObj的initStyle 持续时长 </summary>
    [SerializeField]
    private float RewarCoinObjScaleDuration = 0.8f;
    /// <summary> rewarCoinObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float RewarCoinObjFadeDuration = 0.8f;
    [SerializeField]
    private float RewarCoinObjStartFade = 0;
    /// <summary> rewarCoinObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float RewarCoinObjWait = 0.8f;
    /// <summary>
    /// Delay between the box-opening sound and showing the +reward number.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjNumShowWait = 0.8f;
    /// <summary>
    /// Total delay from the box sound to the gold fly; the coroutine waits only the part left after
    /// RewarCoinObjNumShowWait, so with both at 0.8 the second wait is zero.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjNumWait = 0.8f;

    //进度条
    /// <summary> processBarObj的初始缩放值 </summary> 
    [SerializeField]
    private float ProcessBarObjStartScale = 0.4f;
    /// <summary> processBarObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float ProcessBarObjScaleDuration = 0.8f;
    /// <summary> processBarObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float ProcessBarObjFadeDuration = 0.8f;
    [SerializeField]
    private float ProcessBarObjStartFade = 0;
    /// <summary> processBarObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float ProcessBarObjWait = 0.8f;
    [SerializeField]
    private float ProcessBarObjClose = 1.2f;
    /// <summary>
    /// Pause before the bar is hidden, used only when the pack's last level is done.
    /// </summary>
    [SerializeField]
    private float BarColseWait = 0.8f;
    //Theme
    /// <summary> themeObj的初始缩放值 </summary> 
    [SerializeField]
    private float ThemeObjStartScale = 0.4f;
    /// <summary> themeObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float ThemeObjScaleDuration = 0.8f;
    /// <summary> themeObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float ThemeObjFadeDuration = 0.8f;
    [SerializeField]
    private float ThemeObjStartFade = 0;
    /// <summary> themeObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float ThemeObjWait = 0.8f;
    //WordRootObj
    /// <summary> wordRootObj的初始缩放值 </summary> 
    [SerializeField]
    private float WordRootObjStartScale = 0.4f;
    /// <summary> wordRootObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float WordRootObjScaleDuration = 0.8f;
    /// <summary> wordRootObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float WordRootObjFadeDuration = 0.8f;
    [SerializeField]
    private float WordRootObjStartFade = 0;
    /// <summary> wordRootObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float WordRootObjWait = 0.8f;
    //答案
    /// <summary> levelSingleAnswerObj的初始缩放值 </summary> 
    [SerializeField]
    private float LevelSingleAnswerObjStartScale = 0.4f;
    /// <summary> levelSingleAnswerObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float LevelSingleAnswerObjScaleDuration = 0.8f;
    /// <summary> levelSingleAnswerObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float LevelSingleAnswerObjFadeDuration = 0.8f;
    [SerializeField]
    private float LevelSingleAnswerObjStartFade = 0;
    /// <summary> levelSingleAnswerObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float LevelSingleAnswerObjWait = 0.8f;
    //下一关
    /// <summary> nextBtnObj的初始缩放值 </summary> 
    [SerializeField]
    private float NextBtnObjStartScale = 0.4f;
    /// <summary> nextBtnObj的initStyle 持续时长 </summary> 
    [SerializeField]
    private float NextBtnObjScaleDuration = 0.8f;
    /// <summary> nextBtnObj的initFade 持续时长 </summary> 
    [SerializeField]
    private float NextBtnObjFadeDuration = 0.8f;
    [SerializeField]
    private float NextBtnObjStartFade = 0;
    /// <summary> nextBtnObj动画开始前的等待时间 </summary> 
    [SerializeField]
    private float NextBtnObjWait = 0.8f;

    /// <summary>
    /// Duration and lead-in of the reward box slide that follows a finished pack.
    /// </summary>
    [SerializeField]
    private float RewardBoxMoveTime = 1.2f;
    [SerializeField]
    private float RewardBoxMoveWait = 1.2f;
    #endregion

    #region 原生
    // Use this for initialization
    private void Start()
    {
        if (NextBtn != null)
        {
            NextBtn.onClick.AddListener(() =>
            {
                
                MonoSingleton< AudioManager >.Instance.PlayAudio("s_click");
                // When the game reports clearance and the ComingSoon preference is set, Next opens
                // ComingSoonUI instead of advancing; otherwise it starts the next level and then
                // calls PlayInsertAds.
                if (GameViewController.Instance.IsClearance()&& PlayerPrefs.GetInt("ComingSoon", 0) >= 1)
                {
                    GameViewController.Instance.Show("ComingSoonUI");
                }
                else
                {

                    MonoSingleton<PlayViewController>.Instance.PlayNext();
                    GameViewController.Instance.PlayInsertAds();
                }
            });
        }
        // ResetUI moves the box back to this position after the slide.
        rewardBoxStartPosition = RewardBox.localPosition;
    }

    public override void UIInit(IUIData data)
    {
        // The +reward number stays hidden until the coroutine reveals it.
        Extensions.SetAct(RewarCoinObjNum.gameObject, false);
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_level_success");
        // The cast assumes LevelCompleteUIData; any other IUIData throws.
        LevelCompleteUIData uiData = (LevelCompleteUIData)data;
        currentUIData = uiData;
        ChangeUIType(uiData);
        if (uiData.IsShowProgressBar)
        {
            // The bar starts one level behind so the coroutine can animate the step just finished:
            // progress 3 of 10 shows fill 0.2 and text 2/10.
            FrontBarImage.fillAmount = (float)(uiData.PackLevelProgress - 1) / (float)uiData.PackLevelCount;
            BarText.text = uiData.PackLevelProgress - 1 + "/" + uiData.PackLevelCount;
        }
        // With no reward the number and gold counter stay hidden, and ShowAnimation skips the
        // reward block, so nothing turns them back on.
        if (uiData.Reward <= 0)
        {
            RewarCoinObjNum.gameObject.SetActive(false);
            GoldObj.SetActive(false);
        }


        // Seeds the counter with the stored amount of item 100001; PlayAnimation later parses this
        // text, so it has to stay a plain integer string.
        GoldText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Item100001].ToString();
        RewarCoinObjNum.text = "+"+ uiData.Reward.ToString();
        SingleWordItemPanleObj.SetActive(false);
        //创建特效
        //Top
        topEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(LevelCompleteObj.transform, "LevelCompletedUI_Top_01");
        // Both effects get this window's MaxSortingOrder as their particle target layer before
        // SetTargetLowLayer runs.
        topEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        topEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
        Text topEffectText = topEffect.transform.Find(levelCompleteTextPath).GetComponent<Text>();
        // Keeps the prefab's own font if Resources has no Font/FontBold.
        Font font = Resources.Load<Font>("Font/FontBold");
        if (font != null)
            topEffectText.font = font;
        topEffectText.fontSize = 40;
        // With the ComingSoon preference set, the title shows LevelId as is; otherwise it shows
        // LevelId minus one, so LevelId 12 shows 11.
        if (PlayerPrefs.GetInt("ComingSoon", 0) >= 1)
        {

            topEffectText.text = string.Format(ResourceManager.TextDataPool["LevelCompleteUI_Text"].Value, currentUIData.LevelId);
        }
        else
        {

            topEffectText.text = string.Format(ResourceManager.TextDataPool["LevelCompleteUI_Text"].Value, currentUIData.LevelId-1);
        }


        topEffect.SetActive(true);

        //goldCoin
        goldCoinEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(RewarCoinObj.transform, "LevelCompletedUI_CurrencyAward_02");
        goldCoinEffect.SetActive(true);
        goldCoinEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        goldCoinEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        // The coroutine belongs to this component and stops if the component is disabled.
        StartCoroutine(ShowAnimation());
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        BannerMovePanelObj.transform.localPosition = Vector3.zero;
        // The inset above safeArea.yMax is used in raw pixels when a banner is present, and scaled
        // to the 1334 reference otherwise. On a 2668-pixel screen with yMax 2600, the 68-pixel
        // inset becomes 34 when bannerHeight is 0.
        float safeareaOffsetHeight = (bannerHeight > 0.01f ? 1 : screenAdaptValue) * (Screen.height - Screen.safeArea.yMax);
        switch (bannerType)
        {
            case BannerType.Top:
                // Top banner: the bottom edge stays flush and the top edge drops by the banner
                // height plus the inset.
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = new Vector2(rect.offsetMin.x, -bannerHeight - safeareaOffsetHeight);
                break;
            case BannerType.Bottom:
                // Bottom banner: the top edge drops by the inset and the bottom edge rises by the
                // banner height; any other banner type leaves the rect unchanged.
                rect.offsetMax = new Vector2(0, 0 - safeareaOffsetHeight);
                rect.offsetMin = new Vector2(rect.offsetMin.x, bannerHeight);
                break;
        }
    }

    public override void Closed()
    {
        // Returns every animated part to its hidden start state so the next UIInit can replay the
        // sequence.
        ResetUI();
        BannerMovePanelObj.transform.localPosition = Vector3.zero;
        if (topEffect != null)
        {
            // The effects go back to the pool rather than being destroyed; the fields keep their
            // references until the next UIInit replaces them.
            GameObjectPoolManager.Recycle(topEffect);
        }
        if (goldCoinEffect != null)
        {
            GameObjectPoolManager.Recycle(goldCoinEffect);
        }
    }
    #endregion
    #region 功能
    private void ResetUI()
    {
        // BarObj and RewardBox end up active because the finished-pack path hides the bar and the
        // reward path hides the box.
        RewardBox.gameObject.SetActive(false);
        LevelCompleteObj.SetActive(false);
        RewarCoinObj.SetActive(false);
        ProcessBarObj.SetActive(false);
        BarObj.SetActive(true);
        RewardBox.gameObject.SetActive(true);
        RewardBox.localPosition = rewardBoxStartPosition;
        ThemeObj.SetActive(false);
        WordRootObj.SetActive(false);
        NextBtnObj.SetActive(false);
        LevelSingleAnswerObj.gameObject.SetActive(false);
        LevelMultieAnswerObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// The object has to carry a CanvasGroup, or the fade call throws. Scale and alpha are set
    /// before the tweens start so the panel does not flash at full size.
    /// </summary>
    private void ShowSingleAnimation(GameObject obj, float startObjScale, float objScaleDuration, float startObjFade, float objFadeDuration)
    {
        obj.SetActive(true);
        obj.transform.localScale = new Vector3(startObjScale, startObjScale, startObjScale);
        obj.transform.DOScale(1, objScaleDuration);
        obj.GetComponent<CanvasGroup>().alpha = startObjFade;
        obj.GetComponent<CanvasGroup>().DOFade(1, objFadeDuration);
    }

    private IEnumerator ShowAnimation()
    {
        // The steps run in order, each waiting its own serialized delay before the next panel
        // appears; with the defaults every wait is 0.8 seconds.
        ShowSingleAnimation(LevelCompleteObj, LevelCompleteObjStartScale, LevelCompleteObjScaleDuration, LevelCompleteObjStartFade, LevelCompleteObjFadeDuration);

        // Multi-word levels reveal the theme and then the word root; any other type reveals the
        // single-word panel that UIInit hid.
        if (currentUIData.LevelCompleteUIType == LevelCompleteUIType.MultiWord)
        {
            yield return new WaitForSeconds(ThemeObjWait);
            ShowSingleAnimation(ThemeObj, ThemeObjStartScale, ThemeObjScaleDuration, ThemeObjStartFade, ThemeObjFadeDuration);
            yield return new WaitForSeconds(WordRootObjWait);
            ShowSingleAnimation(WordRootObj, WordRootObjStartScale, WordRootObjScaleDuration, WordRootObjStartFade, WordRootObjFadeDuration);
        }
        else
        {
            yield return new WaitForSeconds(LevelSingleAnswerObjWait);
            ShowSingleAnimation(SingleWordItemPanleObj.gameObject, LevelSingleAnswerObjStartScale, LevelSingleAnswerObjScaleDuration, LevelSingleAnswerObjStartFade, LevelSingleAnswerObjFadeDuration);
        }

        // The bar is animated inline instead of through ShowSingleAnimation so that the fill tween
        // can start in OnComplete, after the fade ends.
        if (currentUIData.IsShowProgressBar)
        {
            yield return new WaitForSeconds(ProcessBarObjWait);
            ProcessBarObj.SetActive(true);
            ProcessBarObj.transform.localScale = new Vector3(ProcessBarObjStartScale, ProcessBarObjStartScale, ProcessBarObjStartScale);
            ProcessBarObj.GetComponent<CanvasGroup>().alpha = ProcessBarObjStartFade;
            ProcessBarObj.transform.DOScale(1, ProcessBarObjScaleDuration);
            ProcessBarObj.GetComponent<CanvasGroup>().DOFade(1, ProcessBarObjFadeDuration).OnComplete(() =>
            {
                // Fills from the primed value to the real ratio over 0.5 seconds, for example 0.2
                // to 0.3 for progress 3 of 10.
                FrontBarImage.DOFillAmount((float)currentUIData.PackLevelProgress / currentUIData.PackLevelCount, 0.5f).SetEase(Ease.Linear);
                BarText.text = currentUIData.PackLevelProgress + "/" + currentUIData.PackLevelCount;


            });
            // Only on the pack's last level does the bar hide and the reward box slide to local x
            // 20. The coroutine does not wait for the fade or fill tweens before these steps.
            if (currentUIData.PackLevelProgress == currentUIData.PackLevelCount)
            {
                yield return new WaitForSeconds(BarColseWait);
                BarObj.SetActive(false);
                yield return new WaitForSeconds(RewardBoxMoveWait);
                RewardBox.DOLocalMoveX(20, RewardBoxMoveTime);
            }
        }
        else
        {
            ProcessBarObj.SetActive(false);
        }
        // The coin panel appears and the box hides. The opening sound plays 0.75 seconds later,
        // then the +number shows. Finally coins fly to FlyCoinEndPostion and the gold display
        // counts up.
        if (currentUIData.Reward > 0)
        {
            yield return new WaitForSeconds(RewarCoinObjWait);
            ShowSingleAnimation(RewarCoinObj, RewarCoinObjStartScale, RewarCoinObjScaleDuration, RewarCoinObjStartFade, RewarCoinObjFadeDuration);
            RewardBox.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.75f);
            MonoSingleton<AudioManager>.Instance.PlayAudio("openBox");
            yield return new WaitForSeconds(RewarCoinObjNumShowWait);

            RewarCoinObjNum.gameObject.SetActive(true);
            yield return new WaitForSeconds(RewarCoinObjNumWait - RewarCoinObjNumShowWait);

            GoldObj.SetActive(true);
            MonoSingleton<GameViewController>.Instance.AddGlod(RewarCoinObj.transform, FlyCoinEndPostion, currentUIData.Reward);
            RefreshGlod();
        }
        // The rating window opens when LevelId minus one matches the rate data's level and Rated
        // is still 0; the flag is written first, so it stays closed afterwards while the
        // preference persists.
        if (currentUIData.LevelId - 1 == MonoSingleton<GameViewController>.Instance.GetRateUIData().LevelId
       && PlayerPrefs.GetInt("Rated", 0) == 0)
        {
            PlayerPrefs.SetInt("Rated", 1);
            GameViewController.Instance.Show("RateUI");
        }
       
            yield return new WaitForSeconds(NextBtnObjWait);
            // A scale of 1 with zero duration means the Next button only fades in.
            ShowSingleAnimation(NextBtnObj, 1, 0, NextBtnObjStartFade, NextBtnObjFadeDuration);

        // Assigned last, so it is set only if the coroutine runs to the end.
        MonoSingleton<GameViewController>.Instance.MaxRewardLevelId = currentUIData.LevelId;
    }


    private void ChangeUIType(LevelCompleteUIData uiData)
    {
        // The default case leaves both answer panels as they are; only the multi-word panel
        // receives the clue.
        switch (uiData.LevelCompleteUIType)
        {
            case LevelCompleteUIType.MultiWord:
                LevelSingleAnswerObj.gameObject.SetActive(false);
                LevelMultieAnswerObj.gameObject.SetActive(true);
                LevelMultieAnswerObj.InitUI(new LevelConpleteCenterUIData { AnswerList = uiData.AnswerList,  Reward = uiData.Reward, Clue = uiData.Clue });
                break;
            case LevelCompleteUIType.SingleWord:
                LevelSingleAnswerObj.gameObject.SetActive(true);
                LevelMultieAnswerObj.gameObject.SetActive(false);
                LevelSingleAnswerObj.InitUI(new LevelConpleteCenterUIData { AnswerList = uiData.AnswerList,  Reward = uiData.Reward });
                break;
            default:
                break;
        }
    }
    #endregion

    public void RefreshGlod()
    {
        StartCoroutine(PlayAnimation());
    }
    /// <summary>
    /// After one second, ten steps 0.025 seconds apart each lerp from the value last shown toward
    /// the stored gold with t = 0.1, 0.2, up to 1.0. This eases out: going from 100 to 200, the
    /// first two steps show 110 and 128. The final line writes the exact stored amount.
    /// </summary>
    private IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(1f);
        float time = 0;
        for (int i = 0; i < 10; i++)
        {
            time += 0.1f;
            yield return new WaitForSeconds(0.025f);
            // int.Parse throws if GoldText does not hold a plain integer.
            int shownGold = (int)Mathf.Lerp(int.Parse(GoldText.text), MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Item100001], time);
            GoldText.text = shownGold.ToString();
        }
        GoldText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Item100001].ToString();
    }

}
