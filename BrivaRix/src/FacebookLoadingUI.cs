/*
 * Runs the Facebook sign-in window. UIInit either shows the logout confirmation, when the passed
 * data says the player is already logged in, or starts a connect through GameViewController. A
 * successful connect may grant the one-time gold reward. It then refreshes StartUI and SettingsUI,
 * closes the window and sends analytics events. A failed connect leaves the window open with the
 * failure panels. The Yes button logs out asynchronously, while the Out and Close buttons simply
 * close the window.
 */
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Common;
using BrivaRix.Common.Data;
using BrivaRix.HiGame;
public class FacebookLoadingUI : UIWindowBase
{
    [SerializeField]
    private GameObject LoadingObj;
    [SerializeField]
    private GameObject LoadingStopUIObj;
    [SerializeField]
    private GameObject LoadingOutUIObj;
    [SerializeField]
    private GameObject LoadingFailedUIObj;
    [SerializeField]
    private GameObject LogOutVerifyUIObj;
    [SerializeField]
    private Button OutButton;
    [SerializeField]
    private Button YesButton;
    [SerializeField]
    private Button CloseButton;
    private FaceBookLoadingUIData currentUiData;
    /// <summary>
    /// Set only inside the connect success callback, just before it is tested together with
    /// HasGetConnectReward.
    /// </summary>
    private bool FBLogin = false;
    // Use this for initialization
    private void Start()
    {
        // Each button reference is optional; a missing one just leaves that action without a
        // handler.
        if (OutButton != null)
        {
            OutButton.onClick.AddListener(() =>
            {
                HiUIManager.Instance.Close();
            });
        }
        if (YesButton != null)
        {
            YesButton.onClick.AddListener(() =>
            {
                // Logout is asynchronous: StartUI and SettingsUI refresh only when LogOutFB calls
                // back, while the window closes immediately without waiting.
                GameViewController.Instance.LogOutFB(() =>
                {
                    GameViewController.Instance.Refresh("StartUI");
                    GameViewController.Instance.Refresh("SettingsUI");
                });
                HiUIManager.Instance.Close();// 退出UI 重新加载StartUi
            });
        }
        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(() =>
            {
                HiUIManager.Instance.Close();
            });
        }
    }

    /// <summary>
    /// Coroutine that must be run with StartCoroutine; after 0.1 seconds it starts a new connect
    /// only if FacebookIsBusing returns true at that moment.
    /// </summary>
    public System.Collections.IEnumerator DelayCall()
    {
        yield return new WaitForSeconds(0.1f);
        if (GameViewController.Instance.FacebookIsBusing())
            LoginFacebook();
    }
    public override void UIInit(IUIData UIData)
    {
        // The cast assumes a FaceBookLoadingUIData; any other IUIData throws InvalidCastException.
        currentUiData = (FaceBookLoadingUIData)UIData;
        LoadingObj.SetActive(false);
        LoadingStopUIObj.SetActive(false);
        LogOutVerifyUIObj.SetActive(false);
        // Already logged in: only the logout confirmation shows and no connect is attempted.
        if (currentUiData.IsFacebookLoggedIn)
        {       
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(false);
            LogOutVerifyUIObj.SetActive(true);
        }
        else
        {
            LoginFacebook();
        }
    }

    private void LoginFacebook()
    {
        // The first lambda handles a successful connect, the second a failed one.
        GameViewController.Instance.ConnectFB(() =>
        {
            FBLogin = true;
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(true);

            LogOutVerifyUIObj.SetActive(false);


            // Item 100001 from the login reward table is granted only while HasGetConnectReward is
            // false; coins fly from this window to the top bar's gold position.
            if (!GameViewController.Instance.HasGetConnectReward()&& FBLogin)
            {
                GameViewController.Instance.AddGlod(base.gameObject.transform, TopTipsUI.Instance.GoldTransform,
                    GameViewController.Instance.GetLoginFacebookReward()[ItemIDType.Item100001] , null);
            }

            GameViewController.Instance.Refresh("StartUI");
            GameViewController.Instance.Refresh("SettingsUI");
            HiUIManager.Instance.Close();
            GTAController.GTACompletedRegistration();
            // Logged with the reward amount whether or not the branch above granted it.
            GTAController.GTAGetGoldEvent(ItemIDType.Item100001.ToString(),
                GameViewController.Instance.GetLoginFacebookReward()[ItemIDType.Item100001] , GTAGoldGetType.Conection);


        }, () =>
        {
            // On failure the window stays open, showing the stop and failed panels.
            LoadingObj.SetActive(false);
            LoadingStopUIObj.SetActive(true);
            LoadingOutUIObj.SetActive(false);
            LoadingFailedUIObj.SetActive(true);
            LogOutVerifyUIObj.SetActive(false);
        });
    }
  
}
