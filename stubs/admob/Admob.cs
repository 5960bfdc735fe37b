// Stand-in for the AdMob plug-in: no ads are fetched or drawn; the interstitial's state is kept
// and what would show is printed.
using System;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class Admob
    {
        static Admob instance;
        bool ready;

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;

        public static Admob Instance() => instance ??= new Admob();
        public void initAdmob(string bannerId, string interstitialId)
        {
            ready = false;
            bannerEventHandler?.Invoke("onAdLoaded", bannerId);
        }
        public void loadInterstitial()
        {
            ready = true;
            interstitialEventHandler?.Invoke("onAdLoaded", "interstitial ready");
        }
        public bool isInterstitialReady() => ready;
        public void showInterstitial()
        {
            Console.WriteLine("An interstitial ad shows.");
            ready = false;
        }
    }
}
