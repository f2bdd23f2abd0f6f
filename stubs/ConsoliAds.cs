// Stand-in for the ConsoliAds ad SDK (not the SDK): it shows no ad and only logs the call.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public void ShowBanner(int sceneIndex) { Debug.Log("ConsoliAds ShowBanner " + sceneIndex); }
    public void ShowInterstitial(int sceneIndex) { Debug.Log("ConsoliAds ShowInterstitial " + sceneIndex); }
    public void HideBanner() { Debug.Log("ConsoliAds HideBanner"); }
}
