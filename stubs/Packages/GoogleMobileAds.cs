// Stand-in for the Google Mobile Ads types that the vendored interfaces in src/GoogleMobileAds use.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }
}
