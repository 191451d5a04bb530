// Stand-in for the Google Mobile Ad plug-in's GoogleMobileAd: no network; an interstitial ad is loaded, then shown once.
using System;

public static class GoogleMobileAd
{
    private static bool loaded;

    public static void LoadInterstitialAd()
    {
        loaded = true;
        Console.WriteLine("ad: interstitial ad loaded");
    }

    public static void ShowInterstitialAd()
    {
        if (loaded)
        {
            loaded = false;
            Console.WriteLine("ad: interstitial ad shown");
        }
    }
}
