/*
 * Wires two buttons: contact calls the controller's ContactUs, close calls HiUIManager.Close; both
 * play the click sound first.
 */
using DG.Tweening;
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class RateFeedback : MonoBehaviour
{
    [SerializeField]
    private Button ContactUsBtn;
    [SerializeField]
    private Button CloseBtn;

    // Use this for initialization
    void Start()
    {
        ContactUsBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.ContactUs();
        });
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            HiUIManager.Instance.Close();
        });
    }
}
