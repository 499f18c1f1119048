/*
 * Drives the top bar of the screens: gold count, level text, and the settings, map, home, shop and
 * offer buttons. Start wires each assigned button to a click sound and a screen switch through
 * GameViewController, and every listener is ignored while the shield flag is on. InitUI records
 * which screen the bar sits on, builds visibility flags from that screen and the game's UI layout,
 * refreshes the texts and then applies the flags. RefreshGlod animates the shown gold toward the
 * stored amount.
 */
using System.Collections;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.UIFramework;

using UnityEngine;
using UnityEngine.UI;

public class TopTipsUI : MonoBehaviour
{

    /// <summary>
    /// Visibility flags built by InitUI; any flag a case leaves unset stays false and hides its
    /// object.
    /// </summary>
    public class TopTipsUIData
    {
        public bool SettingsBtnShow { get; set; }
        public bool MapBtnShow { get; set; }
        public bool HomeBtnShow { get; set; }
        public bool AddGoldObjShow { get; set; }
        public bool LevelShowObjShow { get; set; }
        public bool RecommendShow { get; set; }
        public int  GoldCount { get; set; } 
        public int  CurrentLevelId { get; set; }
        public bool SetLevelBgShow { get; set; }
      
    }

    /// <summary>
    /// Stored by InitUI, and the map and home listeners read it to leave gameplay first when on
    /// LevelUI. It stays StartUI, the first value, until InitUI runs.
    /// </summary>
    public enum TopTipUIType
    {
        StartUI,
        PackUI,
        LevelUI
    }

    [SerializeField]
    private Text GoleCountTxt;

    [SerializeField]
    private Text CurrentLevelTxt;

    [SerializeField]
    private Text LevelNumTxt;

    [SerializeField]
    private Image LevelBgImg;

    [SerializeField]
    private Button SettingsBtn;

    [SerializeField]
    private Button MapBtn;

    [SerializeField]
    private Button HomeBtn;

    [SerializeField]
    private Button ShopBtn;

    [SerializeField]
    private Button RecommendBtn;

    [SerializeField]
    private GameObject LevelShowObj;

    [SerializeField]
    private GameObject ParentObj;

    public Transform GoldTransform;

    /// <summary>
    /// Searches the UI root on every access and overwrites the cached field, so it returns null
    /// when no active TopTipsUI is under the root.
    /// </summary>
    public static TopTipsUI Instance
    {
        get
        {
            instance = MonoSingleton<HiUIManager>.Instance.UIRoot.GetComponentInChildren<TopTipsUI>();
            return instance;
        }
    }

    private static TopTipsUI instance = null;

    private TopTipUIType topTipUIType;


    /// <summary>
    /// While true, every button listener returns before the click sound or any navigation.
    /// </summary>
    private bool isShiledButton;

    // Use this for initialization
    private void Start()
    {
        if (RecommendBtn != null)
        {
            RecommendBtn.onClick.AddListener(() =>
            {
                if (isShiledButton)
                {
                    return;
                }

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.Show("SpecialOfferUI");
            });
        }

        if (SettingsBtn != null)
        {
            SettingsBtn.onClick.AddListener(() =>
            {
                if (isShiledButton)
                {
                    return;
                }

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.Show("SettingsUI");
            });
        }

        if (ShopBtn != null)
        {
            ShopBtn.onClick.AddListener(() =>
            {
                if (isShiledButton)
                {
                    return;
                }

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<GameViewController>.Instance.Show("ShopUI");
            });
        }

        if (MapBtn != null)
        {
            MapBtn.onClick.AddListener(() =>
            {
                if (isShiledButton)
                {
                    return;
                }

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                // From gameplay, the level is exited before PackUI is shown; on other screens
                // PackUI is shown directly.
                if (topTipUIType == TopTipUIType.LevelUI)
                {
                    MonoSingleton<GameViewController>.Instance.ExitGamePlay();
                }
                MonoSingleton<GameViewController>.Instance.Show("PackUI");
            });
        }

        if (HomeBtn != null)
        {
            HomeBtn.onClick.AddListener(() =>
            {
                if (isShiledButton)
                {
                    return;
                }

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                if (topTipUIType == TopTipUIType.LevelUI)
                {
                    MonoSingleton<GameViewController>.Instance.ExitGamePlay();
                }
                MonoSingleton<GameViewController>.Instance.Show("StartUI");
            });
        }
    }

