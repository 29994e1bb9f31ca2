/*
 * Callback contracts for banner and non-skippable video events and for two permission responses;
 * every member returns void, so a listener only reacts.
 */
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);

        void onBannerFailedToLoad();

        void onBannerShown();

        void onBannerClicked();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();

        void onNonSkippableVideoFailedToLoad();

        void onNonSkippableVideoShown();

        void onNonSkippableVideoFinished();

        void onNonSkippableVideoClosed(bool finished);
    }

    public interface IPermissionGrantedListener
    {
        /// <summary>
        /// Each response carries a plain int result, with no enum to narrow its values.
        /// </summary>
        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }

}
