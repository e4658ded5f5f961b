// Stand-in for the two ad networks, Unity Ads (UnityEngine.Advertisements) and Vungle: only the
// members that ADManager calls. Whether a network has an ad ready is this stand-in's state, set by
// the host or a test; showing a ready ad runs the callbacks and events that the network would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The placements that have an ad loaded.</summary>
        public static readonly HashSet<string> readyPlacements = new HashSet<string>();
        /// <summary>The placements shown, in order.</summary>
        public static readonly List<string> shown = new List<string>();

        public static bool IsReady(string placementId) => readyPlacements.Contains(placementId);

        /// <summary>A ready ad plays to its end; one that is not ready fails.</summary>
        public static void Show(string placementId, ShowOptions options = null)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (result == ShowResult.Finished) shown.Add(placementId);
            options?.resultCallback?.Invoke(result);
        }
    }
}

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
}

public static class Vungle
{
    public static Action onAdStartedEvent;
    public static Action<AdFinishedEventArgs> onAdFinishedEvent;
    /// <summary>Whether the network has an ad loaded.</summary>
    public static bool adReady;
    /// <summary>The app ID that init chose for this platform; null before init.</summary>
    public static string appId;
    /// <summary>The options of each ad played, in order.</summary>
    public static readonly List<Dictionary<string, object>> played = new List<Dictionary<string, object>>();
    const double adSeconds = 15;

    public static void init(string androidAppId, string iosAppId, string windowsAppId) =>
        appId = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? iosAppId : androidAppId;

    public static bool isAdvertAvailable() => appId != null && adReady;

    /// <summary>Plays a ready ad to its end: the start event, then the finish event.</summary>
    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!isAdvertAvailable()) return;

        played.Add(options);
        onAdStartedEvent?.Invoke();
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = adSeconds, TotalDuration = adSeconds });
    }
}
