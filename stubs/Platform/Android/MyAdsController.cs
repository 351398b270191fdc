// Stand-in for the Android ad plugin: prints each call and answers the GalriTraUtils object through
// UnitySendMessage, as the plugin does when an ad loads, rewards or closes.
using System;

namespace UnityEngine.Android
{
    internal class MyAdsController
    {
        private const string Receiver = "GalriTraUtils";
        private bool bannerMade;

        public void initVideoReward(string adUnitId, Activity activity)
        {
            Print("initVideoReward " + adUnitId);
            Answer("OnVideoLoaded");
        }

        public void initAds(string adUnitId, Activity activity)
        {
            Print("initAds " + adUnitId);
            Answer("HandleInterstitialLoaded");
        }

        public void initBanner(string adUnitId, Activity activity, bool isTop)
        {
            bannerMade = true;
            Print("initBanner: banner made at the " + (isTop ? "top" : "bottom"));
        }

        public void showBanner(Activity activity)
        {
            Print(bannerMade ? "showBanner: banner shown" : "showBanner: no banner to show");
        }

        public void hideBanner(Activity activity)
        {
            Print("hideBanner: banner hidden");
        }

        public void showInterstitial(Activity activity)
        {
            Print("showInterstitial");
            Answer("HandleIntersClosed");
            Answer("HandleInterstitialLoaded");
        }

        public void showVideoReward(Activity activity, int type)
        {
            Print("showVideoReward " + type);
            Answer("OnVideoRewarded");
            Answer("OnVideoClosed");
            Answer("OnVideoLoaded");
        }

        private static void Print(string call)
        {
            Console.WriteLine("Ads: " + call);
        }

        private static void Answer(string methodName)
        {
            UnityPlayer.UnitySendMessage(Receiver, methodName, "");
        }
    }
}
