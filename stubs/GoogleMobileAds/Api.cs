// Stand-in for the Google Mobile Ads SDK (an ad service is not rebuilt): the request, event
// argument, banner and interstitial types that IAdLoaderClient and AdMobManager use. An ad loads
// at once; showing and hiding print a line.
using System;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder { public AdRequest Build() => new(); }
}

public class AdFailedToLoadEventArgs : EventArgs { }

public class CustomNativeEventArgs : EventArgs { }

public class AdSize
{
    private readonly string name;
    private AdSize(string name) => this.name = name;
    public static readonly AdSize Banner = new("banner"), MediumRectangle = new("medium rectangle");
    public override string ToString() => name;
}

public enum AdPosition { Bottom, Center }

public class BannerView
{
    private readonly string description;
    private bool loaded;
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) => description = $"{adSize} at {position}";
    public void LoadAd(AdRequest request) => loaded = true;
    public void Show() => Console.WriteLine($"[ad] {description} {(loaded ? "shown" : "not loaded")}");
    public void Hide() => Console.WriteLine($"[ad] {description} hidden");
}

public class InterstitialAd
{
    private bool loaded;
    public InterstitialAd(string adUnitId) { }
    public void LoadAd(AdRequest request) => loaded = true;
    public bool IsLoaded() => loaded;
    public void Show() => Console.WriteLine("[ad] interstitial shown");
}
