using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    // Summary:
    //     Event args passed when an ad request has failed to load.
    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        // Summary:
        //     Message indicating the cause of the failed ad request.
        public string Message { get; set; }
    }
}
