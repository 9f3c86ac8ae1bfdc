// Stand-in for the ad service (Unity Ads): an ad "plays" as a log line and its result comes on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Tests only: the result of the next ad shown (then Finished again).
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Ads: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Ads: showing " + placementId);
            var go = new GameObject("Advertisement");
            Object.DontDestroyOnLoad(go);
            var ad = go.AddComponent<AdPlayback>();
            ad.result = NextResult;
            ad.callback = showOptions?.resultCallback;
            NextResult = ShowResult.Finished;
        }
    }

    // The playing ad: answers in its first Update, a frame after Show.
    class AdPlayback : MonoBehaviour
    {
        public ShowResult result;
        public Action<ShowResult> callback;

        void Update()
        {
            Destroy(gameObject);
            Debug.Log("Ads: " + result);
            callback?.Invoke(result);
        }
    }
}
