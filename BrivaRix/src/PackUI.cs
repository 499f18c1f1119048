/*
 * Shows a vertically scrolling level map built from stacked path-map prefabs of 13 slots each, and
 * keeps the view, the background and the item sizes in step with scrolling. UIInit stores the
 * window data, builds the maps up to the current id, and a frame later scrolls to that item. Start
 * reads that data, so it depends on UIInit having run first; it creates the first pooled
 * background and measures the screen edges in world space. Each Update may append a map near the
 * content end, eases the scrollbar toward targetValue, swaps the background for the chapter
 * crossing world y -2, and scales items by their height on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using System;


public class PackUI : UIWindowBase
{
    [SerializeField]
    private Button LocateBtn;
    [SerializeField]
    private Transform ContentParent;
    [SerializeField]
    private GameObject FrontPathMapPrefab;
    [SerializeField]
    private GameObject PahtMapPrefab;
    [SerializeField]
    private GameObject TopObj;
    [SerializeField]
    private ScrollRect ScrollView;
    [SerializeField]
    private GameObject BgPanle;
    [SerializeField]
    private GameObject PackBgPrefab;



    #region 数据字段
    //保存关卡关数
    private int currentMaxLevelId;

    //当前关卡
    private GameObject currentLevelObj;
    /// <summary>
    /// Half the viewport height, set in LocateCenterPos before AlignViewTo measures from it.
    /// </summary>
    private float viewCenterHeight;
    /// <summary>
    /// True while Update eases the scrollbar toward targetValue; the quick path of AlignViewTo
    /// clears it.
    /// </summary>
    private bool isSliding = false;
    public float targetValue;

    /// <summary>
    /// Fired by Update when an animated slide snaps to its target; replaced only when AlignViewTo
    /// gets a non-null callback.
    /// </summary>
    private Action onSlideOver;
    private PackUIData currentUIData;
    private RectTransform contentRectTransform;
    //记录生成的路线数量
    private int pathMapCount;

    //每张路径图包含的关卡数量
    private const int ONE_PATHMAP_PACKCOUNT = 13;
    /// <summary>
    /// Maps in content order after the leading front map; entry k was initialized with map id k, so
    /// it covers slot ordinals 13k+1 to 13k+13.
    /// </summary>
    private List<PathMapItem> pathMapItemList = new List<PathMapItem>();
    private Transform packItemOne;
    /// <summary>
    /// Set only in Start, so Update compares the content against its starting world position.
    /// </summary>
    private Vector3 LastConternPostion;
    private LevelData LastLevelData;
    /// <summary>
    /// Chapter whose background should show; it is kept between frames, so it stays on the last
    /// pick when no chapter straddles the line.
    /// </summary>
    private LevelData levelData;
    private PackBg LastPackBg;
    private TopTipsUI topTipsUI;
    private float screenHeight = 1334;
    #endregion




    #region 方法

    void Start()
    {

        if (LocateBtn != null)
            LocateBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                LocateCenterPos();
            });

        if (ContentParent != null)
            contentRectTransform = ContentParent.GetComponent<RectTransform>();

        packItemOne = GetPackItemObjectById(10);
        LastConternPostion = ContentParent.transform.position;
        LastLevelData = currentUIData.CurrentChapter.ChapterInfo;
        // Pooled background is parented to BgPanle and its local transform reset, so it sits at
        // the panel origin whatever state it had in the pool.
        GameObject LevelBg = GameObjectPoolManager.GetObj(PackBgPrefab);
        LevelBg.transform.parent = BgPanle.transform;
        LevelBg.transform.localPosition = Vector3.zero;
        LevelBg.transform.localRotation = Quaternion.identity;
        LevelBg.transform.localScale = Vector3.one;
        LevelBg.GetComponent<PackBg>().InitBg(LastLevelData.BgResourcesId, false, 1);
        LastPackBg = LevelBg.GetComponent<PackBg>();
        levelData = currentUIData.CurrentChapter.ChapterInfo;
        GetScreenPos();
    }


    void Update()
    {
        DownSwipe();
        if (isSliding)
        {
            // Each frame moves smoothDeltaTime * 10 of the remaining gap, about a sixth at 60 fps,
            // so the gap shrinks geometrically.
            ScrollView.verticalScrollbar.value = Mathf.Lerp(ScrollView.verticalScrollbar.value, targetValue,
                   Time.smoothDeltaTime * 10);
            // Snaps within 0.0005, since a geometric approach alone would keep isSliding true
            // indefinitely.
            if (Mathf.Abs(ScrollView.verticalScrollbar.value - targetValue) < ((float)5.0 / 10000))  //设置误差值
            {
                ScrollView.verticalScrollbar.value = targetValue;
                isSliding = false;
                if (onSlideOver != null)
                {
                    onSlideOver();
                }
            }
        }

        // Once the content sits 0.1 or more from its starting world y, SetPackBg runs every frame.
        if (Math.Abs(LastConternPostion.y - ContentParent.transform.position.y) >= 0.1f)
        {
            SetPackBg();
        }
        SetPackItemScale();
    }

    public override void UIInit(IUIData uIData)
    {
        if (topTipsUI == null)
        {
            // Created on the first UIInit only and reused when the window is initialized again.
            topTipsUI = GameViewController.Instance.ShowTopTipsUI(TopObj.transform);
        }

        currentUIData = (PackUIData)uIData;
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.PackUI);
        currentMaxLevelId = currentUIData.CurrLevelId;
        // Count of maps the level list fills completely; 40 levels give 40 / 13 = 3.
        pathMapCount = currentUIData.LevelList.Count / ONE_PATHMAP_PACKCOUNT;
        CreatePackItem(currentMaxLevelId);
        // LocalCenter waits one frame, so item positions are read a frame after the maps were
        // instantiated.
        StartCoroutine("LocalCenter");
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // Reset first so repeated banner calls don't stack; only an LB banner then pushes the top
        // bar down by its height.
        TopObj.transform.localPosition = Vector3.zero;
        switch (bannerType)
        {
            case BannerType.LB:
                Vector3 topPosition = TopObj.transform.localPosition;
				topPosition.y = -bannerHeight;

				TopObj.transform.localPosition = topPosition;
                break;
            default:
                break;
        }
    }

    public override void CloseBanner()
    {
        base.CloseBanner();
    }

    public override void UIReActive()
    {
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.PackUI);
    }
    #endregion


    #region 公共方法

    /// <summary>
    /// Rebuilds the content: clears the list, destroys the existing children, adds one front map,
    /// then pathMapCountTemp maps with ids from 0 upward.
    /// </summary>
    private void CreatePackItem(int currlevelId)
    {
        pathMapItemList.Clear();
        foreach (Transform child in ContentParent.transform)
        {
            Destroy(child.gameObject);
        }
        GameObject currFrontPathMap = Instantiate(FrontPathMapPrefab, ContentParent);

        int pathMapCountTemp;

        // With pathMapCount 3 (39 levels): id 20 is below 39, so 20 / 13 + 2 = 3 maps; id 39 is
        // not, so 39 / 13 + 1 = 4 maps.
        if (currlevelId >= pathMapCount * ONE_PATHMAP_PACKCOUNT)
        {
            pathMapCountTemp = (currlevelId / ONE_PATHMAP_PACKCOUNT) + 1;
        }
        else
        {
            //生成下一关的路径图
            pathMapCountTemp = (currlevelId / ONE_PATHMAP_PACKCOUNT) + 2;
        }

        //生成当前可进关卡关区路径图
        for (int i = 1; i <= pathMapCountTemp; i++)
        {
            GameObject pathMapObj = Instantiate(PahtMapPrefab, ContentParent);
            pathMapObj.name = "PathMap" + i;
            PathMapItem pathMapItem = pathMapObj.GetComponent<PathMapItem>();
            // An unmatched structure type leaves the map uninitialized but still listed.
            switch (currentUIData.PackStructureType)
            {
                case PackStructureType.ExpandPack:
                    pathMapItem.InitPathMapByPack(currentUIData.CurrentPack, i - 1, currentUIData.PackList);
                    break;
                case PackStructureType.ExpandChapter:
                    pathMapItem.InitPathMapByChapter(currentUIData.CurrentChapter, i - 1, currentUIData.ChapterList);
                    break;
                case PackStructureType.ExpandLevel:
                    pathMapItem.InitPathMapByLevel(currentUIData.CurrentLevel, i - 1, currentUIData.LevelList, FrontPathMapPrefab);
                    break;
                default:
                    break;
            }
            pathMapItemList.Add(pathMapItem);
        }
    }

    private void LocateCenterPos()
    {
        // Reads the max id from the controller again, so the button locates the latest progress
        // rather than the id from UIInit.
        currentMaxLevelId = GameViewController.Instance.GetMaxLevelId();
        int pathMapNum = (currentMaxLevelId / ONE_PATHMAP_PACKCOUNT) + 1;
        // Clamped to the last list index when the list is too short.
        if (pathMapItemList.Count <= pathMapNum)
        {
            pathMapNum = pathMapItemList.Count - 1;
        }
        GameObject pathMap = pathMapItemList[pathMapNum].gameObject;

        // Looks the item up by name across the scene; if no object is named PackItem plus the id,
        // nothing scrolls.
        GameObject packItemObj = GameObject.Find("PackItem" + currentMaxLevelId);
        viewCenterHeight = ScrollView.viewport.rect.height / 2;
        if (packItemObj != null)
        {
            AlignViewTo(packItemObj, false, () => { });
        }
    }

    /// <summary>
    /// Appends at most one map per call, and only while the list holds no more than pathMapCount
    /// maps, so the list can grow to pathMapCount + 1.
    /// </summary>
    private void DownSwipe()
    {
        if (pathMapCount < pathMapItemList.Count)
        {
            return;
        }
        //获取记录滑动距离
        float scrollOffset = ContentParent.localPosition.y;
        //获取Content本身高度
        float contenHeight = ContentParent.GetComponent<RectTransform>().rect.height;
        //做差
        float remainingHeight = Mathf.Abs(Mathf.Abs(scrollOffset) - contenHeight);
        // Example: content 3000 high scrolled to y -2600 leaves |2600 - 3000| = 400, under 500, so
        // one map is added.
        if (remainingHeight < 500)
        {
            GameObject pathMapObj = Instantiate(PahtMapPrefab, ContentParent);
            PathMapItem pathMapItem = pathMapObj.GetComponent<PathMapItem>();
            // Using the current count continues both the numbering and the slot ordinals after the
            // last map.
            pathMapItem.name = "PathMap" + (pathMapItemList.Count + 1);
            switch (currentUIData.PackStructureType)
            {
                case PackStructureType.ExpandPack:
                    pathMapItem.InitPathMapByPack(currentUIData.CurrentPack, pathMapItemList.Count, currentUIData.PackList);
                    break;
                case PackStructureType.ExpandChapter:
                    pathMapItem.InitPathMapByChapter(currentUIData.CurrentChapter, pathMapItemList.Count, currentUIData.ChapterList);
                    break;
                case PackStructureType.ExpandLevel:
                    pathMapItem.InitPathMapByLevel(currentUIData.CurrentLevel, pathMapItemList.Count, currentUIData.LevelList, FrontPathMapPrefab);
                    break;
                default:
                    break;
            }
            pathMapItemList.Add(pathMapItem);
        }
    }

    // 将view滑动到定位到target
    // quickLocate:定位设置
    /// callback:回调函数是UI滑动动画结束后调用，一般用于关卡开始直接滑动后做相应的逻辑，quickLocate为ture时，无滑动过程，动画结束后调用callback
    void AlignViewTo(GameObject target, bool quickLocate = false, System.Action callBack = null)
    {
        if (contentRectTransform == null)
        {
            contentRectTransform = ContentParent.GetComponent<RectTransform>();
        }
        float viewHeight = ScrollView.viewport.rect.height;
        // The target goes from world to screen space and back into content-local space, so its y
        // is comparable with the scroll range.
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, target.transform.position);

        Vector2 locaPoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(contentRectTransform, screenPoint, Camera.main, out locaPoint))
        {
            Debug.Log("拿到关卡高度" + locaPoint.y);
            var y = locaPoint.y;
            float pivetNormal = 0;
            if (y > viewCenterHeight)
            {
                // With content 3000, viewport 1334 and center 667, y 1500 gives 833 / 1666 = 0.5;
                // at or below the center the value stays 0.
                pivetNormal = (y - viewCenterHeight) / (contentRectTransform.rect.height - viewHeight);
            }
            pivetNormal = Mathf.Clamp01(pivetNormal);
            Debug.Log(pivetNormal);
            if (!float.IsInfinity(pivetNormal))
            {
                // Sets the position at once between forced canvas updates, stops any slide and
                // calls back immediately.
                if (quickLocate)
                {
                    Canvas.ForceUpdateCanvases();
                    ScrollView.verticalNormalizedPosition = pivetNormal;
                    isSliding = false;
                    Canvas.ForceUpdateCanvases();
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
                else
                {
                    // Update eases toward this value; a null callback leaves any earlier
                    // onSlideOver to fire when this slide ends.
                    targetValue = pivetNormal;
                    isSliding = true;
                    if (callBack != null)
                    {
                        onSlideOver = callBack;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every slot of every map and returns the first with that Id, or null.
    /// </summary>
    private Transform GetPackItemObjectById(int id)
    {
        for (int i = 0; i < pathMapItemList.Count; i++)
        {
            for (int j = 0; j < pathMapItemList[i].PackItemList.Count; j++)
            {
                if (pathMapItemList[i].PackItemList[j].Id == id)
                {
                    return pathMapItemList[i].PackItemList[j].transform;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Picks the chapter whose first and last level items lie on either side of world y -2, then
    /// swaps the background if its resource differs.
    /// </summary>
    private void SetPackBg()
    {

        for (int j = 0; j < currentUIData.ChapterList.Count; j++)
        {
            // -1 marks an item that isn't found: a missing max item passes the >= -2 test, a
            // missing min item fails the <= -2 test.
            float maxLeveldis = -1;
            float minLeveldis = -1;
            // SubjectId % 100000 keeps the lower five digits to compare with slot Ids.
            if (GetPackItemObjectById(currentUIData.ChapterList[j].MaxLevel.SubjectId % 100000) != null)
            {
                maxLeveldis = GetPackItemObjectById(currentUIData.ChapterList[j].MaxLevel.SubjectId % 100000).transform.position.y;
            }
            if (GetPackItemObjectById(currentUIData.ChapterList[j].MinLevel.SubjectId % 100000) != null)
            {
                minLeveldis = GetPackItemObjectById(currentUIData.ChapterList[j].MinLevel.SubjectId % 100000).transform.position.y;
            }
            // A later chapter in ChapterList overrides an earlier match.
            if (maxLeveldis >= -2 && minLeveldis <= -2)
            {
                levelData = currentUIData.ChapterList[j].ChapterInfo;
            }
        }
        if (levelData != null && LastPackBg.PackBgResouseId != levelData.BgResourcesId)
        {
            LastPackBg.Hide();
            GameObject LevelBg = GameObjectPoolManager.GetObj(PackBgPrefab);
            LevelBg.transform.parent = BgPanle.transform;
            LevelBg.transform.localPosition = Vector3.zero;
            LevelBg.transform.localRotation = Quaternion.identity;
            LevelBg.transform.localScale = Vector3.one;
            // Chapters up to the current one pass false to InitBg, later ones true.
            if (levelData.SubjectId <= currentUIData.CurrentChapter.ChapterInfo.SubjectId)
            {
                LevelBg.GetComponent<PackBg>().InitBg(levelData.BgResourcesId, false, 1);
            }
            else
            {
                LevelBg.GetComponent<PackBg>().InitBg(levelData.BgResourcesId, true, 1);
            }

            LastPackBg = LevelBg.GetComponent<PackBg>();
            if (LastPackBg.EffectObj != null && LastPackBg.EffectObj.GetComponent<ParticleLayerSet>() != null)
            {
                LastPackBg.EffectObj.GetComponent<ParticleLayerSet>().TargetLayer = 1;
                LastPackBg.EffectObj.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
            }
        }
    }
    private float SceenTopPos;
    private float SceenDownPos;
    private void GetScreenPos()
    {
        // Viewport corner (1,1) at the camera's distance from z 0 gives the screen's top edge in
        // world space.
        Vector3 screenMaxPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z)));
        SceenTopPos = screenMaxPos.y;
        // Bottom mirrors the top around the camera y; both are measured once and not refreshed if
        // the camera moves.
        SceenDownPos = Camera.main.transform.position.y - (screenMaxPos.y - Camera.main.transform.position.y);
    }
    /// <summary>
    /// Items on screen scale linearly from 0.7 at the top to 0.9 at the bottom; off-screen items
    /// keep their last scale.
    /// </summary>
    private void SetPackItemScale()
    {
        if (ScrollView.verticalScrollbar.direction == Scrollbar.Direction.BottomToTop || ScrollView.verticalScrollbar.direction == Scrollbar.Direction.TopToBottom)
        {
            for (int i = 0; i < pathMapItemList.Count; i++)
            {
                for (int j = 0; j < pathMapItemList[i].PackItemList.Count; j++)
                {
                    float distanceFromTop = SceenTopPos - pathMapItemList[i].PackItemList[j].transform.position.y;
                    if (distanceFromTop >= 0 && distanceFromTop <= SceenTopPos - SceenDownPos)
                    {
                        // An item halfway down gets 0.2 * 0.5 = 0.1 extra, so scale 0.8.
                        float extraScale = 0.2f * (SceenTopPos - pathMapItemList[i].PackItemList[j].transform.position.y) / (SceenTopPos - SceenDownPos);
                        float scale = 0.7f + extraScale;
                        pathMapItemList[i].PackItemList[j].transform.localScale = new Vector3(scale, scale, scale);
                    }
                }
            }
        }
    }
    #endregion

    #region IEnumerator
    IEnumerator LocalCenter()
    {
        // Yielding a non-null value makes Unity resume on the next frame.
        yield return 1;
        LocateCenterPos();
    }
    #endregion
}
