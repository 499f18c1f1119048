/*
 * Loads guide steps from a JSON resource, groups them by target level or by trigger event type,
 * and shows them one at a time through a registered GuideUIController. Init loads the config,
 * works out which highlighted cells still belong to unfinished steps, and places the guide layer
 * in the scene. Play code then registers the UI controller, the play controller and the guide
 * cells, and calls TryShowGuide. FinishStepGuide marks the shown step finished and either chains
 * the next unfinished step of the same group or closes the guide. Finish flags live on the shared
 * GameGuideInfo objects, so GetSaveData and SetSaveData persist them per group, and analytics
 * tutorial events fire when the lowest or highest guide level's group ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ConfigDataNameSpace;
using Newtonsoft.Json;
using BrivaRix.Analytics;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;

public class GuideController : Singleton<GuideController>
{
    /// <summary>
    /// One saved flag: Id is a level id or a GuideEventType cast to int, and FinishState is 1 for
    /// finished and 0 otherwise.
    /// </summary>
    private class CellData
    {
        public int Id;
        public int FinishState;
    }

    /// <summary>
    /// The JSON shape written by GetSaveData and read back by SetSaveData, with level groups and
    /// event groups kept in separate lists.
    /// </summary>
    private class SaveData
    {
        public List<CellData> LevelSaveData = new List<CellData>();
        public List<CellData> EventSaveData = new List<CellData>();
    }

    /// <summary>
    /// Set to true in ShowNextGuide just before a step is shown and cleared only by CloseGuide;
    /// FinishStepGuide and the hand animation methods do nothing while it is false.
    /// </summary>
    public bool NowIsGuiding = false;

    /// <summary>
    /// Assigned only by RegisterGuideUIController; ShowNextGuide polls until it is non-null before
    /// showing anything.
    /// </summary>
    private GuideUIController uiController;

    /// <summary>
    /// Supplies banner type and height and GetAnswer; ShowNextGuide uses it without a null check,
    /// so RegisterPlayController must run before a guide is shown.
    /// </summary>
    private PlayController tempPlayController;
    /// <summary>
    /// The step currently on screen; FinishNowGuideInfo marks this object finished and
    /// FinishStepGuide reads its group to find the next step.
    /// </summary>
    private GameGuideInfo nowShowGuide;

    /// <summary>
    /// 临时的额外系统提示。
    /// </summary>
    private string TempExtraStr = string.Empty;

    /// <summary>
    /// 关卡引导信息
    /// </summary>
    private Dictionary<int, List<GameGuideInfo>> levelGuideInfo = new Dictionary<int, List<GameGuideInfo>>();
    /// <summary>
    /// 触发类引导信息
    /// </summary>
    private Dictionary<GuideEventType, List<GameGuideInfo>> eventGuideInfo = new Dictionary<GuideEventType, List<GameGuideInfo>>();

    /// <summary>
    /// 当前关卡中加入引导列表的对象字典，防止重复加入引导
    /// </summary>
    private Dictionary<int, GuideCellController> allGuideItem = new Dictionary<int, GuideCellController>();
    /// <summary>
    /// 引导对象的状态记录，索引为引导唯一ID，值为钥匙状态（若为true，表示该钥匙已经完成）
    /// </summary>
    private Dictionary<int, bool> allGuideCellState = new Dictionary<int, bool>();

    /// <summary>
    /// Start values are inverted (1000 and 1) so the first LevelEvent entry sets both; for
    /// LevelEvent guides on levels 2, 5 and 9 they end at 2 and 9. With no level guides they stay
    /// 1000 and 1.
    /// </summary>
    private int minGuideLevel = 1000;
    private int maxGuideLevel = 1;

    /// <summary>
    /// Adds type names for objects to the JSON produced by GetSaveData.
    /// </summary>
    private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects };

    public string TempExtraInfo
    {
        get { return TempExtraStr; }
        set { TempExtraStr = value; }
    }

    /// <summary>
    /// Order matters: GetAllGuideItemState reads the groups LoadConfig fills, and LoadConfig
    /// appends to the dictionaries without clearing them.
    /// </summary>
    public void Init()
    {
        LoadConfig();
        GetAllGuideItemState();
        ShowGuideWindow();
    }

    /// <summary>
    /// Dropped silently when no UI controller is registered yet.
    /// </summary>
    public void SetScale( float scale )
    {
        if( uiController != null )
        {
            uiController.SetScale( scale );
        }
    }

    /// <summary>
    /// 读取引导配置。
    /// </summary>
    private void LoadConfig()
    {
        string tempJsonStr = ( Resources.Load( "GameConifg/GuideConfigInfo_" + HiStudioGames.App.AppService.AppId, typeof( TextAsset ) ) as TextAsset ).text;
        // The JSON object keys are the guide IDs and are copied into each config entry.
        var dictData = JsonConvert.DeserializeObject<Dictionary<int, GuideConfigInfo>>( tempJsonStr );
        // Steps are appended to their group in the order this dictionary is enumerated, and that
        // order decides which unfinished step of a group is shown first.
        foreach( var item in dictData )
        {
            var config = item.Value;
            config.ID = item.Key;
            GameGuideInfo tempGuideInfo = new GameGuideInfo();
            tempGuideInfo.ID = config.ID;
            tempGuideInfo.TargetLevelId = config.TargetLevelId;
            // Only LevelEvent entries take part in the min and max levels used for the analytics
            // tutorial events.
            if( config.EventType == (int)GuideEventType.LevelEvent )
            {
                if( minGuideLevel > tempGuideInfo.TargetLevelId )
                {
                    minGuideLevel = tempGuideInfo.TargetLevelId;
                }
                if( maxGuideLevel < tempGuideInfo.TargetLevelId )
                {
                    maxGuideLevel = tempGuideInfo.TargetLevelId;
                }
            }
            tempGuideInfo.PanelPosY = config.PanelPosY;
            tempGuideInfo.TalkInfo = config.TalkInfo;
            tempGuideInfo.CloseButtonInfo = config.CloseButtonInfo;
            tempGuideInfo.HandTargetCellId = config.HandTargetCellId;
            tempGuideInfo.SendMoneyCount = config.SendMoneyCount;
            tempGuideInfo.EventType = (GuideEventType)config.EventType;
            tempGuideInfo.CloseType = (GameGuideInfo.GuideCloseType)config.CloseType;
            // A config value of 1 marks a step as already finished, so it is never shown unless a
            // save restores it to unfinished.
            tempGuideInfo.FinishState = config.FinishState == 1;

            // The format is "1" or "1#2#3"; Split always yields at least one piece, and empty
            // pieces are skipped, so "" gives an empty list and "3##7" gives [3, 7]. A non-numeric
            // piece makes Convert.ToInt32 throw.
            string[] idArray = config.MoveLayerCellId.Split( '#' );
            if( idArray.Length > 0 )
            {
                tempGuideInfo.MoveLayerCellId.Clear();
                for( int i = 0; i < idArray.Length; i++ )
                {
                    if( !string.IsNullOrEmpty( idArray[i] ) )
                    {
                        tempGuideInfo.MoveLayerCellId.Add( System.Convert.ToInt32( idArray[i] ) );
                    }
                }
            }
            
            // LevelEvent steps are keyed by TargetLevelId; every other event type is keyed by the
            // event type itself, so its TargetLevelId plays no part in lookup.
            if( config.EventType == (int)GuideEventType.LevelEvent )
            {
                //加入关卡对应的提示内容
                if( levelGuideInfo.ContainsKey( config.TargetLevelId ) )
                {
                    levelGuideInfo[config.TargetLevelId].Add( tempGuideInfo );
                }
                else
                {
                    levelGuideInfo.Add( config.TargetLevelId, new List<GameGuideInfo>() { tempGuideInfo } );
                }
            }
            else
            {
                //加入类型对应的提示内容
                GuideEventType tempEventType = (GuideEventType)config.EventType;
                if( eventGuideInfo.ContainsKey( tempEventType ) )
                {
                    eventGuideInfo[tempEventType].Add( tempGuideInfo );
                }
                else
                {
                    eventGuideInfo.Add( tempEventType, new List<GameGuideInfo>() { tempGuideInfo } );
                }
            }
        }
    }

    /// <summary>
    /// A null argument is ignored and leaves any earlier controller in place.
    /// </summary>
    public void RegisterGuideUIController( GuideUIController tempUIController )
    {
        if( tempUIController != null )
        {
            uiController = tempUIController;
        }
    }

    /// <summary>
    /// Takes the guide layer from the object pool, parents it under the scene object named "Guide",
    /// resets position and scale, and copies the parent's sizeDelta so the layer matches its
    /// parent's size.
    /// </summary>
    public void ShowGuideWindow()
    {
        //加载引导界面
        GameObject tempObj = GameObjectPoolManager.GetObj( "UIPrefabs/GuideUI/GuideLayer" );
        RectTransform guideLayer = tempObj.transform as RectTransform;
        guideLayer.SetParent( GameObject.Find( "Guide" ).transform );
        guideLayer.transform.localPosition = Vector3.zero;
        guideLayer.transform.localScale = Vector3.one;
        guideLayer.sizeDelta = ( guideLayer.parent as RectTransform ).sizeDelta;
    }

    /// <summary>
    /// A cell is kept only when its GuideId is in allGuideCellState with false, meaning at least
    /// one unfinished step still lists it; registering the same id again replaces the earlier
    /// controller.
    /// </summary>
    public void RegisterInGuideArray( GuideCellController item )
    {
        if( item != null && item.gameObject != null )
        {
            // Ids used by no step, or only by finished steps, are ignored here.
            if( allGuideCellState.ContainsKey( item.GuideId ) && !allGuideCellState[item.GuideId] )
            {
                if( allGuideItem.ContainsKey( item.GuideId ) )
                {
                    allGuideItem[item.GuideId] = item;
                }
                else
                {
                    allGuideItem.Add( item.GuideId, item );
                }
            }
        }
    }

    /// <summary>
    /// Cells of the play view's explain widget: cards by id, other cells by -2 * id.
    /// </summary>
    private Dictionary<int, BrivaRix.CallaVikView.WordJumblePlaySDK.GuideCellController> explainItem = new Dictionary<int, BrivaRix.CallaVikView.WordJumblePlaySDK.GuideCellController>();

    /// <summary>
    /// A later call with the same key overwrites the earlier cell.
    /// </summary>
    public void RegisterItem( int key, BrivaRix.CallaVikView.WordJumblePlaySDK.GuideCellController item )
    {
        explainItem[key] = item;
    }

    public void RegisterPlayController( PlayController playController )
    {
        tempPlayController = playController;
    }

    /// <summary>
    /// 检测当前关卡是否需要触发教学
    /// </summary>
    public void TryShowGuide( int levelId )
    {
        // Starts the show coroutine on the play view only when the level's group still has an
        // unfinished step; NowIsGuiding is not checked here.
        var tempShowGuide = GetNextGuideInfo( levelId );
        if( tempShowGuide != null )
        {
            PlayViewController.Instance.StartCoroutine( ShowNextGuide( tempShowGuide ) );
        }
    }

    /// <summary>
    /// Same as the level overload, but looks up the event type's group.
    /// </summary>
    public void TryShowGuide( GuideEventType eventType )
    {
        var tempShowGuide = GetNextGuideInfo( eventType );
        if( tempShowGuide != null )
        {
            PlayViewController.Instance.StartCoroutine( ShowNextGuide( tempShowGuide ) );
        }
    }

    /// <summary>
    /// Opens the guide window when no UI controller is alive, polls every 0.2 seconds until one
    /// registers, gathers the cells to lift to the top layer, then fills placeholder values and
    /// hands the step to the UI.
    /// </summary>
    private IEnumerator ShowNextGuide( GameGuideInfo next )
    {
        // The gameObject check catches a controller whose Unity object has been destroyed; showing
        // the window is expected to lead to RegisterGuideUIController being called.
        if( this.uiController == null || this.uiController.gameObject == null )
        {
            HiUIManager.Instance.Show( PlayViewManager.GetGuideUIWindowData() );
        }
        while( this.uiController == null )
        {
            yield return Yielders.GetWaitForSeconds( 0.2f );
        }
        if( next != null && this.uiController != null )
        {
            nowShowGuide = next;
            List<GuideCellController> tempGuideCellItem = new List<GuideCellController>();
            // Card steps get their cards from the play view; other steps wait for cells registered
            // through RegisterInGuideArray.
            if( nowShowGuide.CloseType == GameGuideInfo.GuideCloseType.Card )
            {
                tempGuideCellItem = PlayViewController.Instance.GetMoveLayerCard( nowShowGuide.MoveLayerCellId );
            }
            else
            {
                for( int i = 0, iMax = nowShowGuide.MoveLayerCellId.Count; i < iMax; i++ )
                {
                    int id = nowShowGuide.MoveLayerCellId[i];
                    // Polls until a cell with this id is registered; the coroutine waits here for
                    // as long as that cell is missing. A registered null entry is skipped.
                    while( !allGuideItem.ContainsKey( id ) )
                    {
                        yield return Yielders.GetWaitForSeconds( 0.2f );
                    }
                    if( allGuideItem[id] != null )
                    {
                        tempGuideCellItem.Add( allGuideItem[id] );
                    }
                }
            }
            NowIsGuiding = true;
            if( nowShowGuide != null )
            {
                // Card steps have their {n} placeholders filled from card texts; ExtraEvent steps
                // get TempExtraInfo as their only value, so it must be set before such a step is
                // triggered.
                if( nowShowGuide.CloseType == GameGuideInfo.GuideCloseType.Card )
                {
                    nowShowGuide = SetGuideInfoPanelText( nowShowGuide, tempGuideCellItem );
                    uiController.ShowGuide( nowShowGuide, tempGuideCellItem, tempPlayController.BannerType,tempPlayController.bannerHeight );
                }
                else if( nowShowGuide.EventType == GuideEventType.ExtraEvent )
                {
                    nowShowGuide.TalkInfoValue = new string[] { TempExtraStr };
                    uiController.ShowGuide( nowShowGuide, tempGuideCellItem, tempPlayController.BannerType, tempPlayController.bannerHeight );
                }
                else
                {
                    uiController.ShowGuide( nowShowGuide, tempGuideCellItem, tempPlayController.BannerType, tempPlayController.bannerHeight );
                }
            }
        }
    }

    /// <summary>
    /// 根据教学对退出方式的设置，做特殊处理
    /// </summary>
    private GameGuideInfo SetGuideInfoPanelText( GameGuideInfo guideInfo, List<GuideCellController> tempGuideCellItem )
    {
        int needValueNumber = GetStringValueNumber( guideInfo.TalkInfo );
        if( needValueNumber == tempGuideCellItem.Count )
        {
            string[] stringValues = new string[needValueNumber];
            for( int i = 0; i < needValueNumber; i++ )
            {
                stringValues[i] = tempGuideCellItem[i].GetComponent<CardItemController>().tempWordData.CellText;
            }
            guideInfo.TalkInfoValue = stringValues;
        }
        else if( needValueNumber == ( tempGuideCellItem.Count + 1 ) )
        {
            int tempNeedHidePosX = 0;
            int valuesLength = needValueNumber - 1;
            string[] stringValues = new string[needValueNumber];
            for( int i = 0; i < valuesLength; i++ )
            {
                CardItemController tempCardItem = tempGuideCellItem[i].GetComponent<CardItemController>();
                if( i == ( valuesLength - 1 ) )
                {
                    tempNeedHidePosX = tempCardItem.tempWordData.Pos.x;
                } 
                stringValues[i] = tempCardItem.tempWordData.CellText;
            }
            stringValues[valuesLength] = tempPlayController.GetAnswer( tempNeedHidePosX );
            guideInfo.TalkInfoValue = stringValues;
        }
        else
        {
            int tempNeedHidePosX = 0;
            int valuesLength = 2;
            string[] stringValues = new string[needValueNumber];
            for( int i = 0; i < valuesLength; i++ )
            {
                CardItemController tempCardItem = tempGuideCellItem[i].GetComponent<CardItemController>();
                if( i == 1 )
                {
                    tempNeedHidePosX = tempCardItem.tempWordData.Pos.x;
                }
                stringValues[i] = tempCardItem.tempWordData.CellText;
            }
            stringValues[valuesLength] = tempPlayController.GetAnswer( tempNeedHidePosX );
            guideInfo.TalkInfoValue = stringValues;
        }
        return guideInfo;
    }

    /// <summary>
    /// 获取字符串中 {\d} 的个数
    /// </summary>
    private int GetStringValueNumber( string info )
    {
        int number = 0;
        for( int i = 0, iMax = info.Length / 3; i < iMax; i++ )
        {
            string test = "{" + i.ToString() + "}";
            if( info.Contains( test ) )
            {
                number++;
            }
        }
        return number;
    }

    /// <summary>
    /// Runs only while guiding with a UI registered: clears the lifted layer, marks the shown step
    /// finished, drops cells no longer needed, then looks for the next unfinished step in the same
    /// group. Only LevelEvent and ExtraEvent groups can chain; any other event type closes after
    /// one step.
    /// </summary>
    public void FinishStepGuide()
    {
        if( !NowIsGuiding )
        {
            return;
        }
        if( uiController == null )
        {
            return;
        }
        uiController.CleanMoveLayer();
        FinishNowGuideInfo();
        RemoveUsedGuideItem();
        GameGuideInfo nextGuideInfo = null;
        if( nowShowGuide != null )
        {
            switch( nowShowGuide.EventType )
            {
                case GuideEventType.LevelEvent:
                    {
                        nextGuideInfo = GetNextGuideInfo( nowShowGuide.TargetLevelId );
                        break;
                    }
                case GuideEventType.ExtraEvent:
                    {
                        nextGuideInfo = GetNextGuideInfo( GuideEventType.ExtraEvent );
                        break;
                    }
                default:
                    break;
            }
            // With no step left, the tutorial-start event fires when this was the lowest guide
            // level and the tutorial-complete event when it was the highest; both fire if there is
            // only one guide level.
            if( nextGuideInfo == null )
            {
                if( nowShowGuide != null && nowShowGuide.EventType == GuideEventType.LevelEvent )
                {
                    if( nowShowGuide.TargetLevelId == minGuideLevel )
                    {
                        GTAController.GTAStartTutorial();
                    }
                    if( nowShowGuide.TargetLevelId == maxGuideLevel )
                    {
                        GTAController.GTACompleteTutorial();
                    }
                }
                CloseGuide();
            }
            else
            {
                // The next step runs on the UI controller, not the play view.
                uiController.StartCoroutine( ShowNextGuide( nextGuideInfo ) );
            }
        }
    }

    /// <summary>
    /// Chooses the next step from the given guide's group, but the analytics check still reads
    /// nowShowGuide, and unlike the parameterless overload it neither requires a UI controller nor
    /// clears the lifted layer.
    /// </summary>
    public void FinishStepGuide( GameGuideInfo tempGuideInfo )
    {
        if( !NowIsGuiding )
        {
            return;
        }
        FinishNowGuideInfo();
        RemoveUsedGuideItem();
        GameGuideInfo nextGuideInfo = null;
        if( tempGuideInfo != null )
        {
            switch( tempGuideInfo.EventType )
            {
                case GuideEventType.LevelEvent:
                    {
                        nextGuideInfo = GetNextGuideInfo( tempGuideInfo.TargetLevelId );
                        break;
                    }
                case GuideEventType.ExtraEvent:
                    {
                        nextGuideInfo = GetNextGuideInfo( GuideEventType.ExtraEvent );
                        break;
                    }
                default:
                    break;
            }
            if( nextGuideInfo == null )
            {
                if( nowShowGuide != null && nowShowGuide.EventType == GuideEventType.LevelEvent )
                {
                    if( nowShowGuide.TargetLevelId == minGuideLevel )
                    {
                        GTAController.GTAStartTutorial();
                    }
                    if( nowShowGuide.TargetLevelId == maxGuideLevel )
                    {
                        GTAController.GTACompleteTutorial();
                    }
                }
                CloseGuide();
            }
            else
            {
                PlayViewController.Instance.StartCoroutine( ShowNextGuide( nextGuideInfo ) );
            }
        }
    }

    /// <summary>
    /// Clears the shown step and the guiding flag even when no UI controller is registered.
    /// </summary>
    public void CloseGuide()
    {
        if( uiController != null )
        {
            uiController.CloseGuide();
        }
        nowShowGuide = null;
        NowIsGuiding = false;
    }

    public void ShowHandAnimation()
    {
        if( !NowIsGuiding )
        {
            return;
        }
        if( uiController == null )
        {
            return;
        }
        uiController.ShowHand();
    }

    public void HideHandAnimation()
    {
        if( !NowIsGuiding )
        {
            return;
        }
        if( uiController == null )
        {
            return;
        }
        uiController.StopHand();
    }

    /// <summary>
    /// True while the level's group has any unfinished step; unknown levels give false.
    /// </summary>
    public bool OwnGuide( int levelId )
    {
        bool result = false;
        if( levelGuideInfo.ContainsKey( levelId ) && levelGuideInfo[levelId] != null )
        {
            result = !GuideArrayFinished( levelGuideInfo[levelId] );
        }
        return result;
    }

    public bool OwnGuide( GuideEventType eventType )
    {
        bool result = false;
        if( eventGuideInfo.ContainsKey( eventType ) && eventGuideInfo[eventType] != null )
        {
            result = !GuideArrayFinished( eventGuideInfo[eventType] );
        }
        return result;
    }

    /// <summary>
    /// Falls back to 1000 when no UI controller is registered.
    /// </summary>
    public int GetCanvasLayer()
    {
        if( uiController != null )
        {
            return uiController.GetCanvasLayer();
        }
        return 1000;
    }

    /// <summary>
    /// Saves one flag per level and per event type, taken from the first step only, so a group
    /// counts as finished once its first step is.
    /// </summary>
    public string GetSaveData()
    {
        // Event type keys are saved as their int values, and each flag comes from
        // SvaeDataUseGuideArrayFinishState as 1 or 0.
        SaveData tempData = new SaveData();
        Dictionary<int, List<GameGuideInfo>>.Enumerator levelEnumerator = levelGuideInfo.GetEnumerator();
        while( levelEnumerator.MoveNext() )
        {
            List<GameGuideInfo> tempArray = levelEnumerator.Current.Value;
            CellData tempSaveInfo = new CellData();
            tempSaveInfo.Id = levelEnumerator.Current.Key;
            tempSaveInfo.FinishState = SvaeDataUseGuideArrayFinishState( tempArray );
            tempData.LevelSaveData.Add( tempSaveInfo );
        }
        Dictionary<GuideEventType, List<GameGuideInfo>>.Enumerator eventEnumerator = eventGuideInfo.GetEnumerator();
        while( eventEnumerator.MoveNext() )
        {
            List<GameGuideInfo> tempArray = eventEnumerator.Current.Value;
            CellData tempSaveInfo = new CellData();
            tempSaveInfo.Id = (int)( eventEnumerator.Current.Key );
            tempSaveInfo.FinishState = SvaeDataUseGuideArrayFinishState( tempArray );
            tempData.EventSaveData.Add( tempSaveInfo );
        }
        return JsonConvert.SerializeObject( tempData,tempJsonSerializerSettings );
    }

    /// <summary>
    /// Applies each saved flag to every step of the matching group; ids absent from the config are
    /// ignored. Empty, malformed or null input throws inside the try and returns false, though
    /// groups already updated before the failure keep their new state. allGuideCellState is not
    /// recomputed here, so it stays as computed until the next GetAllGuideItemState call.
    /// </summary>
    public bool SetSaveData( string info )
    {
        bool result = false;
        SaveData tempData = null;
        try
        {
            tempData = JsonConvert.DeserializeObject<SaveData>( info );
            for( int i = 0, iMax = tempData.LevelSaveData.Count; i < iMax; i++ )
            {
                CellData tempCellData = tempData.LevelSaveData[i];
                if( levelGuideInfo.ContainsKey( tempCellData.Id ) )
                {
                    levelGuideInfo[tempCellData.Id] = SetGuideArrayFinishState( levelGuideInfo[tempCellData.Id], tempCellData.FinishState == 1 );
                }
            }
            for( int i = 0, iMax = tempData.EventSaveData.Count; i < iMax; i++ )
            {
                CellData tempCellData = tempData.EventSaveData[i];
                // Event ids are cast back to GuideEventType to match the config keys.
                GuideEventType tempEventType = (GuideEventType)tempCellData.Id;
                if( eventGuideInfo.ContainsKey( tempEventType ) )
                {
                    eventGuideInfo[tempEventType] = SetGuideArrayFinishState( eventGuideInfo[tempEventType], tempCellData.FinishState == 1 );
                }
            }
            result = true;
        }
        catch( System.Exception )
        {
        }
        return result;
    }

    /// <summary>
    /// 检测引导数组是否都完成了引导
    /// </summary>
    private bool GuideArrayFinished( List<GameGuideInfo> checkGuideArray )
    {
        return( GetUnFinishInfoInGuideArray( checkGuideArray ) == null );
    }

    /// <summary>
    /// 获取引导数组中第一个未完成的引导介绍
    /// </summary>
    private GameGuideInfo GetUnFinishInfoInGuideArray( List<GameGuideInfo> checkGuideArray )
    {
        GameGuideInfo result = null;
        if( checkGuideArray != null )
        {
            for( int i = 0,iMax = checkGuideArray.Count; i < iMax; i++ )
            {
                if( !checkGuideArray[i].FinishState )
                {
                    result = checkGuideArray[i];
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 完成当前步骤的引导内容
    /// </summary>
    private void FinishNowGuideInfo()
    {
        if( nowShowGuide != null )
        {
            nowShowGuide.FinishState = true;
        }
    }
    /// <summary>
    /// 获取关卡中下一个需要引导的内容
    /// </summary>
    private GameGuideInfo GetNextGuideInfo( int levelId )
    {
        GameGuideInfo result = null;
        if( levelGuideInfo.ContainsKey( levelId ) )
        {
            result = GetUnFinishInfoInGuideArray( levelGuideInfo[levelId] );
        }
        return result;
    }

    private GameGuideInfo GetNextGuideInfo( GuideEventType type )
    {
        GameGuideInfo result = null;
        if( eventGuideInfo.ContainsKey( type ) )
        {
            result = GetUnFinishInfoInGuideArray( eventGuideInfo[type] );
        }
        return result;
    }

    /// <summary>
    /// Recomputes the cell states, then unregisters every cell whose steps are now all finished, so
    /// later ShowNextGuide calls wait for a fresh registration of those cells.
    /// </summary>
    private void RemoveUsedGuideItem()
    {
        GetAllGuideItemState();
        Dictionary<int, bool>.Enumerator e = allGuideCellState.GetEnumerator();
        while( e.MoveNext() )
        {
            if( e.Current.Value )
            {
                int tempId = e.Current.Key;
                if( allGuideItem.ContainsKey( tempId ) )
                {
                    allGuideItem.Remove( tempId );
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the per-cell flags from all groups: a cell id is false when any step listing it is
    /// unfinished and true only when every step listing it is finished. If id 4 appears in a
    /// finished step and an unfinished one, it ends false whichever comes first.
    /// </summary>
    private void GetAllGuideItemState()
    {
        allGuideCellState.Clear();
        var enumerator = levelGuideInfo.GetEnumerator();
        while( enumerator.MoveNext() )
        {
            List<GameGuideInfo> tempArray = enumerator.Current.Value;
            if( tempArray != null )
            {
                for( int i = 0,iMax = tempArray.Count; i < iMax; i++ )
                {
                    GameGuideInfo tempGuideInfo = tempArray[i];
                    if( tempGuideInfo != null )
                    {
                        for( int j = 0, jMax = tempGuideInfo.MoveLayerCellId.Count; j < jMax; j++ )
                        {
                            int tempId = tempGuideInfo.MoveLayerCellId[j];
                            // An id already present can only be lowered to false, never raised
                            // back to true.
                            if( allGuideCellState.ContainsKey( tempId ) )
                            {
                                if( !tempGuideInfo.FinishState )
                                {
                                    allGuideCellState[tempId] = false;
                                }
                            }
                            else
                            {
                                allGuideCellState.Add( tempId, tempGuideInfo.FinishState );
                            }
                        }
                    }
                }
            }
        }
        var eventEnumerator = eventGuideInfo.GetEnumerator();
        while( eventEnumerator.MoveNext() )
        {
            List<GameGuideInfo> tempArray = eventEnumerator.Current.Value;
            if( tempArray != null )
            {
                for( int i = 0, iMax = tempArray.Count; i < iMax; i++ )
                {
                    GameGuideInfo tempGuideInfo = tempArray[i];
                    if( tempGuideInfo != null )
                    {
                        for( int j = 0, jMax = tempGuideInfo.MoveLayerCellId.Count; j < jMax; j++ )
                        {
                            int tempId = tempGuideInfo.MoveLayerCellId[j];
                            if( allGuideCellState.ContainsKey( tempId ) )
                            {
                                if( !tempGuideInfo.FinishState )
                                {
                                    allGuideCellState[tempId] = false;
                                }
                            }
                            else
                            {
                                allGuideCellState.Add( tempId, tempGuideInfo.FinishState );
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restoring a finished level group also re-sends the analytics events when it is the min or
    /// max guide level.
    /// </summary>
    private List<GameGuideInfo> SetGuideArrayFinishState( List<GameGuideInfo> checkGuideArray, bool state )
    {
        // Sets every step in the group to the given state; when restoring a LevelEvent group as
        // finished, the first step's level is checked against the min and max levels. The same
        // list is returned.
        if( ( checkGuideArray != null ) && checkGuideArray.Count > 0 )
        {
            GameGuideInfo tempGuideInfo = checkGuideArray[0];
            if( state && tempGuideInfo != null && tempGuideInfo.EventType == GuideEventType.LevelEvent )
            {
                if( tempGuideInfo.TargetLevelId == minGuideLevel )
                {
                    GTAController.GTAStartTutorial();
                }
                if( tempGuideInfo.TargetLevelId == maxGuideLevel )
                {
                    GTAController.GTACompleteTutorial();
                }
            }
            for( int i = 0, iMax = checkGuideArray.Count; i < iMax; i++ )
            {
                checkGuideArray[i].FinishState = state;
            }
        }
        return checkGuideArray;
    }

    /// <summary>
    /// Only the first step's flag is saved; a null or empty list saves 0.
    /// </summary>
    private int SvaeDataUseGuideArrayFinishState( List<GameGuideInfo> checkGuideArray )
    {
        int res = 0;
        if( ( checkGuideArray != null ) && checkGuideArray.Count > 0 )
        {
            if( checkGuideArray[0].FinishState )
            {
                res = 1;
            }
        }
        return res;
    }
}
