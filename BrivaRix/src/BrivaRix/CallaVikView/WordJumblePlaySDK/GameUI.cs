/*
 * Drives the in-level play screen. UIInit spawns the top tips bar, applies a GameMainUIData
 * snapshot through SetUI and registers the window with PlayViewController, and UIDataChanged
 * reapplies later snapshots through the same SetUI path. SetUI toggles and labels the extra, clue,
 * hint and super-hint buttons, packs the visible buttons into slots, shifts the layers around a
 * banner ad and swaps the background. While the hint button is shown, Update fires a hint particle
 * every 15 seconds, and OnClickHint restarts that count. SetTopTipUI has to run before SetUI,
 * because SetUI uses topTipsUI without a null check.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    public class GameUI : BrivaRix.UIFramework.UIWindowBase
    {
        #region private feild

        public Transform CardParent;                       
        public Transform LineParent;                        
        public Transform ComboParent;
        public RectTransform HideParent;

        public Transform ExtraBtn;
        public Transform ExtraCollectParent;     
        public Transform ExtraBoxIcon;

        public Image HintBtn;
        public RectTransform SuperHintBtn;
        public RectTransform ClueBtn;
        public Transform NormalExtra;
        
        public Text ThemeLabel;
        public Image ThemeBg;
        public Text ClueLabel;               
        public GameObject ClueCoinIcon;              
        public Text HintLabel;               
        public GameObject HintCoinIcon;
        public Text SuperHintLabel;
        public GameObject SuperHintCoinIcon;
        public Text HintItemNumberLabel;
        public Text SuperHintItemNumberLabel;
        public Text ClueItemNumberLabel;
        public RectTransform TopLayer;
        public RectTransform MiddleLayer;
        public RectTransform BottomLayer;
        public Image BgImage;
        public Canvas selfCanvas;
        public Canvas BgCanvas;
        public Canvas HideCanvas;

        public AnimationCurve ThemeOpen;
        public AnimationCurve ThemeClose;

        /// <summary>
        /// Durations in seconds for PlayTheme's grow and shrink tweens.
        /// </summary>
        float openTime = 0.20f;
        float closeTime = 0.18f;
        /// <summary>
        /// Seconds the hint button must stay untouched before SetHintEffect runs again.
        /// </summary>
        float maxHintTime = 15f;

        /// <summary>
        /// Mirrors the HintShow flag from the last SetUI and gates the timer in Update.
        /// </summary>
        bool makeHintAnimLock;
        float nowHintTime;
        /// <summary>
        /// Converts screen pixels to the 1334-unit reference height. For example, a 2668 px screen
        /// gives 0.5, so an 88 px safe area becomes 44 units.
        /// </summary>
        float screenAdaptValue => 1334f / Screen.height;
        TopTipsUI topTipsUI;
        TopTipsUI.TopTipsUIData topTipsUIData;
        /// <summary>
        /// The ad layout applied last, which lets ShowBanner skip layout work when nothing has
        /// changed.
        /// </summary>
        BannerAdPosType NowAdType;
        #endregion

        #region Mono method

        private void Start()
        {
            // Overwrites any inspector value; GetBaseLayer reads and clamps this canvas.
            selfCanvas = gameObject.GetComponent<Canvas>();
        }

        private void Update()
        {
            if (makeHintAnimLock)
            {
                nowHintTime += Time.deltaTime;
                // The counter resets before the effect plays, so the effect repeats every
                // maxHintTime seconds for as long as the hint button stays visible.
                if (nowHintTime > maxHintTime)
                {
                    nowHintTime = 0;
                    SetHintEffect();
                }
            }
        }

        #endregion

        public override void UIInit(IUIData playUIData)
        {
            SetTopTipUI();
            SetUI((GameMainUIData)playUIData);
            MonoSingleton<PlayViewController>.Instance.RegistPlayUI(this);
            // Sets the hint button back to opaque, in case SetHintEffect left it almost
            // transparent.
            HintBtn.color = Color.white;
        }

        void SetTopTipUI()
        {
            // Spawns the bar only once per window and only if the prefab has been loaded; repeated
            // UIInit calls reuse the existing bar.
            if (topTipsUI == null && ResourceManager.PrefabPool.ContainsKey("TopTipsUI"))
            {
                GameObject tipobj = GameObjectPoolManager.GetObj(ResourceManager.PrefabPool["TopTipsUI"]);
                if(tipobj != null)
                {
                    topTipsUI = tipobj.GetComponent<TopTipsUI>();
                    tipobj.transform.SetParent(TopLayer);
                    tipobj.transform.SetAsFirstSibling();
                    tipobj.transform.localPosition = Vector3.zero;
                    tipobj.transform.localScale = Vector3.one;
                    RectTransform rect = tipobj.transform as RectTransform;
                    // Zeroing the horizontal offsets stretches the bar to the full width of
                    // TopLayer while keeping its vertical offsets.
                    rect.offsetMin = new Vector2(0, rect.offsetMin.y);
                    rect.offsetMax = new Vector2(0, rect.offsetMax.y);
                }
            }
        }

        public override void UIDataChanged(IUIData playUIData)
        {
            SetUI((GameMainUIData) playUIData);
        }

        void SetUI(GameMainUIData playUIData)
        {
            SetThemeInfo(playUIData.ThemeInfo, playUIData.ShowClueAnimation);
            LineParent.gameObject.SetAct(true);
            topTipsUI.InitUI(TopTipsUI.TopTipUIType.LevelUI);
            topTipsUI.SetGoleCount(playUIData.Gold);

            //Extra
            ExtraBtn.gameObject.SetAct(playUIData.ExtraShow);
            if (playUIData.ExtraShow)
            {
                switch (playUIData.ExtraState)
                {
                    case ExtraStateType.None:
                        NormalExtra.gameObject.SetAct(true);
                        // Children are walked from last to first, so recycling one, which may
                        // detach it, does not shift the index of children still waiting to be
                        // checked. Everything except NormalExtra, "Text" and "Collect" is treated
                        // as an added effect, such as the full-state particle, and is recycled.
                        if (ExtraBtn.transform.childCount > 1)
                        {
                            for (int i = ExtraBtn.transform.childCount - 1; i >= 0; i--)
                            {
                                GameObject tempObj = ExtraBtn.transform.GetChild(i).gameObject;
                                if (tempObj != null && tempObj != NormalExtra.gameObject && tempObj.name != "Text" && tempObj.name != "Collect")
                                {
                                    GameObjectPoolManager.Recycle(tempObj);
                                }
                            }
                        }
                        break;
                    case ExtraStateType.Full:
                        NormalExtra.gameObject.SetAct(false);
                        // Looks for a child with that name, so a repeated SetUI does not add a
                        // second copy while one is present.
                        if (ExtraBtn.transform.Find("PlayUI_Extra_Full_01") == null)
                        {
                            MonoSingleton<PlayViewController>.Instance.AddParticle(ExtraBtn.transform, "PlayUI_Extra_Full_01");
                        }
                        break;
                    default:
                        break;
                }
            }

            //Clue
            ClueBtn.gameObject.SetAct(playUIData.ClueShow);
            ClueLabel.text = playUIData.ClueCost.ToString();
            ClueItemNumberLabel.text = playUIData.OwnClueNum.ToString();

            // With items owned, the parent of the count label is shown in place of the coin-price
            // parent; with zero owned, the price is shown instead.
            if (playUIData.OwnClueNum > 0)
            {
                //Hid clue icon ,Show clue number icon
                ClueCoinIcon.transform.parent.gameObject.SetAct(false);
                ClueItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {  
                //Show clue icon ,Hid clue number icon
                ClueCoinIcon.transform.parent.gameObject.SetAct(true);
                ClueItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }

            //Hint
            HintBtn.gameObject.SetAct(playUIData.HintShow);
            HintLabel.text = playUIData.HintCost.ToString();
            HintItemNumberLabel.text = playUIData.OwnHintNum.ToString();

            // Starts or stops the idle-hint timer in Update. The elapsed time is not reset here.
            makeHintAnimLock = playUIData.HintShow;

            if (playUIData.OwnHintNum > 0)
            {
                //Hid hint icon ,Show hint number icon
                HintCoinIcon.transform.parent.gameObject.SetAct(false);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                //Show hint icon ,Hid hint number icon
                HintCoinIcon.transform.parent.gameObject.SetAct(true);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }

            //Super Hint
            SuperHintBtn.gameObject.SetAct(playUIData.SuperHintShow);
            SuperHintLabel.text = playUIData.SuperHintCost.ToString();
            SuperHintItemNumberLabel.text = playUIData.OwnSuperHintNum.ToString();

            if (playUIData.OwnSuperHintNum > 0)
            {
                //Hid hint icon ,Show hint number icon
                SuperHintCoinIcon.transform.parent.gameObject.SetAct(false);
                SuperHintItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                //Show hint icon ,Hid hint number icon
                SuperHintCoinIcon.transform.parent.gameObject.SetAct(true);
                SuperHintItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }
            // Runs after the visibility flags above, because the slot packing depends on the same
            // Show flags.
            SetBottonBtnPos(playUIData);
            SetLayoutForAd(playUIData.BannerAdPosType, playUIData.BannerHeight, playUIData.TopSafeArea);
            SetBackground(playUIData.LevelId, playUIData.BgResourcesId);
        }

        public void ShowExtraCollectEffect(System.Action callback)
        {
            // Clears earlier collect effects before a new one is added, so repeated collects do
            // not stack particles.
            for (int i = ExtraCollectParent.childCount - 1; i >= 0; i--)
            {
                GameObject tempObj = ExtraCollectParent.GetChild(i).gameObject;
                if (tempObj != null)
                {
                    GameObjectPoolManager.Recycle(tempObj);
                }
            }
            ExtraBoxIcon.gameObject.SetAct(false);
            // The callback fires after 1.2 seconds, and only when it is non-null and its Target is
            // not null. The box icon comes back separately, when the 2-second particle completes.
            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(1.2f, () =>
            {
                if (callback != null && callback.Target != null)
                {
                    callback();
                }
            });
            MonoSingleton<PlayViewController>.Instance.AddParticle(ExtraCollectParent, "PlayUI_Extra_Collect_01", 2, () =>
            {
                ExtraBoxIcon.gameObject.SetAct(true);
            });
        }

        //Hide btns and reSet positions
        void SetBottonBtnPos(GameMainUIData playUIData)
        {
            // Visible buttons are packed from the right: slot 0 is at x=244, slot 1 at 76 and slot
            // 2 at -92. When super hint is hidden, hint moves to 244 and clue to 76, so the row
            // has no gap.
            int slot = 0;
            if (playUIData.SuperHintShow)
            {
                SuperHintBtn.anchoredPosition = new Vector2(244 - 168 * slot, SuperHintBtn.anchoredPosition.y);
                slot++;
            }
            if (playUIData.HintShow)
            {
                HintBtn.rectTransform.anchoredPosition = new Vector2(244 - 168 * slot, HintBtn.rectTransform.anchoredPosition.y);
                slot++;
            }
            if (playUIData.ClueShow)
            {
                ClueBtn.anchoredPosition = new Vector2(244 - 168 * slot, ClueBtn.anchoredPosition.y);
            }
        }

        void SetBackground(int levelId, string BgResourcesId)
        {
            // Does nothing if the resource id has not been loaded into TexturePool.
            if (ResourceManager.TexturePool.ContainsKey(BgResourcesId))
            {
                Sprite sprite = ResourceManager.TexturePool[BgResourcesId];
                if (sprite != null)
                {
                    // Matching by sprite name skips recycling and recreating the background effect
                    // when the same background is applied again.
                    if (BgImage.sprite != null && BgImage.sprite.name == sprite.name)
                    {
                        return;
                    }
                    BgImage.sprite = sprite;
                    for (int i = BgImage.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObjectPoolManager.Recycle(BgImage.transform.GetChild(i).gameObject);
                    }
                    // GetBaseLayer also re-syncs the canvas sorting orders. The effect is placed
                    // at layer-3, the same order it gives BgCanvas.
                    int layer = GetBaseLayer();
                    if (ResourceManager.EffectPool.ContainsKey(BgResourcesId))
                    {
                        GameObject effectObj = ResourceManager.EffectPool[BgResourcesId];
                        if (effectObj != null)
                        {
                            MonoSingleton<PlayViewController>.Instance.AddParticleAndTargetLayer(BgImage.transform, effectObj, layer - 3);
                        }
                    }
                }
            }
        }

        public void SetThemeInfo(string themeInfo, bool unLockAndShowAnim)
        {
            ThemeBg.gameObject.SetAct(true);
            // When animated, the label is not set here; PlayTheme reveals it in place from its
            // current masked text.
            if (unLockAndShowAnim)
            {
                StartCoroutine(PlayTheme(themeInfo));
            }
            else
            {
                ThemeLabel.text = themeInfo;
            }
            // The background width follows the label's preferred width plus 60 units of padding.
            // In the animated case this uses the masked text, which has the same length as the
            // theme.
            ThemeBg.rectTransform.sizeDelta = new Vector2(ThemeLabel.preferredWidth + 60f, ThemeBg.rectTransform.sizeDelta.y);
        }

        public void LockMenu(bool state)
        {
            topTipsUI.ShiledButtonClick(state);
        }

        IEnumerator PlayTheme(string info)
        {
            ThemeBg.rectTransform.localScale = Vector3.one;
            // The tween grows to 1.5× over openTime, and the wait matches openTime, so the reveal
            // starts once the pop has finished.
            Tween tempTween = ThemeBg.rectTransform.DOScale(Vector3.one * 1.5f, openTime).SetEase(ThemeOpen);
            yield return Yielders.GetWaitForSeconds(openTime);
            // One character is revealed every 0.1 s, each with a clue sound. If the label holds no
            // "_", the loop is skipped.
            while (ThemeLabel.text.Contains("_"))
            {
                MonoSingleton<PlayViewController>.Instance.PlayClueAudio();
                ThemeLabel.text = HideTheme(ThemeLabel.text, info);
                yield return Yielders.GetWaitForSeconds(0.1f);
            }
            //此等迴圈結束，此時必定Theme全部都已經留在畫面上了
            //so,當等待一些秒數時，關閉ThemeUI
            yield return Yielders.GetWaitForSeconds(0.2f);
            MonoSingleton<PlayViewController>.Instance.PlayClueFinishAudio();
            // Kills the grow tween before the shrink tween starts, so the two do not fight over
            // the scale.
            tempTween.Kill();
            tempTween = ThemeBg.rectTransform.DOScale(Vector3.one, closeTime).SetEase(ThemeClose).OnComplete(() =>
            {
                MonoSingleton<PlayViewController>.Instance.AddParticle(ThemeBg.transform, "PlayEffect_Theme_01", 2f);
            });
        }

        /// <summary>
        /// Replaces the first "_" with the theme character at the same index. This relies on the
        /// label and the theme having equal length. Example: old "a__", theme "abc" gives index 1,
        /// then "a"+'b'+Substring(2,1) = "ab_". The next call hits the last-index branch: "ab"+'c'
        /// = "abc".
        /// </summary>
        string HideTheme(string oldString, string themeInfo)
        {
            int index = oldString.IndexOf('_');
            if (index == oldString.Length - 1)
            {
                oldString = oldString.Substring(0, index)+themeInfo[index];
            }
            else
            {
                oldString = oldString.Substring(0, index) + themeInfo[index] + oldString.Substring(index + 1, themeInfo.Length - index - 1);
            }
            return oldString;
        }

        void SetLayoutForAd(BannerAdPosType adType, int height, int TopSafeArea)
        {
            NowAdType = adType;
            // GetScale returns a fixed 1, so the middle and hide layers and the guide keep unit
            // scale.
            float scale = GetScale();
            MiddleLayer.localScale = new Vector3(scale, scale, 1);
            HideParent.localScale = new Vector3(scale, scale, 1);
            Singleton<GuideController>.Instance.SetScale(scale);
            // Always 0 here, so it adds nothing to the offsets below.
            int bannerHeight = 0;

            switch (adType)
            {
                case BannerAdPosType.None:
                    // The safe area is given in screen pixels here, so it is scaled to reference
                    // units.
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, bannerHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-TopSafeArea + bannerHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (-TopSafeArea + bannerHeight) * 0.5f);
                    break;
                // Example: banner height 100 and a 44-unit safe area give a total of 144. TopLayer
                // drops to y=-100 and the middle layers move to y=-72, half the space lost at the
                // top.
                case BannerAdPosType.Top:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    int totlalHeight = height + TopSafeArea;
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = new Vector2(0, (-height));
                    BottomLayer.anchoredPosition = new Vector2(0, bannerHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-totlalHeight + bannerHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (-totlalHeight + bannerHeight) * 0.5f);
                    break;
                // Example: banner height 100 and safe area 44 lift BottomLayer to y=100 and set
                // the middle layers to (100-44)/2 = 28, centring them between the banner and the
                // top inset.
                case BannerAdPosType.Bottom:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, height + bannerHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (height - TopSafeArea + bannerHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (height - TopSafeArea + bannerHeight) * 0.5f);
                    break;
                default:
                    break;
            }
        }

        public override void ShowBanner(BrivaRix.UIFramework.BannerType bannerType, float bannerHeight)
        {
            BannerAdPosType adType = BannerAdPosType.None;
            // Without an ad, the mapping stays at None whatever the banner type is.
            if (MonoSingleton<PlayViewController>.Instance.OwnAD())
            {
                switch (bannerType)
                {
                    case BrivaRix.UIFramework.BannerType.Bottom:
                        adType = BannerAdPosType.Bottom;
                        break;
                    case BrivaRix.UIFramework.BannerType.Top:
                        adType = BannerAdPosType.Top;
                        break;
                    default:
                        break;
                }
            }
            if (adType == NowAdType)
            {
                //没有变化
                return;
            }
            // The top inset is passed in raw screen pixels, the part of the screen above the safe
            // area; SetLayoutForAd converts it to reference units.
            SetLayoutForAd(adType, (int)bannerHeight, (int)(Screen.height - Screen.safeArea.yMax));
        }

        float GetScale()
        {
            return 1f;
        }

        void SetHintEffect()
        {
            // Alpha 1/255 leaves the button almost invisible while the 3-second particle plays,
            // and the completion callback restores full white.
            HintBtn.color = new Color(1, 1, 1, 1 / 255f);
            MonoSingleton<PlayViewController>.Instance.AddParticle(HintBtn.transform, "PlayUI_HintTips_01", 3.0f,
                () => { HintBtn.color = Color.white; });
        }

        public void PlayUIMoveAnimation(System.Action callback, List<CardItemController> allCard)
        {
            ThemeBg.gameObject.SetAct(false);
            LineParent.gameObject.SetAct(false);
            // The top and bottom layers slide 1000 units off-screen, one up and one down, over one
            // second.
            BottomLayer.DOLocalMoveY(-1000, 1.0f);
            TopLayer.DOLocalMoveY(1000, 1.0f);
            // Cards are sorted by ascending word Id, so they drop in that order, each one delayed
            // 0.08 s more than the one before.
            allCard.Sort((x, y) =>
            {
                if (x.tempWordData.Id > y.tempWordData.Id)
                {
                    return 1;
                }
                return x.tempWordData.Id < y.tempWordData.Id ? -1 : 0;
            });
            Tween tempTween = null;
            for (int i = 0, max = allCard.Count; i < max; i++)
            {
                CardItemController card = allCard[i];
                if (card != null)
                {
                    tempTween = card.transform.DOLocalMoveY(-2000, 1.0f).SetDelay(i * 0.08f);
                }
            }
            // The callback goes on the tween of the last non-null card, which has the largest
            // delay and so finishes last. With 5 cards, that one starts at 0.32 s and ends at 1.32
            // s.
            tempTween.OnComplete(() =>
            {
                if (callback != null && callback.Target != null)
                {
                    callback();
                }
            });
        }

        public Transform GetCardParent()
        {
            return CardParent;
        }

        public Transform GetLineParent()
        {
            return LineParent;
        }

        public Transform GetHideParent()
        {
            return HideParent;
        }

        public Transform GetComboParent()
        {
            return ComboParent;
        }

        public Transform GetExtraParent()
        {
            return ExtraBtn;
        }

        /// <summary>
        /// The canvas order is clamped to at least 5, so the background canvas at layer-3 stays at
        /// 2 or above. The hide canvas is set to layer+10; for example, 5 gives background 2 and
        /// hide 15.
        /// </summary>
        public int GetBaseLayer()
        {
            if(selfCanvas.sortingOrder < 5)
            {
                selfCanvas.sortingOrder = 5;
            }
            int layer = selfCanvas.sortingOrder;
            BgCanvas.sortingOrder = layer - 3;
            HideCanvas.sortingOrder = layer + 10;
            
            return layer;
        }

        public TopTipsUI GetTopTipsUI()
        {
            return topTipsUI;
        }

        #region Button Delegate
        public void OnClickClue()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickClueAsync();
        }

        public void OnClickHint()
        {
            // A click restarts the idle-hint countdown before the controller handles the hint.
            nowHintTime = 0;
            MonoSingleton<PlayViewController>.Instance.OnClickHint();
        }

        public void OnClickSuperHint()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickSuper();
        }

        public void OnClickExtra()
        {
            MonoSingleton<PlayViewController>.Instance.ShowExtraUI();
        }
        #endregion
    }
}
