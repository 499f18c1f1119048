/*
 * A pop-in effect for a UI panel. Each time the object is enabled, it starts at zero scale and
 * full transparency and fades in over 0.4 s. Meanwhile it scales to 1.1 in 0.25 s, then settles to
 * 1 in 0.15 s, so the overshoot ends at 0.4 s along with the fade.
 */
using DG.Tweening;
using UnityEngine;


public class UIAnimation : MonoBehaviour
{

    /// <summary>
    /// UIPanel
    /// </summary>
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Adding a CanvasGroup when none exists gives OnEnable's fade a target.
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        //设置初始动画状态  
        InitPanel();
        //开启动画  
        StartAnimation();
    }

    /// <summary>
    /// 设置Panel初始状态
    /// </summary>
    private void InitPanel()
    {
        transform.localScale = Vector3.zero;
        canvasGroup.alpha = 0.0f;
    }

    /// <summary>
    /// 渐变和比例缩放动画
    /// </summary>
    private void StartAnimation()
    {
        canvasGroup.DOFade(1.0f, 0.4f);
        transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.25f)
            .OnComplete(() =>
            {   //buffer动画（当次动画做完，做缓冲动画）  
                transform.DOScale(Vector3.one, 0.15f);
            });
    }


}
