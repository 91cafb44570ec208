// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ad is fetched or shown;
// once initialized an ad is ready, and Show reports it finished at once.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        internal static bool initialized;

        public static bool isSupported {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode) {
            initialized = true;
        }

        public static bool IsReady() {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions) {
            Debug.Log("Ad shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
