/*
 * Second GDPR consent page. Closing the page sets the GDPR flag on and logs a negative answer for
 * page 2. Accepting sets it off and logs a positive one. Both play the click sound and close the
 * window. The details button only opens the privacy policy, so the window stays up for a later
 * choice.
 */
using UnityEngine;
using BrivaRix.UIFramework;
using UnityEngine.UI;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame;
using BrivaRix.Common.Enum;
using BrivaRix.Analytics;
using BrivaRix.Common.Data;
public class HelpSupportUI : UIWindowBase
{
    [SerializeField]
    private Button ClostBtn;
    [SerializeField]
    private Button AcceptBtn;
    [SerializeField]
    private Button DetailsBtn;
    // Use this for initialization
    private void Start()
    {
        if (ClostBtn != null)
        {
            ClostBtn.onClick.AddListener(() =>
            {

                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                // Closing the page counts as declining: it sets the same flag value that the
                // decline path of YourHelpIsNeededUI sets.
                GameViewController.Instance.SetGdprOpen(true);
                HiUIManager.Instance.Close();
                GTAController.GTAGDPRPageAnswer(2, false);
            });
        }

        if (AcceptBtn != null)
        {
            AcceptBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                GameViewController.Instance.SetGdprOpen(false);
                HiUIManager.Instance.Close();
                GTAController.GTAGDPRPageAnswer(2, true);
            });
        }
        if (DetailsBtn != null)
        {
            DetailsBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                GameViewController.Instance.OpenPrivacyPolicyWeb();
            });
        }
    }

    private void Update()
    {

    }
}
