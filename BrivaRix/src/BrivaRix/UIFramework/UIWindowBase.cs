using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面基类，由 HiUIManager 打开、刷新和关闭
    /// </summary>
    public class UIWindowBase : MonoBehaviour
    {
        /// <summary>
        /// The highest sorting order this window may use; set before UIInit.
        /// </summary>
        public int MaxSortingOrder { get; set; }

        public UIType UIType { get; internal set; }

        public virtual void UIInit()
        {
        }

        public virtual void UIInit(IUIData data)
        {
        }

        public virtual void UIDataChanged(IUIData data)
        {
        }

        public virtual void UIReActive()
        {
        }

        public virtual void ShowBanner(BannerType bannerType, float bannerHeight)
        {
        }

        public virtual void CloseBanner()
        {
        }

        public virtual void Closed()
        {
        }
    }
}
