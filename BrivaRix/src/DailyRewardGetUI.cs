/*
 * A daily reward collect window. UIInit, and later UIDataChanged, write the reward number into the
 * label. Start spawns a collected-currency effect at endPosition and wires both buttons. Close
 * plays a click and shows SpecialOfferUI. OK plays a click, removes any flying coin after 0.75 s,
 * and turns on the gold collect effect after 1 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;

/// <summary>
///  每日奖励获取界面
/// </summary>
public class DailyRewardGetUI : UIWindowBase
{

    [SerializeField]
    private Transform endPosition;

    [SerializeField]
    private GameObject GoldCoinCollectEffect;

    /// <summary>
    /// 奖励数量文本
    /// </summary>
    [SerializeField]
    private Text AwardNumText;

    [SerializeField]
    private Button OkBtn;

    [SerializeField]
    private Button CloseBtn;

    [SerializeField]
    private GameObject FlyCoinController;

    [SerializeField]
    private GameObject FlyCoinParent;

    //飞行金币
    private GameObject flyCoin;

    private DailyRewardGetUIData currentUIData;

    void Start()
    {
        GameObject _goldCoinFlyEndEffect = GameViewController.Instance.CreateEffectObject(endPosition, "Currency_Collected_01");
        _goldCoinFlyEndEffect.SetActive(true);
        if (null == CloseBtn)
        {
        }
        else
        {
            CloseBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Show("SpecialOfferUI");
            });
        }

        if (null == OkBtn)
        {
        }
        else
        {
            OkBtn.onClick.AddListener(()=> {
                AudioManager.Instance.PlayAudio("s_click");
                // Invoke finds methods by their string name, so renaming DestroyFlyCoin or
                // ShowCollectEffect must be matched in these two calls.
                Invoke("DestroyFlyCoin", 0.75f);
                Invoke("ShowCollectEffect", 1.0f);
            });
        }
    }
    void ShowCollectEffect()
    {
        GoldCoinCollectEffect.SetActive(true);
    }
    void DestroyFlyCoin()
    {
        // flyCoin is never assigned here, so there may be no coin to remove.
        if (flyCoin != null)
        {
            Destroy(flyCoin.gameObject);
        }
    }

    public override void UIInit(IUIData data)
    {
        // An explicit cast throws for any other IUIData type; only a null argument reaches the
        // error log below.
        DailyRewardGetUIData _Data = (DailyRewardGetUIData)data;
        if (_Data == null)
        {
            Debug.LogError(" DailyRewardGetUIData is Null");
            return;
        } 
        // A reward of 0 leaves whatever text the label already had.
        if (_Data.RewardNum != 0)
        {
            AwardNumText.text = _Data.RewardNum.ToString();
        }
        currentUIData = _Data;
    }

    public override void UIDataChanged(IUIData data)
    {
        // Same zero rule as UIInit; currentUIData keeps the value stored by UIInit.
        DailyRewardGetUIData _Data = (DailyRewardGetUIData)data;
        if (_Data.RewardNum != 0)
        {
            AwardNumText.text = _Data.RewardNum.ToString();
        }
    }
}
