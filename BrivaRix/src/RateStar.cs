/*
 * Runs the star-rating step of the rating popup. InitUI wires the close and OK buttons and resets
 * every star, and clicking a star lights it and those before it and records the rating. OK then
 * hides this panel, passes the coin reward and star count to RateLuck and shows that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Common.Enum;
using BrivaRix.Analytics;
using DG.Tweening;
using BrivaRix.UIFramework;
using BrivaRix.HiGame.View;

/***
 * 介绍：评星界面 
***/
public class RateStar : MonoBehaviour
{
    [SerializeField]
    private Button[] stars;
    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private Button OkBtn;

    [SerializeField]
    private RateLuck RateLuck;

    /// <summary>
    /// Passed to RateLuck on OK, where five or more leads to the thanks panel rather than the
    /// contact panel.
    /// </summary>
    private int starCount;


    public void InitUI(int coinNum)
    {
        // Listeners are set each InitUI; those of an earlier showing are dropped first.
        if (CloseBtn != null)
        {
            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close(GameViewController.Instance.GetWindowData("RateUI"));
            });
        }

        if (OkBtn != null)
        {
            OkBtn.onClick.RemoveAllListeners();
            OkBtn.onClick.AddListener(() => 
            {
                gameObject.SetActive(false);
                AudioManager.Instance.PlayAudio("s_click");
                // RateLuck is initialised before it is activated, so its Start finds the reward
                // count that InitUI stores.
                RateLuck.InitUI(coinNum, starCount);
                RateLuck.gameObject.SetActive(true);
            });
        }

        StarInit();
    }

    private void StarInit()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // A button without a StarUI gets no listener and is not reset.
            StarUI starUI = stars[i].GetComponent<StarUI>();
            if (starUI != null)
            {
                if (starUI.StarImg != null)
                    starUI.StarImg.gameObject.SetActive(false);
                // starUI is declared inside the loop, so each listener reports its own star's ID.
                Button button = stars[i];
                if (button == null)
                    continue;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayAudio("s_click");
                    OnClickStar(starUI.StartID);
                    // StartID is zero-based, so the star with ID 2 counts as 3 stars.
                    starCount = starUI.StartID + 1;
                });
            }
        }
    }

    //点亮星星
    public void OnClickStar(int id)
    {

        // Lights stars 0..id and clears the rest; star order in the array must match StartID.
        for (int i = 0; i <= id; i++)
        {
            stars[i].GetComponent<StarUI>().StarImg.gameObject.SetActive(true);
        }

        // With five stars and id 2, this clears indexes 4 and 3.
        for (int i = stars.Length-1; i > id; i--)
        {
            stars[i].GetComponent<StarUI>().StarImg.gameObject.SetActive(false);
        }

        OkBtn.gameObject.SetAct(true);
    }

}
