using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner and interstitial ads, kept across scene loads. Each banner type is created and loaded
/// once, on first show.
/// </summary>
public class AdMobManager : Singleton<AdMobManager>
{
    public enum BannerType
    {
        FOOTER,
        GAMEOVER_RECTANGLE,
        TAP_RECTANGLE,
        CLEAR_RECTANGLE
    }

    public string BannerUnitId;
    public string InterstitialUnitId;
    private Dictionary<BannerType, BannerView> Banners = new Dictionary<BannerType, BannerView>();
    private InterstitialAd Interstitial;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        LoadInterstitial();
    }

    /// <summary>
    /// FOOTER is a standard banner at the bottom; the rectangles are medium rectangles in the centre.
    /// </summary>
    public void ShowBanner(BannerType type)
    {
        if(!Banners.ContainsKey(type))
        {
            if(type == BannerType.FOOTER)
            {
                Banners[type] = new BannerView(BannerUnitId, AdSize.Banner, AdPosition.Bottom);
            }
            else
            {
                Banners[type] = new BannerView(BannerUnitId, AdSize.MediumRectangle, AdPosition.Center);
            }
            Banners[type].LoadAd(new AdRequest.Builder().Build());
        }
        Banners[type].Show();
    }

    public void HideBanner(BannerType type)
    {
        if(Banners.ContainsKey(type))
        {
            Banners[type].Hide();
        }
    }

    /// <summary>
    /// Shows the loaded interstitial and loads the next.
    /// </summary>
    public void ShowInterstitial()
    {
        if(Interstitial.IsLoaded())
        {
            Interstitial.Show();
        }
        LoadInterstitial();
    }

    private void LoadInterstitial()
    {
        Interstitial = new InterstitialAd(InterstitialUnitId);
        Interstitial.LoadAd(new AdRequest.Builder().Build());
    }
}
