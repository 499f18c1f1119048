/*
 * Small ad-choices window. One button closes it, and the two other buttons play the click sound
 * and open two fixed external web pages in the system browser through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.UIFramework;

public class OprStrpoUI : UIWindowBase
{

    [SerializeField]
    private Button ClostBtn;
    [SerializeField]
    private Button YourAdChoicesBtn;
    [SerializeField]
    private Button NetWorkBtn;


    // Use this for initialization
    private void Start()
    {
        // A missing button reference is skipped, leaving that button without a handler.
        if (ClostBtn != null)
        {
            ClostBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close();
            });

        }
        if (YourAdChoicesBtn != null)
        {
            YourAdChoicesBtn.onClick.AddListener(() =>
            {
                Debug.Log("======YourAdChoicesBtn");
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                ClickOpenURL_youradchoices();
            });
        }
        if (NetWorkBtn != null)
        {
            NetWorkBtn.onClick.AddListener(() =>
            {
                Debug.Log("======NetWorkBtn");
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                ClickOpenURL_networkadvertising();
            });
        }
    }
    /// <summary>
    /// Being public, it can also be called from other code or set as a button's UnityEvent target;
    /// each call hands the page to the system browser.
    /// </summary>
    public void ClickOpenURL_youradchoices()
    {
        Application.OpenURL("http://www.youradchoices.com");
    }
    public void ClickOpenURL_networkadvertising()
    {
        Application.OpenURL("http://www.networkadvertising.org");
    }

}
