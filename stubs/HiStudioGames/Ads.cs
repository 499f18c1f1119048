// Stand-in for the maker's ads SDK (HiStudioGames.Ads): no interstitial is ever ready; a banner is shown or hidden
// when asked and reports its position and height. Each call is logged.
using System;
using UnityEngine;

namespace HiStudioGames.Ads
{
    public enum BannerPosition
    {
        Top,
        Bottom,
        TOP_CENTER = Top,
        BOTTOM_CENTER = Bottom,
    }

    public enum InterstitialStatus
    {
        None,
        Shown,
        Failed,
        NotReady,
    }

    public static class AdsService
    {
        static AdsService()
        {
            FrameRunner.Resetting += () => IsBannerShowing = false;
        }

        public static bool IsBannerShowing { get; private set; }
        public static BannerPosition BannerPosition { get; private set; } = BannerPosition.Bottom;
        public static float BannerHeight => IsBannerShowing ? 100f : 0f;

        public static event Action BannerChanged;

        public static void ShowBanner(BannerPosition position)
        {
            IsBannerShowing = true;
            BannerPosition = position;
            Debug.Log("Ads: banner shown at " + position);
            BannerChanged?.Invoke();
        }

        public static void HideBanner()
        {
            IsBannerShowing = false;
            Debug.Log("Ads: banner hidden");
            BannerChanged?.Invoke();
        }

        public static bool IsInterstitialReady() => false;

        public static void ShowInterstitial(Action<InterstitialStatus> onDone)
        {
            Debug.Log("Ads: no interstitial ready");
            onDone?.Invoke(InterstitialStatus.NotReady);
        }
    }
}
