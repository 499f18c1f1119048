/*
 * Runs the tutorial overlay. GuideController hands ShowGuide a step description and the cells to
 * highlight. The overlay stacks its canvases above every existing one, lifts those cells into
 * GameLayer, shows a talk panel and buttons chosen by the step's close type, and animates a
 * pointing hand. The banner type and the safe-area inset shift the game and hand layers together.
 * CloseGuide hides the panels, returns each lifted cell to its saved place and stops the hand. The
 * cell list, sorting orders and the hand's tween, coroutine and effect are shared by these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.UIFramework;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
public class GuideUIController : UIWindowBase
{
    public Canvas SelfCanvas;
    public Canvas InfoCanvas;
    public Canvas HandCanvas;
    public GameObject HideBg;
    public GameObject HideButton;
    public GameObject SureButton;
    public Text CloseButtonLabel;
    public RectTransform InfoPanel;
    public Text TalkInfoLabel;
    public RectTransform InfoPanelBackground;
    public RectTransform GameLayer;
    public RectTransform HandLayer;
    public GameObject WaitButton;
    public Image Hand;
    public Image HandImage;
    /// <summary>
    /// Easing used for the drag hand's path between the first two cells.
    /// </summary>
    public AnimationCurve dragCurve;
    private GameGuideInfo guideInfo;
    private List<GuideCellController> moveLayerItem;
    /// <summary>
    /// Kept so CloseHandAnimation can kill the running drag tween.
    /// </summary>
    private Tween handTwen;
    private Coroutine handCoroutine;
    /// <summary>
    /// Most recent particle spawned on the hand; it is destroyed when the hand animation is
    /// cleared.
    /// </summary>
    private GameObject handEffect;
    /// <summary>
    /// Used only by card steps; set through SetScale before ShowGuide.
    /// </summary>
    private float gameScale = 1f;
    public BannerAdPosType BannerType;
    public int bannerHeight;
    /// <summary>
    /// Converts pixels to a 1334-high reference; read on each use, not in a field initializer,
    /// where the engine refuses screen queries.
    /// </summary>
    private float screenAdaptValue => 1334f / Screen.height;
    void Start()
    {
        // Registers on Start so GuideController can reach this overlay.
        GuideController.Instance.RegisterGuideUIController(this);
    }
    void Update()
    {

    }

    public override void UIInit(IUIData playUIData)
    {

    }

    public override void UIDataChanged(IUIData playUIData)
    {

    }

    public void SetScale(float tempScale)
    {
        gameScale = tempScale;
    }
    public void ShowGuide(GameGuideInfo tempGuideInfo, List<GuideCellController> tempMoveLayerItem, BannerAdPosType tempBannerType, int tempBannerHeight)
    {
        BannerType = tempBannerType;
        bannerHeight = tempBannerHeight;
        HideBg.SetAct(true);
        WaitButton.SetAct(false);
        guideInfo = tempGuideInfo;
        moveLayerItem = tempMoveLayerItem;
        // With the highest existing canvas at 120, the overlay gets 130, the info panel 135 and
        // the hand 140. Lifted cells sit at 131, so the text draws over them and the hand over
        // everything.
        SelfCanvas.sortingOrder = GetNowMaxCanvas() + 10;
        HandCanvas.sortingOrder = SelfCanvas.sortingOrder + 10;
        InfoCanvas.sortingOrder = SelfCanvas.sortingOrder + 5;
        // Runs after the sorting orders are set, because ShowMoveLayer reads
        // SelfCanvas.sortingOrder to raise each cell.
        ShowUI();
    }
    public void CloseGuide()
    {
        // Hides the panels first, then restores the lifted cells and stops the hand.
        ResetUI();
        CleanMoveLayer();
    }
    public void CleanMoveLayer()
    {
        Clean();
    }
    public void OnClickCloseButton()
    {
        PlayViewController.Instance.PlayClickAudio();
        // Finishing the step is handed to GuideController; nothing in this class is reset here.
        GuideController.Instance.FinishStepGuide();
    }
    public int GetCanvasLayer()
    {
        return SelfCanvas.sortingOrder;
    }
    private int GetNowMaxCanvas()
    {
        // Without a CanvasScaler above this object the result is 1000. Otherwise it is the highest
        // sortingOrder among all canvases under that scaler, starting from 0, so orders 0, 20 and
        // 120 give 120.
        int layer = 1000;
        var canvasScaler = this.transform.GetComponentInParent<CanvasScaler>();
        if (canvasScaler != null)
        {
            layer = 0;
            Canvas[] allCanvas = canvasScaler.transform.GetComponentsInChildren<Canvas>();
            for (int i = 0, length = allCanvas.Length; i < length; i++)
            {
                var canvas = allCanvas[i];
                if (canvas != null && canvas.gameObject != null)
                {
                    if (layer < canvas.sortingOrder)
                    {
                        layer = canvas.sortingOrder;
                    }
                }
            }
        }
        return layer;
    }
    private void ShowUI()
    {
        // Card steps scale by gameScale and show no buttons, and Play steps show none at scale 1.
        // CloseButton steps show the wait and confirm buttons and label the confirm button.
        // AllHide steps show only the hide button.
        switch (guideInfo.CloseType)
        {
            case GameGuideInfo.GuideCloseType.Card:
                WaitButton.SetAct(false);
                HideButton.SetAct(false);
                SureButton.SetAct(false);
                ScaleLayer(gameScale);
                break;
            case GameGuideInfo.GuideCloseType.Play:
                WaitButton.SetAct(false);
                HideButton.SetAct(false);
                SureButton.SetAct(false);
                ScaleLayer(1);
                break;
            case GameGuideInfo.GuideCloseType.CloseButton:
                WaitButton.SetAct(true);
                HideButton.SetAct(false);
                SureButton.SetAct(true);
                CloseButtonLabel.text = guideInfo.CloseButtonInfo;
                ScaleLayer(1);
                break;
            case GameGuideInfo.GuideCloseType.AllHide:
                WaitButton.SetAct(false);
                HideButton.SetAct(true);
                SureButton.SetAct(false);
                ScaleLayer(1);
                break;
            default:
                break;
        }
        // The order matters: the talk panel may hide WaitButton again, and the hand reads cells
        // that ShowMoveLayer has just snapshotted and moved.
        ShowInfoPanel();
        ShowMoveLayer();
        ShowHand();
    }
    private void ScaleLayer(float tempScale)
    {
        // Both layers share the scale so the hand stays aligned with the lifted cells; z stays 1.
        GameLayer.localScale = new Vector3(tempScale, tempScale, 1);
        HandLayer.localScale = new Vector3(tempScale, tempScale, 1);
        SetLayoutForAd();
    }
    private void SetLayoutForAd()
    {
        // The top safe-area inset in reference units, so layout offsets match the 1334-high
        // design space.
        int safeY = Mathf.RoundToInt(screenAdaptValue * (Screen.height - Screen.safeArea.yMax));
        int extraOffset = 0;
        // For a screen 2668 high with the safe area's top at 2580, the 88-pixel inset becomes 44
        // units. None gives y = -22, Top with a 100-unit banner gives (-100 - 44) / 2 = -72, and
        // Bottom gives (100 - 44) / 2 = 28. Each case moves both layers by the same amount.
        switch (BannerType)
        {
            case BannerAdPosType.None:
                GameLayer.anchoredPosition = new Vector2(0, (-safeY + extraOffset) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0, (-safeY + extraOffset) * 0.5f);
                break;
            case BannerAdPosType.Top:
                GameLayer.anchoredPosition = new Vector2(0, (-bannerHeight - safeY + extraOffset) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0, (-bannerHeight - safeY + extraOffset) * 0.5f);
                break;
            case BannerAdPosType.Bottom:
                GameLayer.anchoredPosition = new Vector2(0, (bannerHeight - safeY + extraOffset) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0, (bannerHeight - safeY + extraOffset) * 0.5f);
                break;
            default:
                break;
        }

    }
    private void ShowInfoPanel()
    {
        // TalkInfo is used as a format string filled with TalkInfoValue only when that value is
        // set; otherwise it is shown as is.
        if (guideInfo.TalkInfoValue != null)
        {
            TalkInfoLabel.text = string.Format(guideInfo.TalkInfo, guideInfo.TalkInfoValue);
        }
        else
        {
            TalkInfoLabel.text = guideInfo.TalkInfo;
        }
        // Null, empty or whitespace-only text hides the panel and the wait button, even for a
        // close-button step.
        if (!string.IsNullOrWhiteSpace(guideInfo.TalkInfo))
        {
            InfoPanel.anchoredPosition = new Vector2(0, guideInfo.PanelPosY);
            InfoPanel.gameObject.SetAct(true);
            // Sets the label to its preferred height so the background can be sized around the
            // wrapped text.
            TalkInfoLabel.rectTransform.sizeDelta = new Vector2(TalkInfoLabel.rectTransform.sizeDelta.x, TalkInfoLabel.preferredHeight);
            RectTransform sureButtonTransform = SureButton.transform as RectTransform;
            float sureYPos = 0;
            if (guideInfo.CloseType == GameGuideInfo.GuideCloseType.CloseButton)
            {
                // Close-button steps pad the height by 150 to fit the confirm button inside. With
                // the background at y 0 and a 100-high label, the background becomes 250 high and
                // the button sits at -250 + 70 = -180.
                InfoPanelBackground.sizeDelta = TalkInfoLabel.rectTransform.sizeDelta + new Vector2(40, 150);
                sureYPos = InfoPanelBackground.anchoredPosition.y - InfoPanelBackground.sizeDelta.y + 70;
            }
            else
            {
                InfoPanelBackground.sizeDelta = TalkInfoLabel.rectTransform.sizeDelta + new Vector2(40, 60);
                // Other steps pad only 60 and put the button 54 below the background's bottom
                // edge, so a 160-high background gives -214.
                sureYPos = InfoPanelBackground.anchoredPosition.y - InfoPanelBackground.sizeDelta.y - 10 - 44;
            }
            sureButtonTransform.anchoredPosition = new Vector2(0, sureYPos);
        }
        else
        {
            InfoPanel.gameObject.SetAct(false);
            WaitButton.SetAct(false);
        }

    }
    private void ShowMoveLayer()
    {
        if (moveLayerItem != null)
        {
            for (int i = 0, length = moveLayerItem.Count; i < length; i++)
            {
                var cell = moveLayerItem[i];
                if (cell != null)
                {
                    // Snapshots before reparenting; reversed, ResetToSource would send the cell
                    // back into GameLayer.
                    cell.SetSourceDataBeforeLeave();
                    cell.MoveLayer(GameLayer, SelfCanvas.sortingOrder);
                }
            }
        }
    }
    public void ShowHand()
    {
        // Does nothing when GuideController reports no guide in progress.
        if (!GuideController.Instance.NowIsGuiding)
        {
            return;
        }
        if (guideInfo.CloseType == GameGuideInfo.GuideCloseType.Card)
        {
            // Checking visibility keeps repeat calls from restarting an animation that is already
            // running.
            if (!Hand.gameObject.activeSelf)
            {
                CloseHandAnimation();
                Hand.gameObject.SetAct(true);
                ShowDragHand();
            }
        }
        else if (guideInfo.HandTargetCellId != -1)
        {
            if (!Hand.gameObject.activeSelf)
            {
                CloseHandAnimation();
                Hand.gameObject.SetAct(true);
                DirectionHand();
            }
        }
        else
        {
            StopHand();
        }
    }

    public void StopHand()
    {
        CloseHandAnimation();
        Hand.gameObject.SetAct(false);
    }
    private void CloseHandAnimation()
    {
        // Restores opacity, since DirectionHand makes HandImage transparent.
        HandImage.color = Color.white;
        if (handTwen != null)
        {
            // Kill(false) does not fire OnComplete, so the looping drag stops instead of
            // restarting itself.
            handTwen.Kill(false);
            handTwen = null;
        }
        if (handCoroutine != null)
        {
            StopCoroutine(handCoroutine);
            handCoroutine = null;
        }
        if (handEffect != null)
        {
            Destroy(handEffect);
            handEffect = null;
        }
    }
    private void ShowDragHand()
    {
        Hand.rectTransform.pivot = new Vector2(0.2f, 0.8f);
        Hand.sprite = ResourceManager.TexturePool["GuideUI_PointDown"];
        Hand.SetNativeSize();
        HandImage.sprite = ResourceManager.TexturePool["GuideUI_PointDown"];
        HandImage.SetNativeSize();
        PlayDragAnimation();
    }
    private void PlayDragAnimation()
    {
        // Needs at least two cells. The hand moves from the first cell's anchored position to the
        // second's over 1.3 seconds on dragCurve. OnComplete then jumps it back and starts again,
        // spawning a new drag effect on each pass.
        if (moveLayerItem.Count > 1)
        {
            Hand.rectTransform.anchoredPosition = moveLayerItem[0].SelfRectTransform.anchoredPosition;
            var effect = PlayViewController.Instance.AddParticle(Hand.rectTransform, "Guide_Drag_Effect_01");
            if (effect != null)
            {
                handEffect = effect.gameObject;
            }
            handTwen = Hand.rectTransform.DOAnchorPos(moveLayerItem[1].SelfRectTransform.anchoredPosition, 1.3f).SetEase(dragCurve).OnComplete(() =>
            {
                PlayDragAnimation();
            });
        }
    }
    /// <summary>
    /// Loops until stopped: the up sprite for 0.2 seconds, then the down sprite with a click effect
    /// for 0.7 seconds, giving a 0.9-second cycle.
    /// </summary>
    private System.Collections.IEnumerator ShowClickHand()
    {
        Hand.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        Hand.rectTransform.anchoredPosition = moveLayerItem[0].SelfRectTransform.anchoredPosition;
        while (true)
        {
            Hand.sprite = ResourceManager.TexturePool["GuideUI_PointUp"];
            Hand.SetNativeSize();
            HandImage.sprite = ResourceManager.TexturePool["GuideUI_PointUp"];
            HandImage.SetNativeSize();
            yield return Yielders.GetWaitForSeconds(0.2f);
            Hand.sprite = ResourceManager.TexturePool["GuideUI_PointDown"];
            Hand.SetNativeSize();
            HandImage.sprite = ResourceManager.TexturePool["GuideUI_PointDown"];
            HandImage.SetNativeSize();

            Transform effect = PlayViewController.Instance.AddParticle(Hand.rectTransform, "Guide_Click_Effect_01");
            if (effect != null)
            {
                handEffect = effect.gameObject;
            }
            yield return Yielders.GetWaitForSeconds(0.7f);
        }
    }
    private void DirectionHand()
    {
        Hand.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        RectTransform handTarget = GetHandTarget().SelfRectTransform;
        Vector3[] corners = new Vector3[4];
        handTarget.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so corners[1].y is the target's top edge; the hand is centred horizontally on that edge.
        Hand.rectTransform.position = new Vector3(handTarget.position.x, corners[1].y, handTarget.position.z);
        // Makes the hand image fully transparent so only the arrow effect shows;
        // CloseHandAnimation restores it.
        HandImage.color = new Color(1, 1, 1, 0);
        Transform effect = PlayViewController.Instance.AddParticle(Hand.rectTransform, "Guide_Arrow_Effect_01");
        if (effect != null)
        {
            RectTransform newTransform = effect as RectTransform;
            // Raises the arrow 10 units above the hand's anchor.
            newTransform.anchoredPosition = new Vector2(0, 10);
            handEffect = effect.gameObject;
        }
    }
    /// <summary>
    /// Returns the first cell whose GuideId equals HandTargetCellId, or null when none does.
    /// </summary>
    private GuideCellController GetHandTarget()
    {
        GuideCellController tempCell = null;
        for (int i = 0, length = moveLayerItem.Count; i < length; i++)
        {
            if (moveLayerItem[i].GuideId == guideInfo.HandTargetCellId)
            {
                tempCell = moveLayerItem[i];
                break;
            }
        }
        return tempCell;
    }
    private void Clean()
    {
        // Returns each lifted cell to its snapshot and skips null entries, then stops the hand.
        if (moveLayerItem != null)
        {
            for (int i = 0, length = moveLayerItem.Count; i < length; i++)
            {
                var cell = moveLayerItem[i];
                if (cell != null)
                {
                    cell.ResetToSource();
                }
            }
        }
        StopHand();
    }
    /// <summary>
    /// Hides the backdrop, the buttons and the talk panel; the hand is stopped separately in Clean.
    /// </summary>
    private void ResetUI()
    {
        HideBg.SetAct(false);
        HideButton.SetAct(false);
        SureButton.SetAct(false);
        InfoPanel.gameObject.SetAct(false);
        WaitButton.SetAct(false);
    }
}
