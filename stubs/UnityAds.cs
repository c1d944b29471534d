// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. The rewarded video is
// always ready, and its result comes back on the next frame, as a real one comes when the ad closes.
using System;
using System.Collections;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>How the next ad ends: the viewer watches it through unless a test says otherwise.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ad] " + placementId);
            Engine.Start(Close(showOptions, NextResult));
        }

        static IEnumerator Close(ShowOptions options, ShowResult result)
        {
            yield return null;
            options.resultCallback?.Invoke(result);
        }
    }
}
