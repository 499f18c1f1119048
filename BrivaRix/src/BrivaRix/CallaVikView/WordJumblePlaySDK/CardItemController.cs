/*
 * Controls one text card on a grid board: it places the card from its grid position, shows its
 * state through background sprite, label color and outline, and turns pointer events into calls on
 * a ViewToCellMessage. Init or InitForHalf loads sprites and builds defaultShow; SetCardState maps
 * tempWordData.NowCardState to a StateShowInfo that SetShowInfo applies, some states through
 * delayed scale tweens. Pointer down lifts and enlarges the card, drag makes it follow the finger,
 * and up and exit hand results back. ResetMove tweens the card home while its state is parked as
 * INVISUAL, and Recycle kills tweens before reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BrivaRix.CallaVik.WordJumblePlaySDK;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    /// <summary>
    /// Init reads stateLabelColor at indices 0 to 3 and the serialized UI references, so these must
    /// be assigned before a card is initialized.
    /// </summary>
    public class CardItemController : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
    {
        /// <summary>
        /// Set true by both Init methods and false by Recycle.
        /// </summary>
        public bool CardShow = false;

        /// <summary>
        /// Snapshot of a card's look that SetShowInfo applies: outline visibility, label color,
        /// background sprite and tint.
        /// </summary>
        public class StateShowInfo
        {
            public bool showOutLine;
            public Sprite tempBgSprite;
            public Color tempLabelColor = Color.white;
            public Color bgColor = Color.white;

            /// <summary>
            /// SetCardState edits the copy it takes from defaultShow, so defaultShow itself stays
            /// the untouched base look between calls.
            /// </summary>
            public StateShowInfo Copy()
            {
                return new StateShowInfo()
                {
                    showOutLine = this.showOutLine,
                    tempLabelColor = this.tempLabelColor,
                    tempBgSprite = this.tempBgSprite,
                    bgColor = this.bgColor
                };
            }
        }

        public Text infoLabel;
        public Image background;
        public Image MoveLayer;
        public Image outLineImage;

        public WordCellPlayData tempWordData;

        /// <summary>
        /// Filled by SetImage in a fixed order: 0 default, 1 purple, 2 correct, 3 lock, 4 color;
        /// Init reads index 0 and SetCardState reads 2 and 3.
        /// </summary>
        List<Sprite> stateImage = new List<Sprite>();
        /// <summary>
        /// Tinted backgrounds for SUPERHINT cards, chosen by tempWordData.SuperHintSortIndex.
        /// </summary>
        List<Sprite> superHintImage = new List<Sprite>();
        /// <summary>
        /// Index 0 is the select outline used for CHOOSE, index 1 the hint outline used for
        /// ORIGINCORRECT cards.
        /// </summary>
        List<Sprite> outLineSprite = new List<Sprite>();
        public List<Color> stateLabelColor = new List<Color>();

        RectTransform selfRectTransform;

        /// <summary>
        /// Resting card height; MakeMoveUp adds twice moveUpLength, 153 + 60 = 213, and ResetSize
        /// puts it back to 153.
        /// </summary>
        float baseHeight = 153f;
        float moveUpLength = 30.0f;

        public RectTransform ParticleLayer0;
        public RectTransform ParticleLayer1;

        /// <summary>
        /// Set by an accepted pointer down and cleared by pointer up and ResetInputData; OnDrag
        /// moves the card only while it is true.
        /// </summary>
        bool canDrag = false;
        /// <summary>
        /// Sum of squared scaled drag deltas since the last reset, not a true distance; OnDrag
        /// compares it with 30 and OnPointerUp with 20.
        /// </summary>
        float moveLength = 0f;

        public AnimationCurve ScaleAnimCurve;

        ViewToCellMessage tempMessage;
        /// <summary>
        /// Multiplies screen pixel deltas into a 750 by 1334 unit space; set in Start.
        /// </summary>
        Vector2 moveOffsetScale = Vector2.zero;
        public global::GuideCellController tempGuideCellController;

        /// <summary>
        /// At most one position tween runs: every new move kills the previous one first.
        /// </summary>
        Tween moveTween = null;
        // The state a return tween puts back; kept here so a killed return does not lose it.
        CardState moveBackState;
        Tween scaleTween = null;
        /// <summary>
        /// Row width last given to SetUI or InitForHalf; the SetUI overload without xLength and
        /// every later move reuse it.
        /// </summary>
        int tempXLength;
        /// <summary>
        /// Row count of the board, which picks the vertical start offset in GetPosInfo.
        /// </summary>
        int lineCount;

        [HideInInspector]
        public bool nowCanCheckEnter = false;
        /// <summary>
        /// True only after SetHalfCard until the next Init or Recycle; it blocks down, up, drag and
        /// exit handling and stops input from scaling the card.
        /// </summary>
        bool selfLock = false;

        /// <summary>
        /// Base look built by each Init from stateImage[0] and stateLabelColor[0], with no outline
        /// and a white tint.
        /// </summary>
        StateShowInfo defaultShow;
        void Start()
        {
            // Example: on a 1500 by 2668 screen the scale is (0.5, 0.5), so a 10 pixel drag counts
            // as 5 units.
            moveOffsetScale = new Vector2(750f / Screen.width, 1334f / Screen.height);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Order matters: sprites load before defaultShow reads them, message and lineCount are
        /// stored before SetUI positions the card, and tempWordData is set before SetCardState
        /// reads its state.
        /// </summary>
        public void Init(WordCellPlayData tempData, ViewToCellMessage message, int xLength, int tempLineCount)
        {
            CardShow = true;
            SetImage();
            // SetMove shrinks the background to 0.3, so a card reused from the pool gets full
            // scale back here.
            background.transform.localScale = Vector3.one;
            defaultShow = new StateShowInfo()
            {
                showOutLine = false,
                tempLabelColor = stateLabelColor[0],
                tempBgSprite = stateImage[0],
                bgColor = Color.white
            };
            selfLock = false;
            selfRectTransform = this.transform as RectTransform;
            tempMessage = message;
            lineCount = tempLineCount;

            // Starting from the base look means SUPERHINT, MOVE and INVISUAL, which keep what is
            // on screen, build on it rather than on the card's previous use.
            SetShowInfo(defaultShow);
            this.tempWordData = tempData;
            SetCardState();

            // Places the card at its slot at once; Refresh then also runs ResetMove, which tweens
            // to the same spot and applies the state when it ends.
            SetUI(tempData, xLength, true);
        }

        /// <summary>
        /// 初始化半透明状态的翻转后卡片
        /// </summary>
        public void InitForHalf(WordCellPlayData tempData, ViewToCellMessage message, int xLength, int tempLineCount)
        {
            // Same setup as Init, but the card is placed directly, no state look or return tween
            // is applied, and SetHalfCard finally locks it as a faded copy.
            CardShow = true;
            SetImage();
            background.transform.localScale = Vector3.one;
            defaultShow = new StateShowInfo()
            {
                showOutLine = false,
                tempLabelColor = stateLabelColor[0],
                tempBgSprite = stateImage[0],
                bgColor = Color.white
            };
            selfLock = false;
            selfRectTransform = this.transform as RectTransform;
            tempMessage = message;

            SetShowInfo(defaultShow);
            this.tempWordData = tempData;
            tempXLength = xLength;
            lineCount = tempLineCount;

            SetPos(tempWordData.Pos, xLength);
            if (infoLabel.font == null)  //支持使用图片字体
            {
                infoLabel.font = Singleton<BrivaRix.CallaVik.Controller.InitDataController>.Instance.CardFont;
            }
            infoLabel.text = tempWordData.CellText;

            this.gameObject.name = tempWordData.Id.ToString();
            SetGuideItemController();
            ResetInputData();

            SetHalfCard(tempWordData.CellText);
        }

        /// <summary>
        /// A missing texture adds null instead, so the fixed indices that Init and SetCardState
        /// read stay aligned.
        /// </summary>
        void SetImage()
        {
            stateImage.Clear();
            outLineSprite.Clear();

            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Default_Zone"))
            {
                stateImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Default_Zone"]);
            }
            else {
                stateImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Purple"))
            {
                stateImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Purple"]);
            }
            else
            {
                stateImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Correct_Zone"))
            {
                stateImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Correct_Zone"]);
            }
            else
            {
                stateImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Lock_Zone"))
            {
                stateImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Lock_Zone"]);
            }
            else
            {
                stateImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color"))
            {
                stateImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color"]);
            }
            else
            {
                stateImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Outlline_Select_Zone"))
            {
                outLineSprite.Add(ResourceManager.TexturePool["GameUI_Card_Outlline_Select_Zone"]);
            }
            else
            {
                outLineSprite.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Outlline_Hint_Zone"))
            {
                outLineSprite.Add(ResourceManager.TexturePool["GameUI_Card_Outlline_Hint_Zone"]);
            }
            else
            {
                outLineSprite.Add(null);
            }

            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_1"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_1"]);
            }
            else
            {
                superHintImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_2"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_2"]);
            }
            else
            {
                superHintImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_3"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_3"]);
            }
            else
            {
                superHintImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_4"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_4"]);
            }
            else
            {
                superHintImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_5"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_5"]);
            }
            else
            {
                superHintImage.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_Card_Bg_Color_6"))
            {
                superHintImage.Add(ResourceManager.TexturePool["GameUI_Card_Bg_Color_6"]);
            }
            else
            {
                superHintImage.Add(null);
            }
        }

        /// <summary>
        /// Stores the data and row width; with nowMove the card jumps to its slot before Refresh
        /// starts the return tween.
        /// </summary>
        public void SetUI(WordCellPlayData tempData, int xLength, bool nowMove = false)
        {
            this.tempWordData = tempData;
            tempXLength = xLength;
            if (nowMove) {
                SetPos(tempWordData.Pos, xLength);
            }
            Refresh();
        }
        /// <summary>
        /// Same as the other overload but keeps the stored tempXLength.
        /// </summary>
        public void SetUI(WordCellPlayData tempData, bool nowMove = false)
        {
            this.tempWordData = tempData;
            if (nowMove)
            {
                SetPos(tempWordData.Pos, tempXLength);
            }
            Refresh();
        }

        /// <summary>
        /// Updates text, name and guide registration, clears input data and size, then tweens the
        /// card to its slot and reapplies its state when the tween ends.
        /// </summary>
        public void Refresh()
        {
            // Falls back to the shared card font only when the label has none assigned.
            if (infoLabel.font == null)  //支持使用图片字体
            {
                infoLabel.font = Singleton<BrivaRix.CallaVik.Controller.InitDataController>.Instance.CardFont;
            }
            infoLabel.text = tempWordData.CellText;

            // The object name becomes the card id.
            this.gameObject.name = tempWordData.Id.ToString();
            SetGuideItemController();
            ResetInputData();
            ResetSize();

            ResetMove(true);
        }

        /// <summary>
        /// 刷新ui显示，到最基本的状态，会将卡牌状态设为初始状态并移回原位
        /// </summary>
        public void RefreshToTempState() {
            infoLabel.text = tempWordData.CellText;

            this.gameObject.name = tempWordData.Id.ToString();
            SetGuideItemController();

            // Resetting to BaseState before ResetMove makes the return tween save and later
            // restore the base state, dropping CHOOSE or any other transient state.
            tempWordData.NowCardState = tempWordData.BaseState;
            ResetInputData();
            ResetMove(true);
        }

        /// <summary>
        /// 刷新ui显示，到最基本的状态，会将卡牌状态设为初始状态，移回原位后执行回调
        /// </summary>
        public void RefreshToTempState(System.Action finishCallBack)
        {
            infoLabel.text = tempWordData.CellText;

            this.gameObject.name = tempWordData.Id.ToString();
            SetGuideItemController();
 
            tempWordData.NowCardState = tempWordData.BaseState;
            ResetInputData();
            ResetMove(finishCallBack, true);
        }

        void SetPos(Vector2Int pos, int xLength)
        {
            transform.localPosition = GetPosInfo(pos, xLength);
        }

        /// <summary>
        /// Slot position in the parent's local space: pos.y is the column and pos.x the row.
        /// </summary>
        Vector3 GetPosInfo(Vector2Int pos, int xLength)
        {
            float yBegin = 0f;
            switch (lineCount)
            {
                // Only 2, 3 and 4 rows shift the start; any other count uses 0, the same as 4.
                case 2:
                    yBegin = 66f + JumbleConfigMgr.Instance.cellH;
                    break;
                case 3:
                    yBegin = 33f + JumbleConfigMgr.Instance.cellH * 0.5f;
                    break;
                case 4:
                    yBegin = 0f;
                    break;
                default:
                    break;
            }

            // Example: xLength 5 starts at -4 * halfAdd and column 4 adds 4 * onceAdd; when
            // onceAdd is twice halfAdd the row spans -4 to +4 halfAdd, centred on zero.
            float x = -1 * (xLength - 1) * JumbleConfigMgr.Instance.halfAdd + pos.y * JumbleConfigMgr.Instance.onceAdd;
            // Each row steps up by yLen + cellH; for example 3 rows with cellH 100 give row 0 a y
            // of 33 + 50 - 333 = -250.
            float y = yBegin + pos.x * (JumbleConfigMgr.Instance.yLen + JumbleConfigMgr.Instance.cellH) - 333f;
            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// Plays the choose sound, then shows the select outline while keeping the card's current
        /// background.
        /// </summary>
        public void SetChoose()
        {
            MonoSingleton<PlayViewController>.Instance.PlayCardChooseAudio();
            tempWordData.NowCardState = CardState.CHOOSE;
            SetCardState();
        }

        /// <summary>
        /// Starts from a copy of defaultShow, adjusts it for the current state and applies it at
        /// the end; delayed tween callbacks apply their own look later, after that final
        /// SetShowInfo.
        /// </summary>
        void SetCardState()
        {
            StateShowInfo show = defaultShow.Copy();
            switch (tempWordData.NowCardState)
            {
                case CardState.FINISHCORRECT:
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        // With a stagger index the card keeps its current look first; the correct
                        // background appears only at the peak of the pop.
                        show = GetNowShowState();
                        // Staggered pop: index 3 waits 0.3 s, scales to 1.2 in 0.13 s, then back
                        // to 1.0 in 0.26 s; the index is reset to -1 so a later pass applies the
                        // look directly.
                        scaleTween = this.transform.DOScale(1.2f, 0.13f).SetDelay(0.1f * tempWordData.IndexOfSameStateCardArray).OnComplete(() =>
                        {
                            tempWordData.IndexOfSameStateCardArray = -1;
                            show = defaultShow.Copy();
                            show.tempLabelColor = Color.white;
                            show.tempBgSprite = stateImage[2];
                            SetShowInfo(show);

                            scaleTween = this.transform.DOScale(1.0f, 0.26f).OnComplete(() =>
                            { 
                            });
                        });
                    }
                    else
                    {
                        show.tempLabelColor = Color.white;
                        show.tempBgSprite = stateImage[2];
                    }
                    break;
                // Locked cards use stateImage[3] with white text.
                case CardState.LOCK:
                    show.tempLabelColor = Color.white;
                    show.tempBgSprite = stateImage[3];
                    break;
                case CardState.CHOOSE:
                    outLineImage.sprite = outLineSprite[0];
                    show.showOutLine = true;
                    // Cards whose base state already colors the label keep that color while
                    // chosen; others use stateLabelColor[1].
                    if (tempWordData.BaseState == CardState.SUPERHINT ||
                        tempWordData.BaseState == CardState.ORIGINCORRECT)
                    {
                        show.tempLabelColor = infoLabel.color;
                    }
                    else
                    {
                        show.tempLabelColor = stateLabelColor[1];
                    }
                    // Background sprite and tint are kept, so choosing only adds the outline and
                    // label color.
                    show.tempBgSprite = background.sprite;
                    show.bgColor = background.color;
                    break;
                case CardState.ORIGIN:
                    break;
                case CardState.BACKTRACE:
                    break;
                case CardState.FINISHWRONG:
                    // Only the label color changes, and only after the pop ends; until then the
                    // default look applied at the end of this method stays.
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        scaleTween = this.transform.DOScale(1.2f, 0.13f).SetDelay(0.1f * tempWordData.IndexOfSameStateCardArray).OnComplete(() =>
                        {
                            tempWordData.IndexOfSameStateCardArray = -1;
                            
                            scaleTween = this.transform.DOScale(1.0f, 0.26f).OnComplete(() =>
                            {
                                show = defaultShow.Copy();
                                show.tempLabelColor = stateLabelColor[3];
                                if (infoLabel.color != show.tempLabelColor)
                                {
                                    infoLabel.color = show.tempLabelColor;
                                }
                            });
                        });
                    }
                    else
                    {

                        show.tempLabelColor = stateLabelColor[3];
                    }
                    break;
                case CardState.ORIGINCORRECT:
                    outLineImage.sprite = outLineSprite[1];
                    show.showOutLine = true;
                    show.tempBgSprite = background.sprite;
                    show.bgColor = background.color;
                    // A card coming from SUPERHINT keeps white text on its tinted background.
                    if (tempWordData.LastCardState == CardState.SUPERHINT)
                    {
                        show.tempLabelColor = Color.white;
                    }
                    else {
                        show.tempLabelColor = stateLabelColor[2];
                    }
                    // Moves the card to the end of its parent's children so it draws over its
                    // neighbours.
                    selfRectTransform.SetAsLastSibling();
                    break;
                case CardState.SUPERHINT:
                    // Reads the current look so nothing changes until the delayed step swaps in
                    // the tinted background.
                    show = GetNowShowState();
                    show.showOutLine = false;
                    float time = 0f;
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        // Cards are revealed 0.6 s apart: index 2 waits 1.2 s, while index -1
                        // passes a wait of 0.
                        time = 0.6f * tempWordData.IndexOfSameStateCardArray;
                    }
                    // Only a card without an extra state gets the delayed reveal, and its sound,
                    // particles and pop run only if its index is still set when the wait ends;
                    // otherwise the tinted background is applied at once.
                    if (tempWordData.TempExtraState == ExtraState.NONE_EXTRA_STATE)
                    {
                        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(time, () =>
                        {
                            if (tempWordData.IndexOfSameStateCardArray != -1)
                            {
                                MonoSingleton<PlayViewController>.Instance.PlaySuperHintAudio();
                                MonoSingleton<PlayViewController>.Instance.AddParticle(ParticleLayer1, "PlayUI_SuperHint_Particle_01", 1.0f, null);
                                scaleTween = this.transform.DOScale(1.2f, 0.1f).OnComplete(() =>
                                {
                                    tempWordData.IndexOfSameStateCardArray = -1;
                                    scaleTween = this.transform.DOScale(1.0f, 0.1f);
                                });
                            }

                            show = defaultShow.Copy();
                            show.tempLabelColor = Color.white;
                            show.bgColor = Color.white;
                            // SuperHintSortIndex must be a valid index into superHintImage.
                            show.tempBgSprite = superHintImage[tempWordData.SuperHintSortIndex];
                            SetShowInfo(show);
                        });
                    }
                    else
                    {
                        tempWordData.IndexOfSameStateCardArray = -1;
                        show = defaultShow.Copy();
                        show.tempLabelColor = Color.white;
                        show.bgColor = Color.white;
                        show.tempBgSprite = superHintImage[tempWordData.SuperHintSortIndex];
                        SetShowInfo(show);
                    }

                    break;
                // MOVE and INVISUAL keep whatever look is on screen.
                case CardState.MOVE:
                    show = GetNowShowState();
                    break;
                case CardState.INVISUAL:
                    show = GetNowShowState();
                    break;
                default:
                    break;
            }
            SetShowInfo(show);
        }

        /// <summary>
        /// Captures what is shown now, so states that must not change the look can pass it back
        /// unchanged.
        /// </summary>
        StateShowInfo GetNowShowState()
        {
            return new StateShowInfo()
            {
                tempLabelColor = infoLabel.color,
                tempBgSprite = background.sprite,
                bgColor = background.color,
                showOutLine = outLineImage.gameObject.activeSelf
            };
        }

        /// <summary>
        /// Writes only values that differ; the sprite is compared by name, so a different sprite
        /// with the same name is not swapped in.
        /// </summary>
        void SetShowInfo(StateShowInfo show)
        {
            outLineImage.gameObject.SetAct(show.showOutLine);

            if (infoLabel.color != show.tempLabelColor)
            {
                infoLabel.color = show.tempLabelColor;
            }

            if (background.sprite == null)
            {
                background.sprite = show.tempBgSprite;
            }
            else if (background.sprite.name != show.tempBgSprite.name)
            {
                background.sprite = show.tempBgSprite;
            }

            if (background.color != show.bgColor)
            {

                background.color = show.bgColor;
            }
        }

        /// <summary>
        /// Raises the card moveUpLength above its slot over 0.3 s and enlarges its rect to match.
        /// </summary>
        public void MakeMoveUp()
        {
            float y = GetPosInfo(tempWordData.Pos, tempXLength).y;
            selfRectTransform.sizeDelta = new Vector2(selfRectTransform.sizeDelta.x, baseHeight + moveUpLength * 2);
            // With two children the card goes first, otherwise second, in its parent's drawing
            // order.
            if (transform.parent.childCount == 2)
            {
                transform.SetSiblingIndex(0);
            }
            else
            {
                transform.SetSiblingIndex(1);
            }

            if (moveTween != null)
            {
                moveTween.Kill();
            }
            // A killed return tween never runs its OnComplete, so the state it parked is restored
            // here before the new tween.
            if (tempWordData.NowCardState == CardState.INVISUAL)
            {
                tempWordData.NowCardState = moveBackState;
            }
            moveTween = transform.DOLocalMoveY(y + moveUpLength, 0.3f);
        }

        public void ResetMove(bool setState = true)
        {
            ResetMove(null, setState);
        }

        /// <summary>
        /// Restores size, then tweens home over 0.3 s; example: a CHOOSE card becomes INVISUAL now,
        /// turns back to CHOOSE when the tween ends, and SetCardState redraws it if setState is
        /// true.
        /// </summary>
        public void ResetMove(System.Action finishCallBack, bool setState = true) {
            ResetSize();
            Vector3 temResult = GetPosInfo(tempWordData.Pos, tempXLength);
            float x = temResult.x;
            float y = temResult.y;
            if (moveTween != null)
            {
                moveTween.Kill();
            }

            // A return still under way hands on the state it saved.
            CardState tempState = tempWordData.NowCardState == CardState.INVISUAL ? moveBackState : tempWordData.NowCardState;
            moveBackState = tempState;
            // INVISUAL during the return tween makes OnPointerDown ignore taps. The saved state is
            // restored when the tween completes, or by the next move if the tween is killed.
            tempWordData.NowCardState = CardState.INVISUAL; //移动过程中若再点击无法发生

            moveTween = transform.DOLocalMove(new Vector3(x, y, transform.localPosition.z), 0.3f).OnComplete(() =>
            {
                tempWordData.NowCardState = tempState;
                if (setState) {
                    SetCardState();
                    // A callback bound to a static method has a null Target and is skipped.
                    if (finishCallBack != null && finishCallBack.Target != null) {
                        finishCallBack();
                    }
                }
            });
            // State is INVISUAL at this point, so ResetInputData leaves the outline as it is.
            ResetInputData();
        }

        void ResetSize()
        {
            selfRectTransform.sizeDelta = new Vector2(selfRectTransform.sizeDelta.x, baseHeight);
        }

        /// <summary>
        /// 卡牌在按下进入区域后执行
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Forwards entry, with the card id and pointer id, only when the card accepts touch,
            // is not FINISHWRONG and the enter lock check passes.
            if (tempWordData.TouchEnable && tempWordData.NowCardState != CardState.FINISHWRONG &&
                tempMessage.CheckEnterLock != null && tempMessage.CheckEnterLock.Target != null &&
                tempMessage.CheckEnterLock() &&
                tempMessage.EnterCallback != null && tempMessage.EnterCallback.Target != null
                ) {
                tempMessage.EnterCallback(tempWordData.Id, eventData.pointerId);
            }
        }

        /// <summary>
        /// 卡牌在按下的情况下离開區域後執行
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            // Half cards ignore exit.
            if (selfLock)
            {
                return;
            }

            if (tempMessage.CheckEnterLock != null && tempMessage.CheckEnterLock.Target != null &&
                tempMessage.CheckEnterLock() && 
                tempMessage.ExitCallback != null && tempMessage.ExitCallback.Target != null)
            {
                // Keeps the hint outline sprite for ORIGINCORRECT cards and hides the outline for
                // others, then sends the card home in its base state before calling the receiver.
                if (tempWordData.BaseState == CardState.ORIGINCORRECT)
                {
                    outLineImage.sprite = outLineSprite[1];
                }
                else
                {
                    outLineImage.gameObject.SetAct(false);
                }
                RefreshToTempState();
                tempMessage.ExitCallback(tempWordData.Id);
            }
        }

        /// <summary>
        /// 按下卡牌执行
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // A global play lock blocks all input; INVISUAL blocks taps while a return tween runs.
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }

            if (selfLock || tempWordData.NowCardState == CardState.INVISUAL) 
            {
                return;
            }

            if (tempWordData.TouchEnable && tempWordData.NowCardState != CardState.FINISHWRONG)
            {
                // Dragging is allowed even when no click callback is set.
                canDrag = true;
                if (tempMessage.ClickCallback != null && tempMessage.ClickCallback.Target != null)
                {
                    // Lifts and enlarges the card before the callback runs; MoveLayer stops
                    // catching raycasts while it is held.
                    SetInputData();
                    tempMessage.ClickCallback(tempWordData.Id);
                }
            }
        }

        /// <summary>
        /// 松开卡牌执行
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }

            if (selfLock) {
                return;
            }

            canDrag = false;
            MoveLayer.raycastTarget = true;

            // A short tap never reaches the check: moveLength must exceed 20, which one 5 unit
            // move already does with 25.
            if (moveLength > 20.0f && tempMessage.CheckResultCallback != null && tempMessage.CheckResultCallback.Target != null) {
                tempMessage.CheckResultCallback();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }

            if (selfLock) {
                return;
            }

            if (canDrag)
            {
                // Example: two frames of 5 units each add 25 + 25 = 50, which passes 30 on the
                // second frame, so the card starts following only after the finger has clearly
                // moved.
                Vector2 moveOffset = new Vector2(moveOffsetScale.x * eventData.delta.x, moveOffsetScale.y * eventData.delta.y);
                moveLength += moveOffset.SqrMagnitude();
                if (moveLength > 30.0f)
                {
                    // Opens the enter lock with this pointer when the check is not already
                    // passing.
                    if (!tempMessage.CheckEnterLock() && tempMessage.OpenEnterLock != null && tempMessage.OpenEnterLock.Target != null)
                    {
                        tempMessage.OpenEnterLock(eventData.pointerId);
                    }
                    
                    // The card is held 30 units above the touch point, turned back into screen
                    // pixels by dividing by the scale.
                    Vector2 pressPos = new Vector2(eventData.position.x, eventData.position.y + 30f / moveOffsetScale.y);
                    Vector3 transformPos = Camera.main.ScreenToWorldPoint(pressPos);
                    // Keeps the card's own depth so only x and y follow the pointer.
                    selfRectTransform.position = new Vector3(transformPos.x, transformPos.y, selfRectTransform.position.z);
                    SetBgToHalf();
                }
            }
        }

        void SetBgToHalf()
        {
            // Keeps the tint and sets alpha to 0.93 while the card is dragged.
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.93f);
        }

        /// <summary>
        /// 重置输入相关内容为输入前状态
        /// </summary>
        void ResetInputData()
        {
            canDrag = false;
            nowCanCheckEnter = false;
            // Half cards keep their scale.
            if (!selfLock)
            {
                transform.localScale = Vector3.one;
            }
            // ORIGINCORRECT cards keep the outline with the hint sprite, others hide it, and
            // INVISUAL cards are left untouched.
            if (tempWordData.NowCardState != CardState.INVISUAL) {
                if (tempWordData.BaseState == CardState.ORIGINCORRECT)
                {
                    outLineImage.sprite = outLineSprite[1];
                }
                else
                {
                    outLineImage.gameObject.SetAct(false);
                }
            }

            moveLength = 0f;
            MoveLayer.raycastTarget = true;
        }

        /// <summary>
        /// 设置输入相关内容为输入时状态
        /// </summary>
        void SetInputData()
        {
            // Last sibling draws the held card above the others.
            transform.SetAsLastSibling();
            if (!selfLock)
            {
                transform.localScale = Vector3.one * 1.15f;
            }
            MoveLayer.raycastTarget = false;
        }

        /// <summary>
        /// Flies the card to a world position over 1 s and returns it to the pool when done, while
        /// the background shrinks to 0.3 over 0.6 s after a 0.1 s delay.
        /// </summary>
        public void SetMove(Vector3 target)
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            moveTween = transform.DOMove(target, 1.0f).OnComplete(() =>
            {
                GameObjectPoolManager.Recycle(gameObject);
            });
            scaleTween = background.transform.DOScale(Vector3.one * 0.3f, 0.6f).SetDelay(0.1f);
        }

        public void SetHalfCard(string wordInfo) {
            SetShowInfo(defaultShow);
            ResetSize();
            // selfLock makes every input handler ignore this card, and alpha 0.25 shows it faded.
            selfLock = true;
            infoLabel.text = wordInfo;
            background.color = new Color(1, 1, 1, 0.25f);
            outLineImage.gameObject.SetAct(false);
        }

        /// <summary>
        /// Killing both tweens first keeps their callbacks, such as the pool return in SetMove,
        /// from running on a reused card.
        /// </summary>
        public void Recycle()
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }

            if (scaleTween != null)
            {
                scaleTween.Kill();
            }

            SetShowInfo(defaultShow.Copy());
            CardShow = false;
            selfLock = false;
            canDrag = true;
            // Base state is restored only when data was assigned.
            if (tempWordData != null)
            {
                tempWordData.NowCardState = tempWordData.BaseState;
            }
        }

        void SetGuideItemController()
        {
            // Registers this card with the guide under its id; TryRegister does so only once.
            tempGuideCellController.IsCard = true;
            tempGuideCellController.GuideId = tempWordData.Id;
            tempGuideCellController.TryRegister();
        }
    }
}
