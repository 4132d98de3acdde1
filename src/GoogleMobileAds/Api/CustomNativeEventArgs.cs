using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Summary:
    //     Custom Native Ad Event Args.
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// The custom template ad that raised the event.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
