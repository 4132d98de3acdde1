using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Summary:
    //     Event args passed that pertain to reward ads.
    public class Reward : EventArgs
    {
        // Summary:
        //     Reward Item type.
        public string Type { get; set; }
        //
        // Summary:
        //     Reward item amount.
        public double Amount { get; set; }
    }
}
