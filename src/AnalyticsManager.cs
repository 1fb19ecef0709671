/*
 * Wraps the FlurryAndroid plugin for analytics sessions, event logging and a single splash advert.
 * Start opens the session once, and every logging method drops events silently until then. The
 * advert flow spans several calls. ShowAdvert requests an ad and sets the shown and loading flags.
 * The ad-received event displays the ad only if both flags are still set. The dismiss, exit and
 * failure events then report the outcome once through the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Key and value pair that becomes one string parameter of an event, with the value converted
	/// through ToString.
	/// </summary>
	public class LoggableData<TVal>
	{
		public string key;
		public TVal val;
		
		public LoggableData(string dataKey, TVal dataValue)
		{
			key = dataKey;
			val = dataValue;
		}
	}
	
	public class EndLevelLogData
	{
		public string m_levelName;
		public float m_duration;
		public bool m_exitedLevel;
		public bool m_hasBiomassLarvae;
		public bool m_hasBugEggsLarvae;
		public bool m_playerReceivedTimeLarvae;
		public bool m_playerReceivedBiomassLarvae;
		public bool m_playerReceivedBuggEggsLarvae;
	}
	
	public string m_analyticsKey;
	
	public void PlayLevelEvent(string levelName, bool restart)
	{
		// For level "1" with restart true, this logs the event "Level_1_Play" with Type
		// "Restarted".
		string levelActionName = "Level_" + levelName + "_Play";
		LogEventWithData(levelActionName, "Type", restart ? "Restarted" : "Started");
	}

	public void EndLevelEvent(EndLevelLogData endLevelData)
	{
		// Every key must be distinct, because LogEventWithMultipleData adds the keys to a
		// Dictionary.
		string levelActionName = "Level_" + endLevelData.m_levelName + "_End";
		LogEventWithMultipleData<string>(levelActionName, new LoggableData<string>[]{	new LoggableData<string>("Duration",  endLevelData.m_duration.ToString()),
																					new LoggableData<string>("Type", endLevelData.m_exitedLevel? "Exited" : "Completed"),
																					new LoggableData<string>("Collected Time Larvae",  endLevelData.m_playerReceivedTimeLarvae ? "Yes" : "No"),
																					new LoggableData<string>("Collected Biomass Larvae",  endLevelData.m_playerReceivedBiomassLarvae ? "Yes" : "No"),
																					new LoggableData<string>("Collected Bug Egg Larvae",  endLevelData.m_playerReceivedBuggEggsLarvae ? "Yes" : "No")
																				});
	}
	
	public void UnlockedAchievementEvent(string achievementName, bool authenticatedUser)
	{
		LogEventWithMultipleData<string>("Achievement Received", new LoggableData<string>[]{	new LoggableData <string>("Name", achievementName),
																								new LoggableData <string>("Player Logged In",  authenticatedUser ? "Yes" : "No")});
	}
	
	public void UpgradeWeaponEvent(bool swatter, int mark)
	{
		LogEventWithMultipleData<string>("Weapon Upgraded", new LoggableData<string>[]{	new LoggableData <string>("Type",  swatter ? "Swatter" : "Zapper"),
																						new LoggableData <string>("Mark",  mark.ToString())});
	}
	
	void Awake()
	{
		m_sessionStarted = false;
		m_loadingAdvert = false;
	}
	
	void Start()
	{
		// m_sessionStarted gates every logging method and is never cleared, so pausing and
		// resuming do not close the gate.
		if(!m_sessionStarted)
		{
			m_sessionStarted = true;
			FlurryAndroid.onStartSession(m_analyticsKey, false, false);
		}
	}
	
	void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
	}
	
	void OnEnable() {
		// Listen to all impression-related events
		FlurryAndroidManager.onAdClosedEvent += spaceDidDismissEvent;
		FlurryAndroidManager.onApplicationExitEvent += spaceWillLeaveApplicationEvent;
		FlurryAndroidManager.onRenderFailedEvent += spaceDidFailToRenderEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
	}
	
	void OnDisable() {
		// Remove all event handlers
		FlurryAndroidManager.onAdClosedEvent -= spaceDidDismissEvent;
		FlurryAndroidManager.onApplicationExitEvent -= spaceWillLeaveApplicationEvent;
		FlurryAndroidManager.onRenderFailedEvent -= spaceDidFailToRenderEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
	}
	
	public void LogEvent(string name)
	{
		if(!m_sessionStarted) return;
		FlurryAndroid.logEvent(name);
	}
	
	public void LogEventWithMultipleData<TVal>(string name, LoggableData<TVal>[] data)
	{
		// Dictionary.Add throws on a repeated key and ToString throws on a null value, so keys
		// must be unique and values non-null.
		if(!m_sessionStarted) return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		foreach(LoggableData<TVal> entry in data)
		{
			parameters.Add(entry.key, entry.val.ToString());
		}
		
		FlurryAndroid.logEvent(name, parameters);
	}
	
	public void LogEventWithData<TVal>(string name, string fieldName, TVal value)
	{
		if(!m_sessionStarted) return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(fieldName, value.ToString());
		
		FlurryAndroid.logEvent(name, parameters);
	}
	
	public void LogTimedEvent(string name)
	{
		if(!m_sessionStarted) return;
		// The true argument marks the event as timed. EndTimedEvent with the same name closes it.
		FlurryAndroid.logEvent(name, true);
	}
	
	public void EndTimedEvent(string name)
	{
		if(!m_sessionStarted) return;
		FlurryAndroid.endTimedEvent(name);
	}

	public bool ShowAdvert()
	{
		// Always returns true. The ad is displayed later by spaceDidReceiveAdEvent, not here.
		FlurryAndroid.fetchAdsForSpace("splash", FlurryAdPlacement.TargetDefined);
		m_shownAdvert = true;
		m_loadingAdvert = true;
		return true;
	}
	
	public bool IsLoadingAdvert()
	{
		return m_loadingAdvert;
	}
	
	public void CancelAdvert()
	{
		// Clearing both flags makes a late ad-received event skip the display and a later clear
		// event skip the callback.
		FlurryAndroid.removeAd("splash");
		m_shownAdvert = false;
		m_loadingAdvert = false;
	}

	public void OnApplicationPause (bool pause)
	{
		// Each pause ends the session and each resume starts a new one with the same key.
		if (pause) 
		{
			FlurryAndroid.onEndSession ();
		}
		else 
		{
			FlurryAndroid.onStartSession (m_analyticsKey, true, false);
		}
	}

	public void SetOnClearedAdvertCallback(StringCallbackFn callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// Fires at most once per ShowAdvert, because the callback runs only while m_shownAdvert is set
	/// and the flag is then cleared. Dismissing the ad or leaving the app reports "watched", and a
	/// render or fetch failure reports "cancelled".
	/// </summary>
	void OnClearedAdvert (bool success)
	{
		if(m_shownAdvert && m_callback != null)
		{
			m_callback(success ? "watched" : "cancelled");
		}
		m_shownAdvert = false;
	}
	
	void spaceDidDismissEvent(string space)
	{
		OnClearedAdvert(true);
	}
	
	void spaceWillLeaveApplicationEvent(string space)
	{
		OnClearedAdvert(true);
	}
	
	void spaceDidReceiveClickEvent(string space)
	{
		OnClearedAdvert(true);
	}
	
	void spaceDidFailToRenderEvent(string space)
	{
		OnClearedAdvert(false);
	}
	
	void spaceDidReceiveAdEvent(string space)
	{
		// Displays the ad only if it is still wanted and this is the first arrival for the
		// request. m_loadingAdvert is cleared either way.
		if(m_shownAdvert && m_loadingAdvert)
		{
			FlurryAndroid.displayAd("splash", FlurryAdPlacement.TargetDefined, 10000);
		}
		m_loadingAdvert = false;
	}
	
	void spaceDidFailToReceiveAdEvent(string space)
	{
		// A fetch failure ends loading and reports "cancelled" through OnClearedAdvert.
		m_loadingAdvert = false;
		OnClearedAdvert(false);
	}

private bool m_sessionStarted;


	/// <summary>
	/// Receives "watched" or "cancelled" and is set through SetOnClearedAdvertCallback.
	/// </summary>
	private StringCallbackFn m_callback;
	private bool m_shownAdvert;
	private bool m_loadingAdvert;
}
