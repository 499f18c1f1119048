/*
 * Runs the word-jumble play screen. It builds line and card views from a level layout, turns card
 * taps and drags into two-card swap requests, and redraws cards and rows from the cell data the
 * play controller returns. Init stores the two controllers. RegistPlayUI then binds the game
 * window, reads its base render layer and starts a level through PlayNext and InitAsync, which
 * hands the layout to InitUI as a callback. Clue, hint, super hint and swap results return through
 * RefreshUI overloads that end in the per-cell RefreshUI(List<WordCellPlayData>). Input is gated
 * by nowLockState, and the selection fields shared by the click, drag-enter and release callbacks
 * are reset by CleanTempData.
 */
using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using System;
using DG.Tweening;
using BrivaRix.CallaVik.DataEntity;
using BrivaRix.CallaVik.Controller;
using BrivaRix.Common.Interface;
using UnityEngine;

public class PlayViewController : MonoSingleton<PlayViewController>, IPlayViewController
{
    /// <summary>
    /// Kept in step with windowCtrl.LockMenu. While it is true, card clicks, releases, the three
    /// key buttons, the extra button and GoHome all return without acting. PlayCompleted, the super
    /// hint and a finished level set it, and InitAsync clears it.
    /// </summary>
    private bool nowLockState;      // 当前的 UI锁定状态
    /// <summary>
    /// Becomes true only in SetEnterState, and only when a first card is already picked. Cards read
    /// it through the NowCanCheckEnter callback, and CleanTempData sets it back to false.
    /// </summary>
    private bool canCheckEnter = false;
    /// <summary>
    /// Concrete controller for level loading, layout data, keys, coins and the guide hand.
    /// GetUIData, InitAsync and the key handlers dereference it directly, so Init must run before
    /// RegistPlayUI.
    /// </summary>
    private PlayController tempPlayController;
    /// <summary>
    /// Interface controller that handles EndGame and popup requests such as "LevelCompleteUI" and
    /// "ExtraUI".
    /// </summary>
    private IPlayController tempPlayControllerNew;
    /// <summary>
    /// Game window bound by RegistPlayUI. It supplies the parents for lines, cards, hidden cards
    /// and combo effects, and the position cards fly to when an extra is collected.
    /// </summary>
    private GameUI windowCtrl;
    /// <summary>
    /// 卡片控制器列表
    /// </summary>
    private List<CardItemController> allCard = new List<CardItemController>();
    /// <summary>
    /// 行控制器列表
    /// </summary>
    private List<LineItemController> allLine = new List<LineItemController>();
    /// <summary>
    /// 收取的可交换点击 Id
    /// </summary>
    private List<int> collectClickId = new List<int>();
    /// <summary>
    /// 行 - 行长度对
    /// </summary>
    private Dictionary<int, int> lineLengthLibrary = new Dictionary<int, int>();
    /// <summary>
    /// 临时的 进入卡片Id : 用于处理进入顺序的问题
    /// </summary>
    private int tempEnterCardId = -1;
    /// <summary>
    /// 半身渲染节点
    /// </summary>
    private CardItemController halfCardCtrl;
    /// <summary>
    /// 基础渲染层级
    /// </summary>
    private int BaseLayer = 200;
    /// <summary>
    /// 渐变动画方块
    /// </summary>
    private List<CardItemController> animationCardObj = new List<CardItemController>();
    /// <summary>
    /// 临时的提示按钮的点击点Id
    /// </summary>
    private int tempPointId = -1;

    /// <summary>
    /// Empty Unity message handlers; setup happens in Init and RegistPlayUI, and the rest of the
    /// work is driven by callbacks from cards and controllers.
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 初始化 PlayViewController
    /// </summary>
    /// <param name="playController"></param>
    /// <param name="gamePlayCtrl"></param>
    public void Init(IPlayController playController, PlayController gamePlayCtrl)
    {
        // Both references must be set before ShowPlayWindow, RegistPlayUI or any card callback
        // runs, because those paths use them without null checks.
        tempPlayControllerNew = playController;
        tempPlayController = gamePlayCtrl;
    }
    // 显示游戏界面
    public void ShowPlayWindow()
    {
        // The window data is built from a fresh GetUIData snapshot, so the window opens with the
        // current coins, level and key counts.
        WindowData data = PlayViewManager.GetGameUIWindowData(GetUIData());
        HiUIManager.Instance.Show(data);
    }
    /// <summary>
    /// 进行下一关操作
    /// </summary>
    internal void PlayNext()
    {
        // Closes the current window and clears the old level's objects. InitAsync runs DestoryAll
        // again, and that second pass only finds empty lists and resets the temporary selection
        // state.
        HiUIManager.Instance.Close();
        DestoryAll();
        InitAsync();
    }

