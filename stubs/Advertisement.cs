// Stand-in for Unity Ads (UnityEngine.Advertisements): no network; a video ad is ready unless a caller says not.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready = true;

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            Console.WriteLine("ad: video ad shown");
        }
    }
}
