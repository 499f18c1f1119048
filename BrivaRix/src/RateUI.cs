/*
 * Rating popup window. UIInit hides the listed panels, resets the movable panel, shows RateStar
 * with the reward gold and applies the safe area. Banner calls reset that panel to the origin,
 * then move it down by the banner height for LB or up for RT, so repeated calls don't stack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Analytics;
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.UIFramework;
using BrivaRix.HiGame.View.Data;
using BrivaRix.HiGame.View;


/***
 * 介绍：评级弹窗界面
***/
public class RateUI : UIWindowBase
{
    [SerializeField]
    private GameObject MovePanel;
    [SerializeField]
    private RateStar RateStar;

    [SerializeField]
    private List<GameObject> otherObjects; // 显示星星弹窗界面后 评星界面关闭

    private RateUIData data;

    public override void UIInit(IUIData data)
    {
        // Runs on every reuse, so panels shown by an earlier rating start hidden.
        for (int i = 0; i < otherObjects.Count; i++)
        {
            otherObjects[i].SetAct(false);
        }
        this.data = (RateUIData)data;
        MovePanel.transform.localPosition = Vector3.zero;   // 重复利用UI界面 第二次显示评星弹窗界面 再回弹
        RateStar.gameObject.SetActive(true);
        RateStar.InitUI(((RateUIData)data).RewardGoldNum);
        GameViewController.Instance.UISafeArea(MovePanel.transform);
    }
    
    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        MovePanel.transform.localPosition = Vector3.zero;   // 由于其他界面有偏移 因此强制设置能移动的中心节点坐标为 0，然后位置变换
        switch (bannerType)
        {
            case BannerType.LB:
                MovePanel.transform.localPosition -= new Vector3(0.0f, bannerHeight, 0.0f);
                break;
            case BannerType.RT:
                MovePanel.transform.localPosition += new Vector3(0.0f, bannerHeight, 0.0f);
                break;
            default:
                break;
        }
    }

    public override void CloseBanner()
    {
        MovePanel.transform.localPosition = Vector3.zero;   // 由于其他界面有偏移 back时 强制设置能移动的中心节点坐标为 0，然后位置变换
    }
    /// <summary>
    /// Closes through HiUIManager with the window data looked up under the name RateUI.
    /// </summary>
    public override void Closed()
    {
        HiUIManager.Instance.Close(GameViewController.Instance.GetWindowData("RateUI"));
    }
}
