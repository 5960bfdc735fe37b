/*
 * Keeps one Ad instance reachable through the static script property, hooks banner and
 * interstitial event handlers (both empty) and starts the ad service in Awake. It then shows
 * interstitials at most once per DELAY units of MyVariables.currentTimeUnscaled.
 */
using UnityEngine;
using admob;
using UnityEngine.UI;

public class Ad : MonoBehaviour
{
    const int DELAY = 300;
    public string idBanner;
    public string idInterstitial;
    float timer = DELAY;
    public static Ad script { get; set; }

    void Awake()
    {
        script = this;
        Admob.Instance().bannerEventHandler += onBannerEvent;
        Admob.Instance().interstitialEventHandler += onInterstitialEvent;
        Admob.Instance().initAdmob(idBanner, idInterstitial);
    }
    public void ShowInterstitial()
    {
        // Requests are ignored until the cool-down stored in timer passes. timer starts at DELAY,
        // so the first ad can show only once currentTimeUnscaled reaches 300.
        if (timer > MyVariables.currentTimeUnscaled)
        {
            return;
        }
        Admob ad = Admob.Instance();
        if (ad.isInterstitialReady())
        {
            timer = MyVariables.currentTimeUnscaled + DELAY;
            ad.showInterstitial();
        }
        else
        {
            // When no interstitial is ready, a load is requested and the cool-down stays as it is,
            // so a later call may show it.
            ad.loadInterstitial();
        }
    }
    void onInterstitialEvent(string eventName, string msg)
    {
    }
    void onBannerEvent(string eventName, string msg)
    {
    }
}
