// Stand-in for the Flurry analytics and advert plug-in (Android). Sessions and logged events are
// recorded in FlurryAndroid.log for a run to read; no advert is ever served, so none of the
// FlurryAndroidManager events is raised here (a test may raise them itself).
using System;
using System.Collections.Generic;

public enum FlurryAdPlacement
{
    FullScreen,
    BannerTop,
    BannerBottom,
    TargetDefined
}

public static class FlurryAndroid
{
    /// <summary>What was called, in order: "start-session &lt;key&gt;", "end-session", "event &lt;name&gt;" ... (not the plug-in's API).</summary>
    public static readonly List<string> log = new List<string>();

    /// <summary>The parameters of each logged event, by event name; the latest call wins (not the plug-in's API).</summary>
    public static readonly Dictionary<string, Dictionary<string, string>> parameters = new Dictionary<string, Dictionary<string, string>>();

    public static void onStartSession(string apiKey, bool logUseOfDeprecatedVersion, bool enableTestAds) { log.Add("start-session " + apiKey); }
    public static void onEndSession() { log.Add("end-session"); }
    public static void logEvent(string eventName) { log.Add("event " + eventName); }
    public static void logEvent(string eventName, bool isTimed) { log.Add((isTimed ? "timed-event " : "event ") + eventName); }

    public static void logEvent(string eventName, Dictionary<string, string> eventParams)
    {
        log.Add("event " + eventName);
        parameters[eventName] = new Dictionary<string, string>(eventParams);
    }

    public static void endTimedEvent(string eventName) { log.Add("end-timed-event " + eventName); }
    public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize) { log.Add("fetch-ad " + adSpace); }
    public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout) { log.Add("display-ad " + adSpace); }
    public static void removeAd(string adSpace) { log.Add("remove-ad " + adSpace); }
}

/// <summary>The plug-in's callbacks; plain delegate fields so that a test can raise them.</summary>
public static class FlurryAndroidManager
{
    public static Action<string> onAdClosedEvent;
    public static Action<string> onApplicationExitEvent;
    public static Action<string> onRenderFailedEvent;
    public static Action<string> spaceDidReceiveAdEvent;
    public static Action<string> spaceDidFailToReceiveAdEvent;
}
