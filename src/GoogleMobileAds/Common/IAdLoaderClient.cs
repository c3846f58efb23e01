using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // An internal interface shared between platforms for communicating ad loading events.
    public interface IAdLoaderClient
    {
        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a third-party network has successfully returned a template based ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Begins loading ads.
        void LoadAd(AdRequest request);
    }
}
