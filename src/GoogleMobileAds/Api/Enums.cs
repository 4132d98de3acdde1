using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum for ad properties.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default Gender value.
        /// </summary>
        Unknown,
        Male,
        Female,
    }

    /// <summary>
    /// Enum for native ad type.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
