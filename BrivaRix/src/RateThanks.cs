/*
 * Rate calls the controller's GotoRate and closes the window 0.5 s later; close shuts it at once;
 * both play a click.
 */
using DG.Tweening;
using BrivaRix.Analytics;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.HiGame.View;

public class RateThanks : MonoBehaviour
{
    [SerializeField]
    private Button RateBtn;
    [SerializeField]
    private Button CloseBtn;

    // Use this for initialization
    void Start()
    {
        RateBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.GotoRate();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                HiUIManager.Instance.Close();
            });
        });
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            HiUIManager.Instance.Close();
        });
        
    }
}