    /// <summary>
    /// Flags are built, texts refreshed and flags applied, and only then is the bar moved to zero
    /// and fitted to the safe area.
    /// </summary>
    public void InitUI(TopTipUIType uiType)
    {
        this.topTipUIType = uiType;

        TopTipsUIData uiData = null;
        switch (uiType)
        {
            case TopTipUIType.StartUI:
                uiData = new TopTipsUIData();
                uiData.HomeBtnShow = false;
                uiData.SettingsBtnShow = true;
                // Both named layouts hide the map, and any other layout leaves the flag false, so
                // StartUI never shows it.
                switch (MonoSingleton<GameViewController>.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        uiData.MapBtnShow = false;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        uiData.MapBtnShow = false;
                        break;
                    default:
                        break;
                }

                uiData.AddGoldObjShow = true;
                uiData.LevelShowObjShow = false;
                // Only StartUI can show the offer button; the other screens set or leave this flag
                // false.
                uiData.RecommendShow = MonoSingleton<GameViewController>.Instance.CheckSpecialOfferShow();
                break;
            //PackUI
            case TopTipUIType.PackUI:
                uiData = new TopTipsUIData();
                uiData.SettingsBtnShow = true;
                uiData.AddGoldObjShow = true;

                uiData.MapBtnShow = false;
                uiData.HomeBtnShow = true;

                uiData.RecommendShow = false;
                uiData.LevelShowObjShow = false;
                break;
            //LevelUI
            case TopTipUIType.LevelUI:
                uiData = new TopTipsUIData();
                uiData.HomeBtnShow = false;
                uiData.SettingsBtnShow = true;
                // STARTUI_PACKUI_LEVELUI shows map and hides home, STARTUI_LEVELUI shows home and
                // hides map, and any other layout hides both.
                switch (MonoSingleton<GameViewController>.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        uiData.MapBtnShow = true;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        uiData.MapBtnShow = false;
                        uiData.HomeBtnShow = true;
                        break;
                    default:
                        break;
                }
                
                // No case sets SetLevelBgShow true, so the level background image is hidden on
                // every screen.
                uiData.SetLevelBgShow = false;
                uiData.AddGoldObjShow = true;
                uiData.LevelShowObjShow = true;
                break;
        }

        // These run even when uiType has no case, so the texts still refresh.
        SetCurrentLevelId(MonoSingleton<GameViewController>.Instance.GetCurrentLevelId());
        SetGoleCount(MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.GoldCount]);

 
        
        // uiData is null only for a type with no case. Then every button keeps its current
        // visibility.
        if (uiData != null)
        {
            if (LevelBgImg != null)
                LevelBgImg.gameObject.SetActive(uiData.SetLevelBgShow);

            if (ShopBtn != null)
                ShopBtn.gameObject.SetActive(uiData.AddGoldObjShow);

            if (LevelShowObj != null)
                LevelShowObj.SetActive(uiData.LevelShowObjShow);

            if (RecommendBtn != null)
                RecommendBtn.gameObject.SetActive(uiData.RecommendShow);

            if (SettingsBtn != null)
                SettingsBtn.gameObject.SetActive(uiData.SettingsBtnShow);

            if (MapBtn != null)
                MapBtn.gameObject.SetActive(uiData.MapBtnShow);

            if (HomeBtn != null)
                HomeBtn.gameObject.SetActive(uiData.HomeBtnShow);
        }


        // Vector3.zero converts to a zero Vector2, snapping the bar to its anchors before the
        // safe-area adjustment.
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new []{transform});
    }
    public void SetCurrentLevelId(int levelId)
    {
        if (CurrentLevelTxt != null)
        {
            // The text stored under StartUI_LevelText is used as a format string, with the level
            // number as its only argument.
            CurrentLevelTxt.text = string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, levelId.ToString());
        }
    }

    public void SetGoleCount(int GoldCount)
    {
        if (GoleCountTxt != null)
        {
            GoleCountTxt.text = GoldCount.ToString();
        }
    }

    /// <summary>
    /// Each call starts its own coroutine, so calls made while one is running animate the same text
    /// together.
    /// </summary>
    public void RefreshGlod()
    {
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// After one second, ten steps 25 ms apart lerp toward the stored gold, with t rising by 0.1
    /// each step. Each step starts from the number currently shown, re-read from the text. From 100
    /// to 200, step 1 shows 110, and step 2 lerps 110 to 200 at 0.2 and shows 128, so the count
    /// eases out. The text must parse as an int.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(1);
        float t = 0;
        for (int i = 0; i < 10; i++)
        {
            t += 0.1f;
            yield return new WaitForSeconds(0.025f);
            int shownGold = (int)Mathf.Lerp(int.Parse(GoleCountTxt.text), MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.GoldCount],t );
            GoleCountTxt.text = shownGold.ToString();
        }
        // Float t can fall just short of 1 and the casts truncate, so the stored amount is written
        // exactly at the end.
        GoleCountTxt.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.GoldCount].ToString();
    }

    /// <summary>
    /// True blocks every top bar button; false lets clicks through again.
    /// </summary>
    public void ShiledButtonClick(bool isOpen)
    {
        isShiledButton = isOpen;
    }
}
