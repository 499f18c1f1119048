/*
 * Loads window prefabs by path, keeps one instance per path, and keeps an ordered list of open
 * windows whose last entry is the top. Show creates or reuses the instance, rearranges the other
 * windows when it is full-screen, moves it to the top and gives it sorting orders from its place
 * in the list. It then runs the window's init callbacks and passes on the current banner. Every
 * close goes through CloseWindow, which hides the window and, if it was on top, wakes the window
 * now beneath it. Banner changes from AdsService are pushed to all open windows.
 */
using System.Collections.Generic;
using HiStudioGames.Ads;
using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面管理：按 WindowData.Path 加载界面放到 UIRoot 下，维护打开顺序。
    /// A full-screen window (UIType.None) closes the pop-ups and hides the other full-screen windows, which come
    /// back when it closes. A closed window is kept hidden and reused by the next Show of its path.
    /// </summary>
    public class HiUIManager : MonoSingleton<HiUIManager>
    {
        private const int SortingStep = 10;

        public Transform UIRoot;

        private readonly Dictionary<string, UIWindowBase> windows = new Dictionary<string, UIWindowBase>();
        private readonly List<UIWindowBase> openWindows = new List<UIWindowBase>();

        private void Awake()
        {
            if (UIRoot == null)
            {
                UIRoot = transform;
            }
            // Removed again in OnDestroy, so the ads event stops calling back into this manager
            // once it is destroyed.
            AdsService.BannerChanged += OnBannerChanged;
        }

        private void OnDestroy()
        {
            AdsService.BannerChanged -= OnBannerChanged;
        }

        /// <summary>
        /// Opens the window on top (or brings it there) and calls UIInit(data) and UIInit() before its Start.
        /// </summary>
        public void Show(WindowData data)
        {
            UIWindowBase window = GetWindow(data.Path);
            if (window == null)
            {
                GameObject prefab = Resources.Load<GameObject>(data.Path);
                if (prefab == null)
                {
                    Debug.LogError("HiUIManager: no window at " + data.Path);
                    return;
                }
                GameObject go = Instantiate(prefab, UIRoot, false);
                go.name = prefab.name;
                window = go.GetComponent<UIWindowBase>();
                windows[data.Path] = window;
            }
            if (data.UIType == UIType.None)
            {
                // OpenWindows returns a copy, so CloseWindow can shrink openWindows while this
                // loop runs. Full-screen windows are only hidden and stay in the list, so they
                // come back when this one closes.
                foreach (UIWindowBase other in OpenWindows)
                {
                    if (other == window)
                    {
                        continue;
                    }
                    if (other.UIType == UIType.None)
                    {
                        other.gameObject.SetActive(false);
                    }
                    else
                    {
                        // reactivate is false so the window underneath is not woken while the new
                        // full-screen window is opening.
                        CloseWindow(other, false);
                    }
                }
            }
            // Removing before adding moves a window that is already open to the top without
            // listing it twice.
            openWindows.Remove(window);
            openWindows.Add(window);
            window.UIType = data.UIType;
            window.transform.SetAsLastSibling();
            // Sorting grows with stack depth: the third open window gets MaxSortingOrder 30 and
            // its canvas order 25, leaving orders 26 to 30 for its own layers. Numbers are
            // recomputed only on Show, so they can repeat after closes.
            window.MaxSortingOrder = openWindows.Count * SortingStep;
            Canvas canvas = window.GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.overrideSorting = true;
                canvas.sortingOrder = window.MaxSortingOrder - SortingStep / 2;
            }
            if (!window.gameObject.activeSelf)
            {
                window.gameObject.SetActive(true);
            }
            window.UIInit(data.UIData);
            window.UIInit();
            // A window opened while a banner is already up gets it here, because OnBannerChanged
            // only reaches windows open when the banner changes.
            if (AdsService.IsBannerShowing)
            {
                window.ShowBanner(ToBannerType(AdsService.BannerPosition), AdsService.BannerHeight);
            }
        }

        /// <summary>
        /// Hands new data to the window if it is open; does nothing otherwise.
        /// </summary>
        public void Refresh(WindowData data)
        {
            UIWindowBase window = GetWindow(data.Path);
            if (window != null && openWindows.Contains(window))
            {
                window.UIDataChanged(data.UIData);
            }
        }

        /// <summary>
        /// Closes the top window if it is a pop-up; a full-screen window stays.
        /// </summary>
        public void Close()
        {
            if (openWindows.Count > 0)
            {
                UIWindowBase top = openWindows[openWindows.Count - 1];
                // A full-screen window is never closed this way; Close(WindowData) closes one by
                // path.
                if (top.UIType != UIType.None)
                {
                    CloseWindow(top);
                }
            }
        }

        public void Close(WindowData data)
        {
            UIWindowBase window = GetWindow(data.Path);
            if (window != null && openWindows.Contains(window))
            {
                CloseWindow(window);
            }
        }

        /// <summary>
        /// The open windows, bottom first.
        /// </summary>
        public List<UIWindowBase> OpenWindows
        {
            get
            {
                // Destroyed windows compare equal to null in Unity and are dropped before the copy
                // is made.
                openWindows.RemoveAll(w => w == null);
                return new List<UIWindowBase>(openWindows);
            }
        }

        private UIWindowBase GetWindow(string path)
        {
            UIWindowBase window;
            // A cached window that was destroyed is forgotten, so Show loads a new instance.
            if (windows.TryGetValue(path, out window) && window == null)
            {
                windows.Remove(path);
                openWindows.Remove(window);
                window = null;
            }
            return window;
        }

        private void CloseWindow(UIWindowBase window, bool reactivate = true)
        {
            // Taken off the list first, so a Close called again from Closed finds nothing to do.
            bool wasTop = openWindows.Count > 0 && openWindows[openWindows.Count - 1] == window;
            openWindows.Remove(window);
            window.Closed();
            // Closed may destroy the window, so it is checked again before hiding it.
            if (window != null)
            {
                window.gameObject.SetActive(false);
            }
            openWindows.RemoveAll(w => w == null);
            // Only closing the top window wakes the next one. It is activated because a
            // full-screen Show may have hidden it, and UIReActive tells it that it is on top
            // again.
            if (reactivate && wasTop && openWindows.Count > 0)
            {
                UIWindowBase top = openWindows[openWindows.Count - 1];
                top.gameObject.SetActive(true);
                top.UIReActive();
            }
        }

        private void OnBannerChanged()
        {
            foreach (UIWindowBase window in OpenWindows)
            {
                if (AdsService.IsBannerShowing)
                {
                    window.ShowBanner(ToBannerType(AdsService.BannerPosition), AdsService.BannerHeight);
                }
                else
                {
                    window.CloseBanner();
                }
            }
        }

        private static BannerType ToBannerType(BannerPosition position)
        {
            // Every position other than Top maps to Bottom.
            return position == BannerPosition.Top ? BannerType.Top : BannerType.Bottom;
        }
    }
}
