// Stand-in for Unity Ads (UnityEngine.Advertisements), written for this build: no ad service is
// contacted. The host chooses whether an ad is ready (Ready) and what a shown ad reports
// (NextResult); Show reports it to the callback at once (Failed when no ad is ready).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Host settings: ready by default, so a plain run shows the ad and finishes it.
        public static bool Ready = true;
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return Ready;
        }

        public static bool IsReady(string placementId)
        {
            return Ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            // An ad that is not ready cannot be shown and reports Failed.
            if (showOptions.resultCallback != null)
                showOptions.resultCallback(Ready ? NextResult : ShowResult.Failed);
        }
    }
}
