// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the one type that the game
// names. The ads themselves go through AdMediator.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
