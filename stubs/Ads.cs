// Stand-ins for two ad services (UnityEngine.Advertisements and GoogleMobileAds), not rebuilt: no ad is
// shown or paid for here.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Console.WriteLine("Advertisement: an ad would show here");
    }
}

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
    }
}
