/*
 * Window that waits on a restore request and then shows a success or failure panel. UIInit gives
 * the child Loading component its actions and then activates it, which starts the restore, and
 * each action swaps which of the three panels is active. Either OK button plays a click and calls
 * HiUIManager.Close.
 */
using BrivaRix.HiGame.View;
using BrivaRix.UIFramework;
using HiGameDLL.UI;
using HiStudioGames.IAP;

using UnityEngine;
using UnityEngine.UI;

public class WaitUI : UIWindowBase {
    [SerializeField]
    private GameObject LoadingObj;

    [SerializeField]
    private GameObject LoadingFailedObj;

    [SerializeField]
    private GameObject LoadingSuccessObj;

    [SerializeField]
    private Button FailedOkBtn;
    [SerializeField]
    private Button SuccessOkBtn;

    private WaitUIData currentUiData;

    // Use this for initialization
    void Start () {
        if (SuccessOkBtn != null) {
            SuccessOkBtn.onClick.AddListener(() => {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }

        if (FailedOkBtn != null) {
            FailedOkBtn.onClick.AddListener(() => {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }


    }

    public override void UIInit()
    {
        Loading loading = LoadingObj.GetComponent<Loading>();
        // The actions are assigned before LoadingObj is activated, since activation is what starts
        // the restore in Loading.
        loading.SuccessAction = () =>
        {
                
                LoadingObj.SetActive(false);
                LoadingFailedObj.SetActive(false);
                LoadingSuccessObj.SetActive(true);
        };
        loading.FailAction = () =>
             {
 
                LoadingObj.SetActive(false);
                LoadingFailedObj.SetActive(true);
                LoadingSuccessObj.SetActive(false);                
             };

        // Loading routes a Nothing result to FailAction rather than to this action.
        loading.NothingAction = () =>
        {
            MonoSingleton<GameViewController>.Instance.Close("WaitUI");        
        };
        
        // If LoadingObj is already active, SetActive(true) does not raise OnEnable again, so no
        // new restore starts.
        LoadingObj.SetActive(true);
        LoadingFailedObj.SetActive(false);
        LoadingSuccessObj.SetActive(false);
    }
}
