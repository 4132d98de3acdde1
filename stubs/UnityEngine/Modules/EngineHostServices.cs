// Stand-in for the Unity engine: puts the service stand-ins (quality, billing, social) back to their start state.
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
        }
    }
}
