// Stand-in for the Unity Ads SDK: UnityEngine.Advertisements (Advertisement, ShowOptions,
// ShowResult) and UnityEngine.Monetization, its other entry point. No ad is played; each
// show prints one line and reports Finished while online, Failed while offline.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool initialized;

        private static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Initialize(string gameId, bool testMode)
        {
            // Callers retry until an ad is ready, so only the first call prints.
            if (initialized) return;
            initialized = true;
            Debug.Log("Unity Ads: initialised (game " + gameId + ", test mode " + testMode + ")");
        }

        public static bool IsReady(string placementId) => initialized && Online;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (Online)
            {
                result = ShowResult.Finished;
                Debug.Log("Unity Ads: showed ad " + placementId);
            }
            else
            {
                result = ShowResult.Failed;
                Debug.Log("Unity Ads: ad " + placementId + " failed to show (no network)");
            }
            options?.resultCallback?.Invoke(result);
        }

        public static void Reset() => initialized = false;
    }
}

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        /// <summary>True: the host plays the part of an Android device.</summary>
        public static bool isSupported => true;

        /// <summary>Initialises the same Unity Ads stand-in as Advertisement.Initialize.</summary>
        public static void Initialize(string gameId, bool testMode)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(gameId, testMode);
        }
    }
}
