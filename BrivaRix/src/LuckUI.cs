/*
 * Coin reward window. Start wires the close button to play a click and close the window through
 * HiUIManager, while the OK button only plays the click. UIInit and UIDataChanged write the award
 * amount and a message built from it.
 */
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class LuckUI : UIWindowBase
{
   
    [SerializeField] private Text AwardNumText;

    [SerializeField] private Text DexcribeText;
    
    [SerializeField] private Button OkBtn;
    
    [SerializeField] private Button CloseBtn;
    
    private LuckUIData currentUIData;

	void Start ()
	{
	    if (CloseBtn != null)
	    {
	        CloseBtn.onClick.AddListener(() =>
	        {
	            AudioManager.Instance.PlayAudio("s_click");
	            HiUIManager.Instance.Close();
	        });
	    }
	    if (OkBtn == null) return;
	    OkBtn.onClick.AddListener(() =>
	    {
	        AudioManager.Instance.PlayAudio("s_click");
            
	    });
	}

    public override void UIInit(IUIData data)
    {
        // A data object of another type makes this cast throw; a null passes through the cast and
        // is logged.
        LuckUIData luckUIData = (LuckUIData)data;
        if (luckUIData == null)
        {
            Debug.LogError(" LuckUIData is Null");
            return;
        }
        // An award of zero leaves both texts as they were.
        if (luckUIData.AwardNum!=0)
        {
            AwardNumText.text = luckUIData.AwardNum.ToString();
            DexcribeText.text = string.Format("Here are {0} coins!\nEnjoy your play!",luckUIData.AwardNum);
        }
        currentUIData = luckUIData;
    }

    public override void UIDataChanged(IUIData data)
    {
        LuckUIData luckUIData = (LuckUIData)data;
        if (luckUIData.AwardNum != 0)
        {
            AwardNumText.text = luckUIData.AwardNum.ToString();
            DexcribeText.text = string.Format("Here are {0} coins!\nEnjoy your play!", luckUIData.AwardNum);
        }

    }
}
