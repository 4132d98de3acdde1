// Stand-in for the Unity engine: puts the service stand-ins (quality, billing, social, ads) back to their start state.
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static partial void ResetServices()
        {
            QualitySettings.Reset();
            UnityPurchasing.TestPurchasesSucceed = false;
            Social.Active = null;
            Advertisement.Reset();
        }
    }
}
