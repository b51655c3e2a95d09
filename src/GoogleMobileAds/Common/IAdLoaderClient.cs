using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // IAdLoaderClient defines an interface for loading ads.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when loading fails; the other event carries a loaded custom template ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad using the AdRequest.
        void LoadAd(AdRequest request);
    }
}
