using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform bridge for a loaded custom native ad. Names from GetAvailableAssetNames are the
    /// keys for GetText and GetImageByteArray.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the template ID of the CustomNativeTemplateAd.
        string GetTemplateId();

        // Gets the image as a byte array for the asset with key.
        byte[] GetImageByteArray(string key);

        // Gets the list of available asset keys.
        List<string> GetAvailableAssetNames();

        // Get the string value of an asset.
        string GetText(string key);

        // Signals that a click occurred for the asset with the given name.
        void PerformClick(string assetName);

        // Signals that an impression occurred for the CustomNativeTemplateAd.
        void RecordImpression();
    }
}
