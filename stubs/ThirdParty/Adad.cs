// Stand-in for the Adad banner-ad plugin (AdadPlugin and AdListener): no ads here; the plugin only keeps
// whether banners are on and the listener it was given.
using UnityEngine;

public class AdadPlugin : MonoBehaviour
{
    public bool BannerAdsEnabled;
    public AdListener BannerListener;

    public void EnableBannerAds()
    {
        BannerAdsEnabled = true;
    }

    public void DisableBannerAds()
    {
        BannerAdsEnabled = false;
    }

    public void CreateBannerAds(AdListener listener)
    {
        BannerListener = listener;
    }
}

public class AdListener
{
}
