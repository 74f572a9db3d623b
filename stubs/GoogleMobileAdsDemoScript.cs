// Stand-in for the ad network plug-in: no network here. A request loads an ad at once; showing a loaded
// one counts it and answers true. Nothing is paid or earned.
public class GoogleMobileAdsDemoScript
{
    public static readonly GoogleMobileAdsDemoScript _instance = new GoogleMobileAdsDemoScript();

    bool interstitialLoaded, bannerLoaded;
    public int interstitialsShown;
    public bool bannerShown;

    public void RequestInterstitial() => interstitialLoaded = true;
    public void RequestBanner() => bannerLoaded = true;

    public bool ShowInterstitial()
    {
        if (!interstitialLoaded) return false;
        interstitialLoaded = false;
        interstitialsShown++;
        return true;
    }

    public void ShowBanner() => bannerShown |= bannerLoaded;
}