    /// <summary>
    /// 注册一个游戏玩法控制器
    /// </summary>
    /// <param name="playUI"></param>
    public void RegistPlayUI(GameUI playUI)
    {
        // The base layer is read before PlayNext so that effects spawned during the new level sort
        // relative to the window's layer instead of the default 200.
        windowCtrl = playUI;
        SetBaseLayer();
        // 显示对应的关卡
        PlayNext();
    }
    /// <summary>
    /// Copies the economy and key state into a new data object on every call. Each key button shows
    /// once maxLevelId reaches its unlock level from InitDataController. For example, with
    /// OpenHintLevel 5 and maxLevelId 4, HintShow is false.
    /// </summary>
    public GameMainUIData GetUIData()
    {
        GameMainUIData tempData = new GameMainUIData();
        tempData.Gold = tempPlayController.Coin;
        tempData.LevelId = tempPlayController.CurrentLevelId;

        // ThemeOpen is set to false in every snapshot. RefreshUI(string, bool) replaces ThemeInfo
        // and ShowClueAnimation after this method returns.
        tempData.ThemeOpen = false;
        tempData.ThemeInfo = tempPlayController.CurrentTheme;
        tempData.ClueCost = tempPlayController.CuleCost;
        tempData.OwnClueNum = tempPlayController.Cule;
        tempData.ClueShow = tempPlayController.maxLevelId >= InitDataController.Instance.OpenClueLevel;
        tempData.HintCost = tempPlayController.HintCost;
        tempData.OwnHintNum = tempPlayController.HintCount;
        tempData.HintShow = tempPlayController.maxLevelId >= InitDataController.Instance.OpenHintLevel;
        tempData.SuperHintCost = tempPlayController.SuperHintCost;
        tempData.OwnSuperHintNum = tempPlayController.SuperHintCount;
        tempData.SuperHintShow = tempPlayController.maxLevelId >= InitDataController.Instance.OpenSuperHintLevel;
        tempData.BannerAdPosType = tempPlayController.BannerType;
        tempData.BannerHeight = tempPlayController.bannerHeight;
        // The inset above the safe area, cut down to a whole number of pixels.
        tempData.TopSafeArea = (int)(Screen.height - Screen.safeArea.yMax);
        tempData.BgResourcesId = tempPlayController.GetBgResourcesId();
        tempData.ExtraShow = tempPlayController.CanOpenExtraButton();
        // Only two extra states come from here: Full when the controller reports the extra store
        // full, otherwise None.
        if (tempPlayController.ExtraFullState())
        {
            tempData.ExtraState = ExtraStateType.Full;
        }
        else
        {
            tempData.ExtraState = ExtraStateType.None;
        }

        return tempData;
    }
    public bool OwnAD()
    {
        return tempPlayController.OwnAD();
    }
    // 关闭游戏界面
    public void Close()
    {
        // Closes only when a window is bound, its GameObject exists and it is active, and passes a
        // fresh data snapshot to HiUIManager.Close.
        if (windowCtrl != null && windowCtrl.gameObject != null && windowCtrl.gameObject.activeSelf)
        {
            WindowData data = PlayViewManager.GetGameUIWindowData(GetUIData());
            HiUIManager.Instance.Close(data);
        }
    }

    internal void RequestSystemTip(string targetName)
    {
        // Popup names are passed through unchanged to the interface controller.
        tempPlayControllerNew.RequestSystemTip(targetName);
    }

