// Stand-in for the Google Mobile Ads SDK's load-failure event arguments.
using System;

namespace GoogleMobileAds.Api{
    public class AdFailedToLoadEventArgs : EventArgs{
        public string Message { get; set; }

    }
}
