/*
 * Connects a game host (IGameController) to a play view (IPlayViewController) for a word-card
 * puzzle level. It reads item counts, costs and banner state from the host, keeps level state in
 * LevelInfo slots and per-attempt stats in PlayInformation, and hands the view copies of the card
 * map through callbacks. Init must run first: it stores the host, does one-time setup, initialises
 * the view, restores saved state and registers with PlaySaveMgr. LoadLevel then picks the level
 * slot, and key submissions and item uses change that slot, spend items or coins and advance the
 * guide. SaveData writes the furthest-level slot, guide, extra and attempt state back to the host
 * as one JSON string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Common.Interface;
using BrivaRix.Common.DataConfig;
using BrivaRix.Common.Enum;
using BrivaRix.CommonMgr;
using BrivaRix.Language;
using Newtonsoft.Json;
using BrivaRix.UIFramework;
using BrivaRix.Sound;
using static BrivaRix.CallaVik.WordJumblePlaySDK.JumblePlay;
using BrivaRix.CallaVik.Controller;
using BrivaRix.Analytics;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using HiStudioGames.Analytics;
using System.Threading.Tasks;

public class PlayController : IPlayController
{
    /// <summary>
    /// Guards TryInit so its setup runs only once for this controller; Init and LoadLevel both call
    /// TryInit.
    /// </summary>
    public bool isLoad;
    /// <summary>
    /// Slot for replaying a level below the furthest one. LoadNewLevel rebuilds it on every history
    /// load, and GetSaveString never writes it.
    /// </summary>
    LevelInfo levelInfo;
    LevelInfo maxLevelInfo;
    //玩游戏玩一半需要保存的数据
    PlayInformation playInfoHistory = new PlayInformation();

    /// <summary>
    /// Null until Init, and almost every property dereferences it, so none of them may be read
    /// before Init.
    /// </summary>
    IGameController gameControllerFroPlay;
    IPlayViewController playViewController;

    /// <summary>
    /// With TypeNameHandling.None, no type metadata is written or honoured in the outer save
    /// object. SetPlaySaveData parses the inner level string with default settings instead.
    /// </summary>
    private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };

    public PlayController(IPlayViewController playViewController)
    {
        this.playViewController = playViewController;
    }

    /// <summary>
    /// Leaves playViewController null; of the view calls, only Destory checks for that.
    /// </summary>
    public PlayController()
    {
    }

    #region 状态数据

    public int Coin
    {
        get { return gameControllerFroPlay.ItemCount(ItemIDType.Coin); }
    }
    public string CurrentTheme
    {
        get { return GetLevelData().GetNowTheme(); }
    }
    public int HintCount
    {
        get { return gameControllerFroPlay.ItemCount(ItemIDType.Hint); }
    }
    public int HintCost
    {
        get { return gameControllerFroPlay.ItemCost(ItemIDType.Hint); }
        set { }
    }
    public int SuperHintCount
    {
        get { return gameControllerFroPlay.ItemCount(ItemIDType.SuperHint); }
    }
    public int SuperHintCost
    {
        get { return gameControllerFroPlay.ItemCost(ItemIDType.SuperHint); }
    }
    public int ShuffleCount
    {
        get { return gameControllerFroPlay.ItemCount(ItemIDType.Shuffle); }
    }
    public int ShuffleCost
    {
        get { return gameControllerFroPlay.ItemCost(ItemIDType.Shuffle); }
    }
    public int Cule
    {
        get { return gameControllerFroPlay.ItemCount(ItemIDType.Cule); }
    }
    public int CuleCost
    {
        get { return gameControllerFroPlay.ItemCost(ItemIDType.Cule); }
    }
    public int CurrentLevelId
    {
        // A host level id of 0 or below reads as 1, so a fresh profile starts on level 1.
        get { return gameControllerFroPlay.CurrentLevelId > 0 ? gameControllerFroPlay.CurrentLevelId : 1; }
    }
    public int maxLevelId
    {
        get { return this.gameControllerFroPlay.MaxLevelId; }
    }
    public BannerAdPosType BannerType
    {
        get
        {
            // Stays None while the banner is hidden or its position is neither Bottom nor Top.
            BannerAdPosType tBannerAdPosType = BannerAdPosType.None;
            if (gameControllerFroPlay.IsBannerShow)
            {
                switch (gameControllerFroPlay.BannerType)
                {
                    case HiStudioGames.Ads.BannerPosition.Bottom:
                        tBannerAdPosType = BannerAdPosType.Bottom;
                        break;
                    case HiStudioGames.Ads.BannerPosition.Top:
                        tBannerAdPosType = BannerAdPosType.Top;
                        break;
                    default:
                        break;
                }
            }
            return tBannerAdPosType;
        }
    }
    public int bannerHeight
    {
        // The cast to int drops any fractional part of the host's height.
        get { return (int)gameControllerFroPlay.BannerHeight; }
    }

    public List<string> Keys
    {
        get
        {
            // Each read builds a whole FinishUIData, which also calls SetPlayTime, only to return
            // its chosen words. No analytics are sent, because seendMessage defaults to false.
            return FinishSuccessUI().ChooseWordList;
        }
    }

    /// <summary>
    /// This explicit interface member is reachable only through IPlayController. It reads GetTheme,
    /// while CurrentTheme reads GetNowTheme.
    /// </summary>
    string IPlayController.Clue
    {
        get { return GetLevelData().GetTheme(); }
    }


    public bool IsShowClue
    {
        get { return true; }
    }

    public bool IsShowProcessBar
    {
        get { return true; }
    }

    public LevelCompleteUIType LevelCompleteUIType
    {
        get { return LevelCompleteUIType.Default; }
    }

    public bool OwnAD()
    {
        return gameControllerFroPlay.IsBannerShow;
    }
    /// <summary>
    /// The host must be stored before TryInit, because InitData receives it. SetSaveData then
    /// restores the level slot, guide, extra and attempt state before the controller registers with
    /// PlaySaveMgr.
    /// </summary>
    public void Init(IGameController gameController)
    {
        gameControllerFroPlay = gameController;
        TryInit();
        playViewController.Init(this, this);
        SetSaveData(gameControllerFroPlay.GetPlayData());
        PlaySaveMgr.Instance.SetPlayController(this);
    }

    public void Destory()
    {
        if (playViewController != null)
        {
            playViewController.Close();
        }
    }

    private void TryInit()
    {
        if (!isLoad)
        {
            isLoad = true;
            InitDataController.Instance.InitData(gameControllerFroPlay);
            JumbleConfigMgr.Instance.Init();
            GuideController.Instance.Init();
            // Resources.Load returns null when nothing is found at that path, and the null is
            // stored as is.
            InitDataController.Instance.CardFont = Resources.Load<Font>("Font/FontBold");
        }
    }

    public void PlayGame()
    {
        //播放打开界面动画方法
        playViewController.LockTouce(false);
        playViewController.ShowPlayWindow();
    }

    public void PauseGame()
    {
        playViewController.LockTouce(true);
    }

    public void EndGame()
    {
        gameControllerFroPlay.ExitGamePlay();
    }

    public void CloseView()
    {
        playViewController.Close();

    }

    /// <summary>
    /// Dispatches on the window name; any other name is ignored.
    /// </summary>
    public void RequestSystemTip(string targetName)
    {
        switch (targetName)
        {
            case "LevelCompleteUI":
                ShowLevelComplete();
                break;
            case "ExtraUI":
                ShowExtraUI();
                break;
            default:
                break;
        }
    }

    private void ShowLevelComplete()
    {
        // Passing true also sends the pass analytics event with the attempt's play time, before
        // the host records the completion and shows the window.
        FinishSuccessUI(true);
        gameControllerFroPlay.LevelCompleted(CurrentLevelId);
        gameControllerFroPlay.ShowGameViewUI("LevelCompleteUI");
    }

    /// <summary>
    /// Adds up Count over coin entries only. For example, [Coin 10, Hint 1, Coin 5] gives 15, and
    /// an empty list gives 0.
    /// </summary>
    int GetRewardGoldCount(List<RewardItem> arr)
    {
        int tCount = 0;
        for (int i = 0, length = arr.Count; i < length; i++)
        {
            if (arr[i].ItemId == (int)ItemIDType.Coin)
            {
                tCount += arr[i].Count;
            }
        }
        return tCount;
    }

    private void ShowExtraUI()
    {
        //显示打开游戏奖励
        ExtraUIData tUIData = new ExtraUIData();
        tUIData.NowCollectNumber = ExtraMgr.Instance.GetExtraCount();
        tUIData.FullNumber = ExtraMgr.Instance.GetExtraFullNumber(InitDataController.Instance.ExtraFullNumber);
        tUIData.AddGoldNumber = ExtraMgr.Instance.CloudCollectNumber();
        // True once the collected count reaches the full threshold (see ExtraFullState).
        tUIData.OpenCollectButton = ExtraFullState();
        tUIData.BannerAdPosType = BannerType;
        tUIData.BannerHeight = bannerHeight;//此时的banner做适配显示
        HiUIManager.Instance.Show(PlayViewManager.GetExtraUIWindowData(tUIData));
    }

    /// <summary>
    /// Two LevelInfo slots are kept: maxLevelInfo for the furthest unlocked level, which is saved
    /// and resumed, and levelInfo for replaying an earlier level, which is never saved. A replay
    /// keeps its slot until the next level loads, also once completing it made the next level
    /// current.
    /// </summary>
    private bool playingHistory;

    /// <summary>
    /// Chooses the slot: current == max and not replaying gives maxLevelInfo, and anything else
    /// gives levelInfo. For example, with max 12, level 12 uses maxLevelInfo and level 9 uses
    /// levelInfo. A missing slot is created empty without Init, so callers before LoadLevel get a
    /// blank LevelInfo.
    /// </summary>
    private LevelInfo GetLevelData()
    {
        if (CurrentLevelId == maxLevelId && !playingHistory)
        {
            if (maxLevelInfo == null)
            {
                maxLevelInfo = new LevelInfo();
            }
            return maxLevelInfo;
        }
        else
        {
            if (levelInfo == null)
            {
                levelInfo = new LevelInfo();
            }
            return levelInfo;
        }
    }

    private void LoadNewLevel()
    {
        // Set before any slot work so that later GetLevelData calls pick the slot that matches
        // this load.
        playingHistory = CurrentLevelId != maxLevelId;
        if (CurrentLevelId == maxLevelId)
        {
            // A missing slot or one holding another level id starts a fresh attempt: new stats, a
            // new LevelInfo initialised to this id, logged as NextLevel.
            if (maxLevelInfo == null || maxLevelInfo.GetLevelId() != CurrentLevelId)
            {
                playInfoHistory = new PlayInformation();
                //顺关
                maxLevelInfo = new LevelInfo();
                maxLevelInfo.Init(CurrentLevelId);
                GTAController.GTALevelEnterEvent(LevelBeginType.NextLevel, CurrentLevelId, Coin.ToString(), maxLevelId);
            }
            else
            {
                // Same id but already finished is rebuilt fresh yet still logged as Continue. Same
                // id and unfinished keeps the restored slot and attempt stats.
                if (maxLevelInfo.GameFinish())
                {
                    playInfoHistory = new PlayInformation();
                    //顺关
                    maxLevelInfo = new LevelInfo();
                    maxLevelInfo.Init(CurrentLevelId);
                }
                GTAController.GTALevelEnterEvent(LevelBeginType.Continue, CurrentLevelId, Coin.ToString(), maxLevelId);
            }
        }
        else
        {
            GTAController.GTALevelEnterEvent(LevelBeginType.History, CurrentLevelId, Coin.ToString(), maxLevelId);
            // Replays always start with new attempt stats and a new LevelInfo.
            playInfoHistory = new PlayInformation();
            levelInfo = new LevelInfo();
            levelInfo.Init(CurrentLevelId);
        }
    }

    private void BeginSetClue()
    {
        // Only replayed levels (current below max) get one clue applied on load. It costs no item,
        // and its result is ignored.
        if (maxLevelId > CurrentLevelId)
        {
            GetLevelData().Clue();
        }
    }

    public string GetBgResourcesId()
    {
        LevelData tLevelData = gameControllerFroPlay.GetLevel(CurrentLevelId);
        Chapter tChapter = gameControllerFroPlay.GetChapter(tLevelData);
        // Follows level, then chapter, then ChapterInfo; the chapter returned by the host is
        // dereferenced without a check.
        return tChapter.ChapterInfo.BgResourcesId;
    }

    /// <summary>
    /// Order matters: setup first, then the slot is chosen, then the free clue is applied to that
    /// slot.
    /// </summary>
    public void LoadLevel()
    {
        TryInit();
        LoadNewLevel();
        BeginSetClue();
    }

    public FinishUIData FinishSuccessUI(bool seendMessage = false)
    {
        // Updates the attempt's elapsed time first, so PlayTime below is current; the int cast
        // drops any fraction.
        playInfoHistory.SetPlayTime();
        FinishUIData tSuccessUIData = new FinishUIData()
        {
            LevelId = CurrentLevelId,
            ThemeInfo = GetLevelData().GetTheme(),
            TryNumber = playInfoHistory.TryNumber,
            PlayTime = (int)playInfoHistory.PlayTime,
            AnswerList = GetLevelData().GetAllAnswer(),
            ChooseWordList = playInfoHistory.ChooseWordList,
            ExtraList = playInfoHistory.ExtraList,
            MaxComboTimes = playInfoHistory.MaxComboTimes
        };
        if (seendMessage)
        {
            Debug.Log("发送成功界面数据");
            GTAController.GTALevelOutEvent(LevelEndType.Pass, ((int)playInfoHistory.PlayTime).ToString());
        }
        return tSuccessUIData;
    }

    public void GetGameLayoutData(Action<LayoutUIData> callBack)
    {
        LayoutUIData tLayoutUIData = new LayoutUIData();
        tLayoutUIData.Map = RunToCopyData(this.GetLevelData().GetInitMap());
        tLayoutUIData.ThemeInfo = GetLevelData().GetNowTheme();
        // Runs synchronously; the callback fires before this method returns.
        callBack.Invoke(tLayoutUIData);
    }

    public async Task GetGameLayoutRefreshData(Action<List<WordCellPlayData>> callBack)
    {
        List<WordCellPlayData> tUEData = new List<WordCellPlayData>();
        // The map is copied on a thread-pool thread, and the callback runs after the await on the
        // captured context.
        await Task.Run(() =>
        {
            tUEData = this.RunToCopyData(this.GetLevelData().GetRefreshMap());
        });
        callBack.Invoke(tUEData);
    }

    public async Task UseKey(List<int> keys, Action<UseKeyUIData> callBack)
    {
        // Counts every submission, whether it succeeds or fails.
        this.playInfoHistory.TryNumber++;
        List<int> tKeysCopy = new List<int>();
        for(int i = 0;i<keys.Count;i++)
        {
            tKeysCopy.Add(keys[i]);
        }
        bool solved = false;
        UseKeyUIData tempData = new UseKeyUIData();
        await Task.Run(() =>
        {
            // A true result means the submitted cards formed a solved pair; the card-state work
            // below runs only then.
            solved = GetLevelData().UseKey(keys);
            tempData.State = solved;
            if (solved)
            {
                List<WordData> tempMap = this.GetLevelData().GetRefreshMap();
                string tempAnserStr = string.Empty;
                WordData tempAnsWordData1 = tempMap.Find(x => x.Id == keys[1]);//由上往下，由左往右的顺序，注意keys的数组为空检测
                if (tempAnsWordData1 != null && tempAnsWordData1.Answer != null)
                {
                    tempAnserStr = tempAnsWordData1.Answer;
                    this.playInfoHistory.ChooseWordList.Add(tempAnserStr);
                    this.playInfoHistory.AddComboTimes();
                    //提示用 用于判断同等级的其他牌是否发生了移动
                    int oleIndexValue = tempAnsWordData1.IndexOfSameStateCardArray;
                    for (int i = 0, length = tempMap.Count; i < length; i++)
                    {
                        WordData tempWordData = tempMap[i];
                        if (tempWordData.NowCardState == CardState.EXTRA)
                        {
                            if (tempWordData.Answer == tempAnserStr)
                            {
                                tempWordData.IndexOfSameStateCardArray = Math.Abs(tempWordData.IndexOfSameStateCardArray - oleIndexValue);
                            }
                        }
                    }
                }
                // Checks the second card the same way as the first.
                WordData tempAnsWordData2 = tempMap.Find(x => x.Id == keys[0]);
                if (tempAnsWordData2 != null && tempAnsWordData2.Answer != null)
                {
                    // Skipped when both cards carry the same answer, so one solved word adds one
                    // entry and one combo step, not two.
                    if (tempAnserStr != tempAnsWordData2.Answer)
                    {
                        tempAnserStr = tempAnsWordData2.Answer;
                        this.playInfoHistory.ChooseWordList.Add(tempAnserStr);
                        this.playInfoHistory.AddComboTimes();
                        //提示用 用于判断同等级的其他牌是否发生了移动
                        int oleIndexValue = tempAnsWordData2.IndexOfSameStateCardArray;
                        for (int i = 0, length = tempMap.Count; i < length; i++)
                        {
                            WordData tempWordData = tempMap[i];
                            if (tempWordData.NowCardState == CardState.EXTRA)
                            {
                                if (tempWordData.Answer == tempAnserStr)
                                {
                                    tempWordData.IndexOfSameStateCardArray = Math.Abs(tempWordData.IndexOfSameStateCardArray - oleIndexValue);
                                }
                            }
                        }
                    }
                }
                // The view receives copies, built after the index adjustments above.
                tempData.Map = RunToCopyData(tempMap);
            }
            else
            {
                // GetExtraState receives a copied map rather than the live one.
                tempData.ExtraInfo = this.GetLevelData().GetExtraState(keys, this.RunToCopyData(this.GetLevelData().GetRefreshMap()));
                for (int i = 0, length = tempData.ExtraInfo.ExtraWordList.Count; i < length; i++)
                {
                    // Each word is also recorded in the attempt; after the loop the guide holds
                    // only the last word of the list.
                    GuideController.Instance.TempExtraInfo = tempData.ExtraInfo.ExtraWordList[i];
                    playInfoHistory.ExtraList.Add(tempData.ExtraInfo.ExtraWordList[i]);
                }
                // Only the Error state breaks the combo; other extra states keep it.
                if (tempData.ExtraInfo.State == ExtraState.Error?true:false)
                {
                    ResetCombo();
                }
            }
        });
        callBack.Invoke(tempData);
        // Guide actions run after the callback, so the view has the result first: a solved pair
        // advances the guide step, and a miss shows the hand animation.
        if (solved)
        {
            TryFinishCardGuide();
        }
        else
        {
            ShowHandAnimation();
        }
    }

     public GameStateType GetGameState()
    {
        return GetLevelData().GameFinish() ? GameStateType.Finsih : GameStateType.Gaming;
    }

    public bool GetThemeState()
    {
        return GetLevelData().GetThemeState();
    }

    /// <summary>
    /// An index at or past the end returns an empty string; a negative index is still passed to the
    /// list indexer.
    /// </summary>
    public string GetAnswer(int index)
    {
        List<WordShowInfo> tList = GetLevelData().GetAllAnswer();
        if (index < tList.Count)
        {
            return tList[index].WordInfo;
        }
        return string.Empty;
    }

    void ResetCombo()
    {
        playInfoHistory.ResetCombo();
    }

    public int GetCombo()
    {
        // The combo count minus one, clamped to 0..5. For example, 1 gives 0, 3 gives 2 and 9
        // gives 5.
        int ret = playInfoHistory.NowComboTimes - 1;
        ret = ret < 0 ? 0 : ret;
        ret = ret > 5 ? 5 : ret;
        return ret;
    }

    public bool CanOpenExtraButton()
    {
        bool tCanOpen = false;
        // Opens as soon as ExtraMgr reports any used extra count above zero.
        if (ExtraMgr.Instance.GetUsedExtraCount() > 0)
        {
            tCanOpen = true;
        }
        return tCanOpen;
    }

    public bool ExtraFullState()
    {
        int tNowNumber = ExtraMgr.Instance.GetExtraCount();
        int tFullNumber = ExtraMgr.Instance.GetExtraFullNumber(InitDataController.Instance.ExtraFullNumber);
        // Full means reaching the threshold, not passing it. For example, 20 of 20 is full and 19
        // of 20 is not.
        return tNowNumber >= tFullNumber ? true : false;
    }

    public void CollectExtraReward()
    {
        // Nothing happens below the threshold. A collection credits the coins through the host,
        // logs them, then refreshes the view.
        if (ExtraFullState())
        {
            int tCount = ExtraMgr.Instance.CollectExtra();
            gameControllerFroPlay.AddItem(ItemIDType.Coin, tCount);
            GTAController.GTAGetGoldEvent(((int)ItemIDType.Coin).ToString(), tCount, GTAGoldGetType.ExtraReward);
            playViewController.RefreshUI();
        }
    }

    public void Clue(Action<ClueUIData> callBack)
    {
        // With neither the item nor enough coins, touch is unlocked and the shop opens instead.
        if (CanUseItem(ItemIDType.Cule))
        {
            ClueUIData tUsedClueUIData = new ClueUIData();
            // The item is charged only when a clue was actually applied. On failure neither the
            // callback nor the guide runs.
            tUsedClueUIData.State = GetLevelData().Clue();
            if (tUsedClueUIData.State)
            {
                UseItem(ItemIDType.Cule);
            }
            tUsedClueUIData.ThemeInfo = GetLevelData().GetNowTheme();
            if (tUsedClueUIData.State)
            {
                callBack.Invoke(tUsedClueUIData);
                TryFinishItemGuide();
            }
        }
        else
        {
            playViewController.LockTouce(false);
            this.gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    public void Hint(Action<HintUIData> callBack)
    {
        if (CanUseItem(ItemIDType.Hint))
        {
            HintUIData tUsedHintUIData = new HintUIData();
            List<int> tempKeys = GetLevelData().Hint();
            // A null result leaves IdList and Map unset and charges nothing, but the callback and
            // the guide step still run.
            if (tempKeys != null)
            {
                tUsedHintUIData.IdList = tempKeys;
                tUsedHintUIData.Map = RunToCopyData(GetLevelData().GetRefreshMap());
                UseItem(ItemIDType.Hint);
            }
            callBack.Invoke(tUsedHintUIData);
            TryFinishItemGuide();
        }
        else
        {
            playViewController.LockTouce(false);
            this.gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    public void SuperHint(Action<SuperHintUIData> callBack)
    {
        if (CanUseItem(ItemIDType.SuperHint))
        {
            SuperHintUIData tUsedSuperHintUIData = new SuperHintUIData();

            // Read before SuperHint runs. When it is true, the super hint is applied without
            // charging an item.
            bool ownSuperHint = GetLevelData().OwnSuperHint();
            List<int> tempKeys = GetLevelData().SuperHint();
            if (tempKeys != null)
            {
                tUsedSuperHintUIData.IdList = tempKeys;
                tUsedSuperHintUIData.Map = RunToCopyData(GetLevelData().GetRefreshMap());

                if (!ownSuperHint)
                {
                    UseItem(ItemIDType.SuperHint);
                }
            }

            callBack.Invoke(tUsedSuperHintUIData);
            TryFinishItemGuide();
        }
        else
        {
            playViewController.LockTouce(false);
            this.gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }

    }


    public async Task Shuffle(Action<List<WordCellPlayData>> callBack)
    {
        if (CanUseItem(ItemIDType.Shuffle))
        {
            List<WordCellPlayData> tUEData = new List<WordCellPlayData>();
            // Shuffle always charges once it has been allowed, and both the shuffle and the copy
            // run on a thread-pool thread.
            await Task.Run(() =>
            {
                GetLevelData().Shuffle();
                UseItem(ItemIDType.Shuffle);
                tUEData = RunToCopyData(GetLevelData().GetRefreshMap());
            });
            callBack.Invoke(tUEData);
            TryFinishItemGuide();
        }
        else
        {
            playViewController.LockTouce(false);
            this.gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    bool CanUseItem(ItemIDType type)
    {
        // Owned items are checked first, then coins against the cost. For example, 0 hints, cost
        // 30 and 45 coins gives true.
        bool tCanUseEquipItem = gameControllerFroPlay.ItemCount(type) > 0 ? true : false;
        if (!tCanUseEquipItem)
        {
            tCanUseEquipItem = Coin >= gameControllerFroPlay.ItemCost(type) ? true : false;
        }
        return tCanUseEquipItem;
    }

    void UseItem(ItemIDType type)
    {
        if (gameControllerFroPlay.ItemCount(type) > 0)
        {
            gameControllerFroPlay.UseItem(type, 1);
        }
        else
        {
            // Without an owned item, one is bought and then consumed. If BuyItem returns false,
            // nothing is consumed, although the caller has already applied the level action.
            if (gameControllerFroPlay.BuyItem(type, 1))
            {
                gameControllerFroPlay.UseItem(type, 1);
            }
        }
    }

    public void SaveData()
    {
        // Does nothing before Init has set the host.
        if (gameControllerFroPlay != null)
        {
            gameControllerFroPlay.SavePlayData(GetSaveString());
        }
    }

    void SetSaveData(string info)
    {
        PlayControllerSaveData tPlayControllerSaveData = null;
        try
        {
            // A null parse result starts a new level-1 slot. An exception is only logged and
            // leaves maxLevelInfo as it was, so GetLevelData may later create an empty one.
            tPlayControllerSaveData = JsonConvert.DeserializeObject<PlayControllerSaveData>(info, tempJsonSerializerSettings);
            if (tPlayControllerSaveData != null)
            {
                SetPlaySaveData(tPlayControllerSaveData.LevelInfo);
                SetGuideSaveData(tPlayControllerSaveData.GuideInfo);
                SetExtraSaveData(tPlayControllerSaveData.ExtraInfo);
                SetFinishSaveData(tPlayControllerSaveData.FinishData);
            }
            else
            {
                maxLevelInfo = new LevelInfo();
                maxLevelInfo.Init(1);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    public string GetSaveString()
    {
        PlayControllerSaveData tPlayControllerSaveData = new PlayControllerSaveData();
        // Only the furthest-level slot is saved; a replay's levelInfo is left out.
        if (maxLevelInfo != null)
        {
            tPlayControllerSaveData.LevelInfo = maxLevelInfo.GetSaveData();
        }
        if (GuideController.Instance != null)
        {
            tPlayControllerSaveData.GuideInfo = GuideController.Instance.GetSaveData();
        }
        if (ExtraMgr.Instance != null)
        {
            tPlayControllerSaveData.ExtraInfo = ExtraMgr.Instance.GetSaveData();
        }
        if (ExtraMgr.Instance != null && playInfoHistory != null)
        {
            tPlayControllerSaveData.FinishData = playInfoHistory.GetSaveData();
        }
        return JsonConvert.SerializeObject(tPlayControllerSaveData, tempJsonSerializerSettings);
    }

    /// <summary>
    /// The same string is parsed twice: first here, to read the level id and config, then in full
    /// by LevelInfo.SetSaveData. A failed config check or failed read re-initialises the saved
    /// level id and drops the in-level progress. Unreadable data starts at maxLevelId.
    /// </summary>
    void SetPlaySaveData(string info)
    {
        maxLevelInfo = new LevelInfo();
        JumblePlaySaveData tJumblePlaySaveData = null;
        try
        {
            tJumblePlaySaveData = JsonConvert.DeserializeObject<JumblePlaySaveData>(info);
        }
        catch (Exception)
        {

        }
        if (tJumblePlaySaveData != null)
        {
            bool tTryRead = false;
            if (maxLevelInfo.CheckNewLevelInfo(tJumblePlaySaveData.LevelConfigData, tJumblePlaySaveData.LevelId))
            {
                tTryRead = maxLevelInfo.SetSaveData(info);
            }
            if (!tTryRead)
            {
                maxLevelInfo.Init(tJumblePlaySaveData.LevelId);
            }
        }
        else
        {
            maxLevelInfo.Init(maxLevelId);
        }
    }

    void SetGuideSaveData(string info)
    {
        GuideController.Instance.SetSaveData(info);
    }

    void SetExtraSaveData(string info)
    {
        ExtraMgr.Instance.SetSaveData(info);
    }

    void SetFinishSaveData(string info)
    {
        if (playInfoHistory != null)
        {
            playInfoHistory.SetSaveData(info);
        }
    }

    #endregion 状态数据

    #region 引导

    public void CheckGuide()
    {
        // Registers before every check, so the guide always refers back to this controller.
        GuideController.Instance.RegisterPlayController(this);
        if (GuideController.Instance.OwnGuide(this.CurrentLevelId))
        {
            GuideController.Instance.TryShowGuide(this.CurrentLevelId);
        }
    }

    public void CheckGuide(GuideEventType eventType)
    {
        GuideController.Instance.RegisterPlayController(this);
        if (GuideController.Instance.OwnGuide(eventType))
        {
            GuideController.Instance.TryShowGuide(eventType);
        }
    }

    /// <summary>
    /// Card and item guides both advance through the same FinishStepGuide call.
    /// </summary>
    public void TryFinishCardGuide()
    {
         GuideController.Instance.FinishStepGuide();
    }

    public void ShowHandAnimation()
    {
        GuideController.Instance.ShowHandAnimation();
    }

    public void HideHandAnimation()
    {
        GuideController.Instance.HideHandAnimation();
    }

    public void TryFinishItemGuide()
    {
        GuideController.Instance.FinishStepGuide();
    }
    #endregion 引导

    #region 复制数据
    /// <summary>
    /// Converts each WordData through its Copy into a WordCellPlayData and keeps the list order.
    /// </summary>
    private List<WordCellPlayData> RunToCopyData(List<WordData> runData)
    {
        List<WordCellPlayData> tCopyData = new List<WordCellPlayData>();
        for (int i = 0, length = runData.Count; i < length; i++)
        {
            tCopyData.Add(runData[i].Copy());
        }
        return tCopyData;
    }

    /// <summary>
    /// Keeps the row structure, so rows of different lengths come out the same as they went in.
    /// </summary>
    private List<List<WordCellPlayData>> RunToCopyData(List<List<WordData>> runData)
    {
        List<List<WordCellPlayData>> tCopyData = new List<List<WordCellPlayData>>();
        for (int i = 0, length = runData.Count; i < length; i++)
        {
            List<WordCellPlayData> tRowData = new List<WordCellPlayData>();
            for (int j = 0, rowLength = runData[i].Count; j < rowLength; j++)
            {
                tRowData.Add(runData[i][j].Copy());
            }
            tCopyData.Add(tRowData);
        }
        return tCopyData;
    }
    #endregion 复制数据
}