    /// <summary>
    /// 完成一局游戏
    /// </summary>
    public void PlayCompleted()
    {
        // Locks input before the move animation starts, so no swap or key use can begin while the
        // level is ending.
        nowLockState = true;
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(true);
        }
        // The animation receives every card controller. Its completion callback opens the
        // level-complete popup.
        windowCtrl.PlayUIMoveAnimation(() =>
        {
            #region 直接弹窗模式
            RequestSystemTip("LevelCompleteUI");
            #endregion
        }, allCard);
    }

    #region 点击按钮
    /// <summary>
    /// 点击回到游戏主界面
    /// </summary>
    public void GoHome()
    {
        // Checks the lock through the singleton instance; a locked screen ignores the home
        // request.
        if (MonoSingleton<PlayViewController>.Instance.GetLockState())
        {
            return;
        }

        tempPlayControllerNew.EndGame();
    }
    #endregion

    /// <summary>
    /// 玩家游戏的UI初始化过程 
    /// </summary>
    /// 异步初始化最新的一关
    public void InitAsync()
    {
        // A new level starts unlocked, which undoes the lock set by PlayCompleted, a finished
        // refresh or a super hint.
        nowLockState = false;
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(false);
        }
        DestoryAll();
        // 关卡数据表加载
        tempPlayController.LoadLevel();
        // 加载数据
        tempPlayController.GetGameLayoutData(InitUI);
        // 检查是否有教学关卡
        tempPlayController.CheckGuide();
    }
    /// <summary>
    /// 锁定UI
    /// </summary>
    /// <param name="isLock"></param>
    public void LockTouce(bool isLock)
    {
        // Both the flag and the window's menu lock are updated together. The super hint path sets
        // the lock here, and a timer in RefreshUI(SuperHintUIData) releases it.
        nowLockState = isLock;
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(isLock);
        }
    }
    public bool GetLockState()
    {
        return nowLockState;
    }
    // 停止
    public void Pause()
    {
    }
    #region  点击三个key按钮
    // 点击 线索
    public void OnClickClueAsync()
    {
        if (!nowLockState)
        {
            // The clue result comes back through ShowClue, which redraws the theme text.
            tempPlayController.Clue(ShowClue);
        }
    }
    // 点击 提示
    public void OnClickHint()
    {
        if (!nowLockState)
        {
            // The hint result comes back through RefreshUI(HintUIData), which plays the hint sound
            // and redraws the returned cells.
            tempPlayController.Hint(RefreshUI);
        }
    }
    // 点击 洗牌
    public void OnClickSuper()
    {
        if (!nowLockState)
        {
            // Locks before the request so no card input lands while cards are being shuffled. The
            // lock is released on a timer once the result is drawn.
            LockTouce(true);
            tempPlayController.SuperHint(RefreshUI);
        }
    }
    #endregion
    #region 下方页签
    // 收取额外奖励
    public void CollectExtra()
    {
        // Unlike ShowExtraUI, this does not check nowLockState before playing the sound and
        // collecting the reward.
        PlayExtraCollectAudio();
        tempPlayController.CollectExtraReward();
    }

    // 打开额外道具界面
    public void ShowExtraUI()
    {
        if (!nowLockState)
        {
            PlayClickAudio();
            RequestSystemTip("ExtraUI");
        }
    }
    #endregion
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI()
    {
        // Pushes a fresh snapshot to the bound window; windowCtrl must already be registered.
        windowCtrl.UIDataChanged(GetUIData());
    }
    public void RefreshUI(string showThemeInfo, bool showClueAnim)
    {
        // Starts from the normal snapshot, then overrides the theme text and the clue-animation
        // flag. ShowClue uses this overload.
        GameMainUIData tempData = GetUIData();
        tempData.ThemeInfo = showThemeInfo;
        tempData.ShowClueAnimation = showClueAnim;
        windowCtrl.UIDataChanged(tempData);
    }
    /// <summary>
    /// 初始化游戏UI 以对应当前关卡的数据
    /// </summary>
    void InitUI(LayoutUIData tempLayoutUEData)
    {
        // The top bar is refreshed before the board is built, so its counts match the level that
        // was just loaded.
        RefreshUI();

        // Map is a list of rows, and each row's cell count becomes that row's length. For example,
        // rows of 4, 5 and 3 cells create three LineItem objects and twelve WordItem cards, and
        // lineLengthLibrary becomes {0:4, 1:5, 2:3}.
        List<List<WordCellPlayData>> tempLineList = tempLayoutUEData.Map;

        windowCtrl.SetThemeInfo(tempLayoutUEData.ThemeInfo, false);
        #region RealInit
        for (int i = 0, iMax = tempLineList.Count; i < iMax; i++)
        {
            // Lines and board cards are instantiated fresh from Resources, and DestoryAll destroys
            // them. Extra and half cards come from GameObjectPoolManager instead.
            GameObject lineObj = UnityEngine.Object.Instantiate(Resources.Load("UIPrefabs/Item/LineItem", typeof(GameObject))) as GameObject;
            lineObj.transform.SetParent(windowCtrl.GetLineParent());
            lineObj.transform.localPosition = Vector3.zero;
            lineObj.transform.localScale = Vector3.one;
            LineItemController tempLineItemController = lineObj.GetComponent<LineItemController>();
            tempLineItemController.Init(i, tempLineList[i].Count, iMax);
            allLine.Add(tempLineItemController);
            // Dictionary.Add throws on a repeated row key, so lineLengthLibrary must be cleared
            // before a layout is built; InitAsync does this through DestoryAll.
            lineLengthLibrary.Add(i, tempLineList[i].Count);

            for (int j = 0, jMax = tempLineList[i].Count; j < jMax; j++)
            {
                GameObject cardObj = UnityEngine.Object.Instantiate(Resources.Load("UIPrefabs/Item/WordItem", typeof(GameObject))) as GameObject;
                cardObj.transform.SetParent(windowCtrl.GetCardParent());
                cardObj.transform.localPosition = Vector3.zero;
                cardObj.transform.localScale = Vector3.one;
                CardItemController tempCardItemController = cardObj.GetComponent<CardItemController>();
                ViewToCellMessage tempMessage = new ViewToCellMessage();
                // Each board card gets callbacks into this controller: the enter-lock query,
                // click, release check, pointer enter, pointer exit, and the call that opens drag
                // mode.
                tempMessage.CheckEnterLock = NowCanCheckEnter;
                tempMessage.ClickCallback = OnCardClick;
                tempMessage.CheckResultCallback = OnCardUpCheckResult;
                tempMessage.EnterCallback = OnCardEnter;
                tempMessage.ExitCallback = OnCardExit;
                tempMessage.OpenEnterLock = SetEnterState;
                tempCardItemController.Init(tempLineList[i][j], tempMessage, jMax, iMax);
                allCard.Add(tempCardItemController);
            }
        }
        #endregion

        // If the controller reports the game state as Finsih right after building, input is locked
        // and the completion flow starts at once, with no row animation wait.
        if (tempPlayController.GetGameState() == GameStateType.Finsih)
        {
            Debug.Log("游戏结束了 Init");

            nowLockState = true;
            if (windowCtrl != null)
            {
                windowCtrl.LockMenu(true);
            }
            PlayCompleted();
        }
    }

    /// <summary>
    /// Predicates for List.Find that compare cell Ids. IsFirstClickCard reads collectClickId[0], so
    /// it may only be used while a first card is picked.
    /// </summary>
    private bool IsEnterCard(CardItemController x)
    {
        return x.tempWordData.Id == tempEnterCardId;
    }

    private bool IsFirstClickCard(CardItemController x)
    {
        return x.tempWordData.Id == collectClickId[0];
    }

    /// <summary>
    /// Returns void, so callers cannot await it. The refreshed layout arrives through the RefreshUI
    /// overload passed as the callback.
    /// </summary>
    public async void Refresh()
    {
        await tempPlayController.GetGameLayoutRefreshData(RefreshUI);
    }
    private void RefreshUI(UseKeyUIData tempData)
    {
        // When State is true, the returned map is drawn and a combo effect may play. Otherwise
        // ExtraInfo.Map is drawn.
        if (tempData != null)
        {
            if (tempData.State)
            {
                RefreshUI(tempData.Map);

                int tempCombo = tempPlayController.GetCombo();

                if (tempCombo > 0)
                {
                    // Example: combo 3 formats to "PlayEffect_Combo_03", and the effect is
                    // recycled after 2 s. Nothing is spawned if EffectPool has no entry with that
                    // name.
                    AddParticle(windowCtrl.GetComboParent(), "PlayEffect_Combo_" + tempCombo.ToString("00"), 2);
                }
            }
            else
            {
                RefreshUI(tempData.ExtraInfo.Map);
            }
        }
    }
    private void RefreshUI(HintUIData tempData)
    {
        if (tempData != null)
        {
            // Goes through the singleton instance to play the hint sound, then redraws the
            // returned cells.
            MonoSingleton<PlayViewController>.Instance.PlayHintAudio();
            RefreshUI(tempData.Map);
        }
    }
    private void RefreshUI(SuperHintUIData tempData)
    {
        if (tempData != null)
        {
            RefreshUI(tempData.Map);

            // The unlock waits 0.6 s for each id in the result. For example, 5 ids keep input
            // locked for 3 s after drawing.
            float tempWaitTime = 0.6f * tempData.IdList.Count;
            TimeUpdateMgr.Instance.AddWaitSecondToPlay(tempWaitTime, () =>
            {
                LockTouce(false);
            });
        }
    }
    /// <summary>
    /// 更新 UI 状态
    /// </summary>
    void RefreshUI(List<WordCellPlayData> data)
    {
        // 清理临时变量：征求 Id 收集列表、临时的卡片Id、是否可以检查卡片进入状态的变量、临时的半身组件更新内容
        CleanTempData();
        // 刷新UI上的共有数据
        RefreshUI();
        // 先重置有进行隐藏收起的对象
        if (windowCtrl.GetHideParent().childCount > 0)
        {
            // Iterates backwards because reparenting removes each child from the hidden parent,
            // which shifts the remaining indices.
            for (int i = windowCtrl.GetHideParent().childCount - 1; i >= 0; i--)
            {
                Transform child = windowCtrl.GetHideParent().GetChild(i);
                child.SetParent(windowCtrl.GetCardParent());
            }
            // The hidden parent is deactivated once it is empty. The loop below reactivates it
            // only if some cell is in Question or Answer state.
            windowCtrl.GetHideParent().gameObject.SetAct(false);
        }
        // 先判断是不是Extra数据，并存入extra数据存储器
        // 存储 “获得 Extra” 的数据
        List<int> extraLine = new List<int>();
        // 存储 “生成 Extra” 的数据
        List<int> extraEffectLine = new List<int>();
        // 存储 “完成某行” 的数据
        List<int> finishLine = new List<int>();
        // Each incoming cell is matched to its board card by Id. Cells are classified by extra
        // state first, and only non-extra cells by card state. Row indices (Pos.x) are collected
        // without repeats, so each row is animated once.
        for (int i = 0, iMax = data.Count; i < iMax; i++)
        {
            WordCellPlayData temp = data[i];
            // 遍历 这一遍已经更新的字符内容，如果是Extra就存储
            CardItemController tempCardItemController = allCard.Find(x => x.tempWordData.Id == temp.Id);
            bool isExtra = false;
            switch (temp.TempExtraState)
            {
                case ExtraState.None:
                    break;
                case ExtraState.EffectOnly:
                    if (!extraEffectLine.Contains(temp.Pos.x))
                    {
                        extraEffectLine.Add(temp.Pos.x);
                    }
                    break;
                case ExtraState.Extra:
                    isExtra = true;
                    if (!extraLine.Contains(temp.Pos.x))
                    {
                        extraLine.Add(temp.Pos.x);
                    }
                    // Extra cells are forced to Hide before SetUI. AddExtra sends a pooled copy
                    // flying to the extra target, and after 1 s the real card restores its stored
                    // state.
                    temp.NowCardState = CardState.Hide;
                    AddExtra(temp);
                    TimeUpdateMgr.Instance.AddWaitSecondToPlay(1f, () =>
                    {
                        // The card variable is declared inside the loop, so each delayed callback
                        // restores its own card rather than the last one found.
                        tempCardItemController.RefreshToTempState();
                    });
                    break;
                default:
                    break;
            }
            // 如果不是特殊效果，还有继续判断的机会
            if (!isExtra)
            {
                switch (temp.NowCardState)
                {
                    case CardState.Question:
                    case CardState.Answer:

                        // Question and Answer cards are moved under the hidden parent, which is
                        // switched on. The start of the next redraw moves them back to the card
                        // parent.
                        tempCardItemController.transform.SetParent(windowCtrl.GetHideParent());
                        windowCtrl.GetHideParent().gameObject.SetAct(true);
                        break;
                    case CardState.Finish:
                        // Only Finish cells whose IndexOfSameStateCardArray is not -1 mark their
                        // row as finished.
                        if (temp.IndexOfSameStateCardArray != -1)
                        {
                            if (!finishLine.Contains(temp.Pos.x))
                            {
                                finishLine.Add(temp.Pos.x);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Every cell gets SetUI with its row length and false as the last flag, whatever
            // branch it took above.
            tempCardItemController.SetUI(temp, lineLengthLibrary[temp.Pos.x], false);
        }

        #region 换行显示特效
        if (finishLine.Count > 0)
        {
            // The success sound plays once per redraw, however many rows finished.
            PlayCardChooseSuccessAudio();
        }
        #endregion
        #region 额外效果
        if (extraLine.Count > 0)
        {
            PlayExtraShowAudio();
            windowCtrl.ShowExtraCollectEffect(() =>
            {
                // 正常完成一定数量
                if (ExtraMgr.Instance.GetUsedExtraCount() == extraLine.Count)
                {
                    ShowExtraUI();
                    TimeUpdateMgr.Instance.AddWaitSecondToPlay(0.9f, () =>
                    {
                        tempPlayController.CheckGuide(GuideEventType.ExtraEvent);
                    });
                }
            });
        }
        #endregion
        #region 行变色                            
        // Each row picks one animation in priority order: extra, then effect-only, then finished,
        // then normal. Normal rows do not reset the per-row time, but only the running maximum is
        // used afterwards.
        float waitTimeOfLineAnimation = 0;
        float maxWaitTimeOfLineAnimation = 0;
        for (int i = 0, iMax = allLine.Count; i < iMax; i++)
        {
            LineItemController temp = allLine[i];
            if (extraLine.Contains(i))
            {
                temp.ShowExtraState();
                // Example: a 5-cell extra row hides its highlight after 5 × 0.1 + 0.4 = 0.9 s and
                // adds 0.8 s more, so it contributes 1.7 s to the completion wait.
                TimeUpdateMgr.Instance.AddWaitSecondToPlay(lineLengthLibrary[i] * 0.1f + 0.4f, () =>
                {
                    temp.HideExtraState();
                });

                waitTimeOfLineAnimation = lineLengthLibrary[i] * 0.1f + 0.4f + 0.8f;
            }
            else if (extraEffectLine.Contains(i))
            {
                temp.SetExtraState();
                waitTimeOfLineAnimation = 0.8f;
            }
            else if (finishLine.Contains(i))
            {
                temp.ShowFinishState();
                TimeUpdateMgr.Instance.AddWaitSecondToPlay(lineLengthLibrary[i] * 0.1f + 0.4f, () =>
                {
                    temp.HideFinishState();
                });

                waitTimeOfLineAnimation = lineLengthLibrary[i] * 0.1f + 0.4f + 0.8f;
            }
            else
            {
                temp.SetNormalState();
            }

            if (waitTimeOfLineAnimation > maxWaitTimeOfLineAnimation)
            {
                maxWaitTimeOfLineAnimation = waitTimeOfLineAnimation;
            }
        }
        #endregion

        // A finished game locks input at once and delays PlayCompleted until the slowest row
        // animation ends. For example, rows needing 1.7 s and 0.8 s delay it by 1.7 s.
        if (tempPlayController.GetGameState() == GameStateType.Finsih)
        {
            Debug.Log("游戏结束了 Refresh" + maxWaitTimeOfLineAnimation);
            nowLockState = true;
            if (windowCtrl != null)
            {
                windowCtrl.LockMenu(true);
            }

            TimeUpdateMgr.Instance.AddWaitSecondToPlay(maxWaitTimeOfLineAnimation, () =>
            {
                PlayCompleted();
            });
        }
    }
    void ShowClue(ClueUIData data)
    {
        // GetThemeState decides whether the clue animation plays along with the new theme text.
        RefreshUI(data.ThemeInfo, tempPlayController.GetThemeState());
    }
    private void SetBaseLayer()
    {
        if (windowCtrl != null)
        {
            // Without a bound window, BaseLayer keeps its previous value, starting at 200.
            BaseLayer = windowCtrl.GetBaseLayer();
        }
    }
    private void AddExtra(WordCellPlayData data)
    {
        // The flying extra card is taken from the pool and tracked in animationCardObj so
        // DestoryAll can remove it. It gets an empty message, so none of this controller's
        // callbacks are attached, and it is initialised from data.Copy() rather than the cell
        // passed in.
        GameObject cardObj = GameObjectPoolManager.GetObj("UIPrefabs/Item/WordItem") as GameObject;
        cardObj.transform.SetParent(windowCtrl.GetCardParent());
        cardObj.transform.localPosition = Vector3.zero;
        cardObj.transform.localScale = Vector3.one;
        CardItemController tempCardItemController = cardObj.GetComponent<CardItemController>();
        animationCardObj.Add(tempCardItemController);
        ViewToCellMessage tempMessage = new ViewToCellMessage();
        WordCellPlayData tempData = data.Copy();
        tempCardItemController.Init(tempData, tempMessage, lineLengthLibrary[data.Pos.x], allLine.Count);
        tempCardItemController.SetMove(windowCtrl.GetExtraParent().position);
    }
    private void AddHalfCard(WordCellPlayData data)
    {
        GameObject cardObj = GameObjectPoolManager.GetObj("UIPrefabs/Item/WordItem") as GameObject;
        cardObj.transform.SetParent(windowCtrl.GetCardParent());
        cardObj.transform.localPosition = Vector3.zero;
        cardObj.transform.localScale = Vector3.one;
        // Placed as first sibling so Unity UI draws it beneath the board cards under the same
        // parent. CleanTempData recycles it.
        cardObj.transform.SetAsFirstSibling();
        halfCardCtrl = cardObj.GetComponent<CardItemController>();
        ViewToCellMessage tempMessage = new ViewToCellMessage();
        WordCellPlayData tempData = data.Copy();
        halfCardCtrl.InitForHalf(tempData, tempMessage, lineLengthLibrary[tempData.Pos.x], allLine.Count);
    }
    private void SetHalfShowInfo(string info)
    {
        if (halfCardCtrl != null)
        {
            // Empty or null text hides the half card. Otherwise it is shown with the text of the
            // card currently under the pointer.
            if (string.IsNullOrEmpty(info))
            {
                halfCardCtrl.gameObject.SetAct(false);
            }
            else
            {
                halfCardCtrl.gameObject.SetAct(true);
                halfCardCtrl.SetHalfCard(info);
            }
        }
    }

    /// <summary>
    ///  点击方块
    /// </summary>
    /// <param name="id"></param>
    async void OnCardClick(int id)
    {
        // With no card picked, a click selects that card and hides the guide hand. Clicking the
        // picked card again cancels the pick and shows the hand. A click on another card adds a
        // second id. For example, clicking 7 then 12 gives [7, 12], which triggers the swap below.
        if (!nowLockState)
        {
            if (collectClickId.Count == 0)
            {
                collectClickId.Add(id);
                allCard.Find(x => x.tempWordData.Id == id).SetChoose();
                HideHandAnimation();
            }
            else if (collectClickId[0] == id)
            {
                allCard.Find(x => x.tempWordData.Id == id).RefreshToTempState(ShowHandAnimation);
                collectClickId.Clear();

            }
            else
            {
                collectClickId.Add(id);
                allCard.Find(x => x.tempWordData.Id == id).SetChoose();
            }

            if (collectClickId.Count == 2)
            {
                ChangeChoose();

                // The ids are copied because CleanTempData empties collectClickId before the
                // request is awaited.
                List<int> tempCollectClickIdList = new List<int>();
                for (int j = 0; j < collectClickId.Count; j++)
                {
                    tempCollectClickIdList.Add(collectClickId[j]);
                }
                CleanTempData();

                // RefreshUI(UseKeyUIData) draws the controller's answer to the requested swap.
                await tempPlayController.UseKey(tempCollectClickIdList, RefreshUI);
            }
        }
    }
    /// <summary>
    /// 放开鼠标进行事件检验
    /// </summary>
    async void OnCardUpCheckResult()
    {
        if (!nowLockState)
        {
            // On release, the hovered card counts as the second choice only if exactly one card is
            // picked, a card is hovered and it differs from the picked one. The swap then redraws
            // with false, where a click swap uses true.
            if (tempEnterCardId != -1 && collectClickId.Count == 1 && tempEnterCardId != collectClickId[0])
            {
                collectClickId.Add(tempEnterCardId);
                ChangeChoose(false);

                List<int> tempCollectClickIdList = new List<int>();
                for (int j = 0; j < collectClickId.Count; j++)
                {
                    tempCollectClickIdList.Add(collectClickId[j]);
                }
                CleanTempData();
                await tempPlayController.UseKey(tempCollectClickIdList, RefreshUI);
            }
            else
            {
                // 1 放开那一刻是否有Card集合 2 检查集合数量是否为1 3 检查集合那一个Id是否存在
                CardItemController temp = allCard.Find(IsEnterCard);
                // When the release is not a swap, the hovered card and the picked card are
                // restored to their stored states, and all selection state is cleared.
                if (temp != null)
                {
                    temp.RefreshToTempState();
                }
                if (collectClickId.Count == 1)
                {
                    temp = allCard.Find(IsFirstClickCard);
                    if (temp != null)
                    {
                        temp.RefreshToTempState(ShowHandAnimation);
                    }
                }
                CleanTempData();
            }
        }
    }
    private void ChangeChoose(bool now = true)
    {
        // Needs two entries in collectClickId, and both Ids must be present in allCard.
        CardItemController tempFirstController = allCard.Find(x => x.tempWordData.Id == collectClickId[0]);
        CardItemController tempSecondController = allCard.Find(x => x.tempWordData.Id == collectClickId[1]);

        // The second card is moved to last sibling before the first, so the first card ends up
        // drawn on top.
        tempSecondController.transform.SetAsLastSibling();
        tempFirstController.transform.SetAsLastSibling();

        WordCellPlayData first = tempFirstController.tempWordData;
        WordCellPlayData second = tempSecondController.tempWordData;
        int firstId = first.Id;
        // Swaps the Ids between the two cards' data objects. For example, if the first Id is 7 and
        // the second is 12, the first card's data becomes 12 and the second's becomes 7, and each
        // card is then redrawn.
        first.Id = second.Id;
        second.Id = firstId;
        tempFirstController.SetUI(first, lineLengthLibrary[first.Pos.x], now);
        tempSecondController.SetUI(second, lineLengthLibrary[second.Pos.x], now);
    }
    /// <summary>
    /// 监测卡牌是否有进入状态
    /// </summary>
    /// <returns></returns>
    bool NowCanCheckEnter()
    {
        return canCheckEnter;
    }
    void SetEnterState(int pointId)
    {
        // Drag mode opens only when a card is already picked. It records the pointer id, allows
        // enter checks, creates a half card from the picked card's data and hides the guide hand.
        if (collectClickId.Count > 0)
        {
            tempPointId = pointId;
            canCheckEnter = true;
            AddHalfCard(allCard.Find(x => x.tempWordData.Id == collectClickId[0]).tempWordData);
            HideHandAnimation();
        }
    }
    void OnCardEnter(int id, int pointId)
    {
        // Ignores enter events from any pointer other than the one that opened drag mode.
        // tempPointId starts at -1, and CleanTempData leaves it unchanged.
        if (pointId != tempPointId)
        {
            return;
        }
        // The hovered id is recorded even if no card with that Id is found, so a release can still
        // read it.
        tempEnterCardId = id;
        CardItemController tempController = allCard.Find(x => x.tempWordData.Id == id);
        if (tempController != null)
        {
            tempController.SetChoose();
            tempController.MakeMoveUp();
            SetHalfShowInfo(tempController.tempWordData.CellText);
        }
    }
    void OnCardExit(int id)
    {
        // Clears only when leaving the card currently recorded, so a late exit from an earlier
        // card does not wipe a newer enter.
        if (tempEnterCardId == id)
        {
            tempEnterCardId = -1;
            SetHalfShowInfo(string.Empty);
        }
    }

    #region 引导Pick 用的方块列表
    /// <summary>
    /// 默认状态下获取并锁定第二层次的方块
    /// </summary>
    /// <returns></returns>
    public List<GuideCellController> GetMoveLayerCard()
    {
        // The parameterless overload returns an empty list.
        return new List<GuideCellController>();
    }
    /// <summary>
    /// 指定ID地方块锁定到第二层次
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public List<GuideCellController> GetMoveLayerCard(List<int> idList)
    {
        List<GuideCellController> cardList = new List<GuideCellController>();
        for (int i = 0, iMax = idList.Count; i < iMax; i++)
        {
            // Matches by the GuideId of each card's guide cell controller. Unmatched ids are
            // skipped, and the result follows the order of idList.
            CardItemController cardItemController = allCard.Find(x => x.tempGuideCellController.GuideId == idList[i]);
            if (cardItemController != null)
            {
                cardList.Add(cardItemController.tempGuideCellController);
            }
        }

        return cardList;
    }



    #endregion
    #region 引导相关

    /// <summary>
    /// 打开引导手势
    /// </summary>
    public void ShowHandAnimation()
    {
        tempPlayController.ShowHandAnimation();
    }
    /// <summary>
    /// 关闭引导手势
    /// </summary>
    public void HideHandAnimation()
    {
        tempPlayController.HideHandAnimation();
    }
    #endregion

    #region 播放音效相关

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic()
    {

    }

    /// <summary>
    /// 播放选择音效
    /// </summary>
    public void PlayClickAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
    }
    /// <summary>
    /// 播放滑动选择音效
    /// </summary>
    public void PlayCardChooseAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_0");
    }
    /// <summary>
    /// 选择正确音效
    /// </summary>
    public void PlayCardChooseSuccessAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Correct");
    }
    /// <summary>
    /// Extra出现音效
    /// </summary>
    public void PlayExtraShowAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ExtraShow_02");
    }
    /// <summary>
    /// Extra收入音效
    /// </summary>
    public void PlayExtraCollectAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("coin_fly");
    }
    /// <summary>
    /// 提示音效
    /// </summary>
    public void PlayHintAudio()
    {
        // Played by RefreshUI(HintUIData) whenever a hint result arrives.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Wrong");
    }
    /// <summary>
    /// 洗牌音效
    /// </summary>
    public void PlaySuperHintAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_SuperHint");
    }
    /// <summary>
    /// 线索音效
    /// </summary>
    public void PlayClueAudio()
    {
        // The random number is formatted with two digits, so 3 becomes "GameUI_Clue_03". Whether 6
        // can occur depends on the bounds of Tool_Compute.GetRandom.
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Clue_" + Tool_Compute.GetRandom(1, 6).ToString("00"));
    }
    /// <summary>
    /// 线索完成音效
    /// </summary>
    public void PlayClueFinishAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClueFinish");
    }
    #endregion
    #region 内部服务

    /// <summary>
    /// 清理结算时需要清理的临时数据
    /// </summary>
    void CleanTempData()
    {
        // Runs at the start of each redraw, before each swap request and inside DestoryAll. The
        // half card is recycled and then returned to the pool, and the reference is cleared so
        // SetHalfShowInfo stops acting on it.
        collectClickId.Clear();
        tempEnterCardId = -1;
        canCheckEnter = false;
        if (halfCardCtrl != null)
        {
            halfCardCtrl.Recycle();
            GameObjectPoolManager.Recycle(halfCardCtrl.gameObject);
            halfCardCtrl = null;
        }
    }
    /// <summary>
    /// 清理所有
    /// </summary>
    void DestoryAll()
    {
        // Board cards and lines are destroyed rather than pooled. Extra fly cards are destroyed
        // only when the controller and its GameObject exist and CardShow is true.
        for (int i = 0, iMax = allCard.Count; i < iMax; i++)
        {
            allCard[i].Recycle();
            UnityEngine.Object.Destroy(allCard[i].gameObject);
        }
        for (int i = 0, iMax = allLine.Count; i < iMax; i++)
        {
            allLine[i].Recycle();

            UnityEngine.Object.Destroy(allLine[i].gameObject);
        }
        for (int i = 0, iMax = animationCardObj.Count; i < iMax; i++)
        {
            CardItemController tempController = animationCardObj[i];
            if (tempController != null && tempController.gameObject != null && tempController.CardShow)
            {
                tempController.Recycle();
                UnityEngine.Object.Destroy(tempController.gameObject);
            }
        }
        // Clearing lineLengthLibrary here is what lets the next InitUI add the same row keys
        // again.
        allCard.Clear();
        allLine.Clear();
        animationCardObj.Clear();
        lineLengthLibrary.Clear();
        CleanTempData();
    }

    public Transform AddParticle(Transform parent, string name, float closeTime, Action callBack = null)
    {
        // Effects are looked up by name in EffectPool, so an unknown name returns null with
        // nothing spawned.
        if (ResourceManager.EffectPool.ContainsKey(name))
        {
            // The render layer is set on the template before an instance is taken from the pool.
            SetParticleRenderLayer(name);
            GameObject go = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]) as GameObject;
            if (go != null)
            {
                go.name = name;
                go.transform.SetParent(parent);
                go.transform.SetAsFirstSibling();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                // Recycles the effect after closeTime seconds. The callback runs only if its
                // Target is non-null, which skips delegates bound to static methods.
                TimeUpdateMgr.Instance.AddWaitSecondToPlay(closeTime, () =>
                {
                    GameObjectPoolManager.Recycle(go);
                    if (callBack != null && callBack.Target != null)
                    {
                        callBack();
                    }
                });
                return go.transform;
            }
        }
        return null;
    }
    public Transform AddParticle(Transform parent, string name)
    {
        // Skips spawning if the parent already has a child with this name. This check works
        // because spawned effects are renamed to the effect name. Nothing here schedules a
        // recycle.
        if (parent.Find(name) == null)
        {
            if (ResourceManager.EffectPool.ContainsKey(name))
            {
                SetParticleRenderLayer(name);
                GameObject go = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]) as GameObject;
                if (go != null)
                {
                    go.name = name;
                    go.transform.SetParent(parent);
                    go.transform.SetAsFirstSibling();
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    return go.transform;
                }
            }
        }

        return null;
    }
    public Transform AddParticleAndTargetLayer(Transform parent, string name, int baseLayer = 0)
    {
        if (parent.Find(name) == null)
        {
            if (ResourceManager.EffectPool.ContainsKey(name))
            {
                // Uses the layer passed by the caller instead of the name table in
                // SetParticleRenderLayer.
                SetLayer(name, baseLayer);
                GameObject go = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]) as GameObject;
                if (go != null)
                {
                    go.name = name;
                    go.transform.SetParent(parent);
                    go.transform.SetAsFirstSibling();
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    return go.transform;
                }
            }
        }

        return null;
    }
    public Transform AddParticleAndTargetLayer(Transform parent, GameObject obj, int baseLayer = 0)
    {
        if (parent.Find(obj.name) == null)
        {
            // The layer is applied to the passed object itself, and that object is then handed to
            // GameObjectPoolManager.GetObj.
            SetLayer(obj, baseLayer);
            GameObject go = GameObjectPoolManager.GetObj(obj) as GameObject;
            if (go != null)
            {
                go.name = obj.name;
                go.transform.SetParent(parent);
                go.transform.SetAsFirstSibling();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                return go.transform;
            }
        }

        return null;
    }

    private void SetParticleRenderLayer(string name)
    {
        // Every listed name except the two guide effects resolves to BaseLayer + 5, the same as
        // the default; with BaseLayer 200 that is 205. The guide effects go one above the
        // GuideController canvas layer.
        int layer = BaseLayer + 5;
        switch (name)
        {
            case "PlayEffect_Combo_01":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_02":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_03":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_04":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_05":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Theme_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Collect_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Full_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_HintTips_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_SuperHint_Particle_01":
                layer = BaseLayer + 5;
                break;
            case "Guide_Click_Effect_01":
                layer = Singleton<GuideController>.Instance.GetCanvasLayer() + 1;
                break;
            case "Guide_Drag_Effect_01":
                layer = Singleton<GuideController>.Instance.GetCanvasLayer() + 1;
                break;
            default:
                break;
        }
        SetLayer(name, layer);
    }
    private void SetLayer(string name, int baseLayerNumber)
    {
        if (ResourceManager.EffectPool.ContainsKey(name))
        {
            // The layer is written to the template held in EffectPool through its
            // ParticleLayerSet. Templates without that component are left unchanged.
            GameObject template = ResourceManager.EffectPool[name];
            ParticleLayerSet setter = template.GetComponent<ParticleLayerSet>();
            if (setter != null)
            {
                setter.TargetLayer = baseLayerNumber;
                setter.SetTargetLowLayer();
            }
        }
    }

    private void SetLayer(GameObject obj, int baseLayerNumber)
    {
        if (obj != null)
        {
            ParticleLayerSet setter = obj.GetComponent<ParticleLayerSet>();
            if (setter != null)
            {
                setter.TargetLayer = baseLayerNumber;
                setter.SetTargetLowLayer();
            }
        }
    }

    /// <summary>
    /// 顶部的tip控制器
    /// </summary>
    /// <returns></returns>
    public TopTipsUI GetTopTipsUI()
    {
        // Falls back to the TopTipsUI singleton when no game window is bound.
        if (windowCtrl != null)
        {
            return windowCtrl.GetTopTipsUI();
        }
        return TopTipsUI.Instance;
    }
    #endregion 
}
