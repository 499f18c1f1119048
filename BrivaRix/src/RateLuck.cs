/*
 * Shows a coin reward for a rating. InitUI sets the texts, plays a box-opening effect and binds
 * OK. Start shows the balance and schedules a count-up and coin fly whose callback reads
 * rewardCoinCount 1.5 s later, so InitUI must have set it by then. OK hides this panel and shows
 * the thanks or the contact panel by star count, then logs analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;
using BrivaRix.UIFramework;
using BrivaRix.HiGame.View;

/***
 * 介绍：评星有惊喜界面 
***/
public class RateLuck : MonoBehaviour
{
    [SerializeField]
    private Transform EffectPanel;
    [SerializeField]
    private Text LuckText;
    [SerializeField]
    private Text RewardText;
    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private Button OkBtn;
    [SerializeField]
    private GameObject RateThanks;
    [SerializeField]
    private GameObject RateContactUs;
    [SerializeField]
    private Transform FlyEndPos;

    [SerializeField]
    private Text CoinText;

    private int rewardCoinCount;


    // Use this for initialization
    void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayAudio("s_click");
            HiUIManager.Instance.Close();
        });
        AddRateReward();
    }

    public void InitUI(int coinNum, int rateStarNum)
    {
        string content = string.Format(ResourceManager.TextDataPool["RateUI_Luck_Tip"].Value, coinNum);
        rewardCoinCount = coinNum;

        if (LuckText != null)
            LuckText.text = content;

        if (RewardText != null)
            RewardText.text = coinNum.ToString();

        // The effect instance is captured by the OK listener and destroyed there.
        GameObject currentCoinObj = GameViewController.Instance.CreateEffectObject(EffectPanel, "DailyBox_Open_01");
        currentCoinObj.transform.localPosition = new Vector3(0, -40, 0);
        currentCoinObj.transform.localScale = Vector3.one;
        AudioManager.Instance.PlayAudio("openBox");

        // Listener is set on every InitUI call; the one of an earlier showing is dropped first.
        OkBtn.onClick.RemoveAllListeners();
        OkBtn.onClick.AddListener(() =>
        {
            Destroy(currentCoinObj);
            gameObject.SetActive(false);
            AudioManager.Instance.PlayAudio("s_click");

            // Five or more stars lead to the thanks panel, fewer to the contact panel.
            if (rateStarNum >= 5)
            {
                RateThanks.SetActive(true);
                RateContactUs.SetActive(false);
            }
            else
            {
                RateThanks.SetActive(false);
                RateContactUs.SetActive(true);
            }

            GTAController.GTALogRateStar(rateStarNum, 1, "OkBtn");
            GTAController.GTARate();
            GTAController.GTAGetGoldEvent(((int)ItemIDType.Coin).ToString(), rewardCoinCount, GTAGoldGetType.用户调查奖励获得);
        });

    }

    private void AddRateReward()
    {
        // Temporary object marks the fly start at the effect panel; HideAndDontSave keeps it out
        // of the hierarchy and scene saves until the fly callback destroys it.
        GameObject flyStartObj = new GameObject();
        flyStartObj.transform.position = EffectPanel.position;
        flyStartObj.hideFlags = HideFlags.HideAndDontSave;
        CoinText.text = GameViewController.Instance.GetItemDB()[ItemIDType.Coin].ToString();
        DOVirtual.DelayedCall(1.5f, () =>
        {
            RefleshCoin();
            GameViewController.Instance.AddGlod(flyStartObj.transform, FlyEndPos, rewardCoinCount, () =>
            {
                Destroy(flyStartObj);
            });
        });
        

    }

    private void RefleshCoin()
    {

        // Both ends are read now, so the label runs from the current balance to that balance plus
        // rewardCoinCount over 0.5 s.
        var from = GameViewController.Instance.GetItemDB()[ItemIDType.Coin];
        var to = GameViewController.Instance.GetItemDB()[ItemIDType.Coin] + rewardCoinCount;
        DOVirtual.Float(from, to, 0.5f, (x) => { CoinText.text = ((int)x).ToString(); }); ;

    }
}
