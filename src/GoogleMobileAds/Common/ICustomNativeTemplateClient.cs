using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // ICustomNativeTemplateClient is an client interface for NativeCustomTemplateAd.
    public interface ICustomNativeTemplateClient
    {
        // Returns the CustomTemplateAd ID.
        String GetTemplateId();

        // Returns the byte[] for image asset identified by key.
        byte[] GetImageByteArray(string key);

        // Returns a list of the available asset names.
        List<string> GetAvailableAssetNames();

        // Returns the string asset identified by key.
        string GetText(string key);

        // Performs the click action of the asset identified by key.
        void PerformClick(string assetName);

        /// <summary>
        /// Takes no asset key, so it covers the whole ad, unlike PerformClick, which targets one
        /// asset.
        /// </summary>
        void RecordImpression();
    }
}
