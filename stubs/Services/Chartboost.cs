// Stand-in for the Chartboost SDK (namespace ChartboostSDK). The SDK starts itself with the
// app, so it counts as initialised whenever the network is reachable.
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        private readonly string name;

        private CBLocation(string name) => this.name = name;

        public override string ToString() => name;
    }

    public static class Chartboost
    {
        private static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

        public static bool isInitialized() => Online;

        /// <summary>Caching has nothing to fetch here, so it does nothing.</summary>
        public static void cacheInterstitial(CBLocation location) { }

        public static void showInterstitial(CBLocation location)
        {
            if (Online) Debug.Log("Chartboost: showed interstitial at " + location);
            else Debug.Log("Chartboost: interstitial at " + location + " failed to show (no network)");
        }
    }
}
