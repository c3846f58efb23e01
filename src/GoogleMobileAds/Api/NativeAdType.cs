/*
 * Declares one native ad type, CustomTemplate, at value zero.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
