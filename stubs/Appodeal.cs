/*
 * Stand-in for the Appodeal ad SDK (an ad service, not rebuilt): the calls AdManager makes. Ads
 * of the types given to initialize count as loaded; a banner keeps its shown state; a shown
 * non-skippable video plays to the end at once and reports through the listener, then reloads.
 */
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int NON_SKIPPABLE_VIDEO = 128;

        static int loadedTypes;
        static INonSkippableVideoAdListener videoListener;

        public static bool BannerShown { get; private set; }

        static Appodeal()
        {
            Engine.Resetting += () =>
            {
                loadedTypes = 0;
                BannerShown = false;
            };
        }

        public static void initialize(string appKey, int adTypes)
        {
            loadedTypes = adTypes;
            if (videoListener != null && isLoaded(NON_SKIPPABLE_VIDEO)) videoListener.onNonSkippableVideoLoaded();
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            videoListener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            return (loadedTypes & adTypes) != 0;
        }

        public static bool show(int adTypes)
        {
            if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0)
            {
                BannerShown = isLoaded(BANNER);
                return BannerShown;
            }
            if (!isLoaded(adTypes)) return false;
            if (adTypes == NON_SKIPPABLE_VIDEO && videoListener != null)
            {
                videoListener.onNonSkippableVideoShown();
                videoListener.onNonSkippableVideoFinished();
                videoListener.onNonSkippableVideoClosed(true);
                videoListener.onNonSkippableVideoLoaded();
            }
            return true;
        }

        public static void hide(int adTypes)
        {
            BannerShown = false;
        }
    }
}
