/*
 * Banner, interstitial and rewarded non-skippable video through the Appodeal SDK. PlayVideo
 * reports onSuccess when the video finishes, NotSuccess when it is closed before the end and
 * NotAvailable when no video is loaded.
 */
using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdManager : Service<AdManager>, INonSkippableVideoAdListener
{
    // The real app key is set in the store build, never in the source.
    const string AppKey = "";

    Action onVideoSuccess;
    Action<VideoErrorType> onVideoError;

    public void Init()
    {
        Appodeal.setNonSkippableVideoCallbacks(this);
        Appodeal.initialize(AppKey, Appodeal.BANNER | Appodeal.INTERSTITIAL | Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void ShowBanner()
    {
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public void HideBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }

    public void ShowInterstitial()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public bool IsVideoAvailable()
    {
        return Appodeal.isLoaded(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void PlayVideo(Action onSuccess, Action<VideoErrorType> onError)
    {
        if (!IsVideoAvailable())
        {
            onError(VideoErrorType.NotAvailable);
            return;
        }
        onVideoSuccess = onSuccess;
        onVideoError = onError;
        Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void onNonSkippableVideoLoaded()
    {
    }

    public void onNonSkippableVideoFailedToLoad()
    {
    }

    public void onNonSkippableVideoShown()
    {
    }

    public void onNonSkippableVideoFinished()
    {
        var callback = onVideoSuccess;
        onVideoSuccess = null;
        onVideoError = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void onNonSkippableVideoClosed(bool finished)
    {
        var callback = onVideoError;
        onVideoSuccess = null;
        onVideoError = null;
        if (!finished && callback != null)
        {
            callback(VideoErrorType.NotSuccess);
        }
    }
}
