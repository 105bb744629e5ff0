// Stand-in for the AdMob ads plug-in wrapper: prints what it was asked.
using UnityEngine;

namespace Rooster
{
public class AdmobManager : Singleton<AdmobManager>
{
    public void ShowBanner() { Engine.Log("[Admob] ShowBanner"); }
    public void HideBanner() { Engine.Log("[Admob] HideBanner"); }
    public void RequestInterstitial() { Engine.Log("[Admob] RequestInterstitial"); }
    public void ShowInterstitial() { Engine.Log("[Admob] ShowInterstitial"); }
}
}
