/*
 * First GDPR consent page. Accepting turns the GDPR flag off, closes the window and logs a
 * positive answer for page 1. Declining turns the flag on and opens HelpSupportUI on top without
 * closing this window. It logs that page 2 was shown and that page 1 was answered no, leaving the
 * final choice to the second page.
 */
using UnityEngine;
using BrivaRix.UIFramework;
using UnityEngine.UI;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Data;
using BrivaRix.Analytics;
public class YourHelpIsNeededUI : UIWindowBase
{
    [SerializeField]
    private Button AcceptBtn;
    [SerializeField]
    private Button NoSupportBtn;
    // Use this for initialization
    private void Start()
    {
        if (AcceptBtn != null)
        {
            AcceptBtn.onClick.AddListener(() =>
            {
                Debug.Log("AcceptBtn");
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                GameViewController.Instance.SetGdprOpen(false);
                HiUIManager.Instance.Close();
                GTAController.GTAGDPRPageAnswer(1, true);
            });
        }
        if (NoSupportBtn != null)
        {
            NoSupportBtn.onClick.AddListener(() =>
            {
                Debug.Log("NoSupportBtn");
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                // This window stays open under HelpSupportUI, whose own buttons set the flag
                // again.
                GameViewController.Instance.SetGdprOpen(true);
                GameViewController.Instance.Show("HelpSupportUI");
                GTAController.GTAGDPRPageShow(2);
                GTAController.GTAGDPRPageAnswer(1, false);
            });
        }
    }

}
