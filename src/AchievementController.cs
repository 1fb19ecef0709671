/*
 * Bridges game code to the PlayGameServices achievement service and keeps progress in PlayerPrefs
 * so that it survives offline play. Callers reach the controller through Instance, which builds it
 * from a Resources prefab and keeps it across scene loads. Sign-in results arrive through
 * GPGManager events, which are subscribed only while the controller is enabled.
 * ReportAchievementProgress maps a friendly name to an ID, stores the progress, and sends an
 * increment when signed in. Each successful sign-in replays the stored progress for every mapped
 * achievement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementController : MonoBehaviour
{
	/// <summary>
	/// Inspector row linking a caller's friendly name to a service ID. GetAchievementIDForName
	/// reads achievementID only, not achievementIDiOS.
	/// </summary>
	[Serializable]
	public class AchievementMapEntry
	{
		public string friendlyName;
		public string achievementID;
		public string achievementIDiOS;
	}

	// Temporary work around is to have an singleton for this object.   This is not a nice or robust way to solve this problem.
	private static AchievementController s_me = null;

	public AchievementMapEntry[] m_achievements;
	
	void Start()
	{
		m_isAuthenticated = false;
		m_showAchievementsOnAuth = false;

		// Needed to avoid the controller getting destroyed during loading
		DontDestroyOnLoad(gameObject);
	}

	// Method used to create the singleton game object using the prefab stored in Resources folder
	private static void Create()
	{
		GameObject pref = Resources.Load("AchievementManager") as GameObject;
		// If the prefab is missing, s_me stays null, so Instance returns null.
		if(pref != null)
		{
			GameObject go = Instantiate(pref) as GameObject;
			s_me = go.GetComponent<AchievementController>();			
		}		
	}
	
	public static AchievementController Instance {
		get {
			if(s_me == null) { // Object not yet created
				// Before creating a new one, destroy any existing controllers (probably none, but just in case)
				AchievementController[] existingControllers =  FindObjectsOfType(typeof (AchievementController)) as AchievementController[];
				// Destroy is deferred to the end of the frame, so old controllers briefly coexist
				// with the new one.
				foreach (AchievementController existingController in existingControllers) Destroy(existingController.gameObject);
		 			
 				// Now, create one
    			Create();
    		}
			return s_me;
		}
	}
	
	public void Initialise(bool silentAuth)
	{
		// The flag is set only by PlayerAuthenticated, so calls made before the success event
		// arrives start another attempt.
		if(m_isAuthenticated)
		{
			return;
		}
		
		PlayGameServices.enableDebugLog (false);
		
		PlayGameServices.setAchievementToastSettings(GPGToastPlacement.GPGToastPlacementBottom, 50);
		
		if(silentAuth)
		{
			PlayGameServices.attemptSilentAuthentication();
		}
		else
		{
			PlayGameServices.authenticate ();
		}
	}
	
	void OnEnable()
	{
		// OnDisable removes this same set, so the static events stop calling into a disabled
		// controller.
		GPGManager.authenticationSucceededEvent += PlayerAuthenticated;
		GPGManager.authenticationFailedEvent += PlayerFailedToAuthenticate;
		GPGManager.licenseCheckFailedEvent += LicenseCheckFailedEvent;
		GPGManager.userSignedOutEvent += PlayerLoggedOut;
		GPGManager.unlockAchievementFailedEvent += UnlockAchievementFailedEvent;
    	GPGManager.unlockAchievementSucceededEvent += UnlockAchievementSucceededEvent;
    	GPGManager.incrementAchievementFailedEvent += IncrementAchievementFailedEvent;
    	GPGManager.incrementAchievementSucceededEvent += IncrementAchievementSucceededEvent;
	}

	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= PlayerAuthenticated;
		GPGManager.authenticationFailedEvent -= PlayerFailedToAuthenticate;
		GPGManager.licenseCheckFailedEvent -= LicenseCheckFailedEvent;
		GPGManager.userSignedOutEvent -= PlayerLoggedOut;
		GPGManager.unlockAchievementFailedEvent -= UnlockAchievementFailedEvent;
    	GPGManager.unlockAchievementSucceededEvent -= UnlockAchievementSucceededEvent;
    	GPGManager.incrementAchievementFailedEvent -= IncrementAchievementFailedEvent;
    	GPGManager.incrementAchievementSucceededEvent -= IncrementAchievementSucceededEvent;
	}
	
	public void ShowAchievementScreen()
	{
		m_isAuthenticated = PlayGameServices.isSignedIn();
		
		if(!m_isAuthenticated)
		{
			// Remembers the request so that PlayerAuthenticated opens the screen once sign-in
			// succeeds.
			m_showAchievementsOnAuth = true;
			Initialise(false);
			return;
		}

		PlayGameServices.showAchievements();
	}

	/// <summary>
	/// Platform entry points that forward to the shared handler, passing a label as the info.
	/// </summary>
	void PlayerAuthenticatedIOS()
	{
		PlayerAuthenticated("iOS");
	}

	void PlayerAuthenticatedGameCircle()
	{
		PlayerAuthenticated("GameCircle");
	}

	void PlayerAuthenticated(string info)
	{
		// Logs the login event only on the false-to-true change, so repeated success events log
		// once per sign-in.
		if(!m_isAuthenticated)
		{
			m_isAuthenticated = true;
			
			GameManager.Instance.Analytics.LogEvent("Player Logged In");
		}

		if(m_showAchievementsOnAuth)
		{
			// Cleared before re-entering ShowAchievementScreen, which re-checks isSignedIn before
			// showing the screen.
			m_showAchievementsOnAuth = false;
			ShowAchievementScreen();
		}

		TryReawardFailedAchievements();
	}

	void PlayerFailedToAuthenticate(string error)
	{
		m_isAuthenticated = false;
	}

	void PlayerLoggedOut ()
	{
		m_isAuthenticated = false;
	}

	string GetAchievementIDForName(string achievementName)
	{
		// Linear search in which the first matching friendlyName wins. An unknown name yields an
		// empty string.
		string achievementID = string.Empty;
		foreach (var entry in m_achievements)
		{
			if(achievementName == entry.friendlyName)
			{
				return entry.achievementID;
			}
		}

		return achievementID;
	}
	
	public void SetAchievement(string achievementName)
	{
		// Note that as the set achievement appears to be broken as at the time of writing, I've rolled this into the progress report version. cheers google.
		ReportAchievementProgress(achievementName, 100.0f);;
	}

	public void ReportAchievementProgress(string achievementName, float percentProgress)
	{
		// An unknown name gives an empty ID. The progress is still stored under that key but is
		// never sent.
		string achievementID = GetAchievementIDForName(achievementName);
		PlayerPrefs.SetFloat(achievementID, percentProgress);

		if(percentProgress >= 100.0f)
		{
			GameManager.Instance.Analytics.UnlockedAchievementEvent(achievementName, m_isAuthenticated);
		}
		
		if(!m_isAuthenticated)
		{
			// Progress made offline stays in PlayerPrefs and is resent by
			// TryReawardFailedAchievements after sign-in.
			PlayerPrefs.SetInt(achievementID + "_retry", 1);
			PlayerPrefs.Save();
			return;
		}

		PlayerPrefs.Save();

		if(achievementID != string.Empty)
		{
			TryAwardAchievement(achievementID, percentProgress);	
		}
	}

	void TryAwardAchievement(string achievementID, float progress)
	{
		var metadata = GetAchievementMetadata(achievementID);
		if(metadata == null)
		{
			PlayerPrefs.SetInt(achievementID + "_retry", 1);
			PlayerPrefs.Save();			
			return;
		}

		// Progress is truncated and treated as a step count, and only the difference is sent. For
		// example, 75.6 with 40 completed steps increments by 35, while progress at or below the
		// completed steps sends nothing.
		int progressAsInt =  (int)(progress);
		int numCompletedSteps = metadata.completedSteps;
		
		if(progressAsInt > numCompletedSteps)
		{
			int numStepsToProgress = progressAsInt - numCompletedSteps;
			PlayGameServices.incrementAchievement(achievementID, numStepsToProgress);
		}
	}

	void TryReawardFailedAchievements()
	{
		// GetFloat returns 0 for keys never stored, so achievements that were never reported send
		// no increment.
		foreach (var entry in m_achievements)
		{
			var id = entry.achievementID;
			float progress = PlayerPrefs.GetFloat(id);
			TryAwardAchievement(id, progress); 
		}
	}

	void ReportAchievementFailed(string error)
	{
	}
	
	void LicenseCheckFailedEvent()
	{
	}
	
	void UnlockAchievementFailedEventIOS(string id)
	{
		// iOS only sends the ID, normalise the event
		UnlockAchievementFailedEvent(id, "iOS");
	}
	
	/// <summary>
	/// Failure events set the retry marker to 1, and success events set it to 0.
	/// </summary>
	void UnlockAchievementFailedEvent(string achievementId, string error)
	{
		PlayerPrefs.SetInt(achievementId + "_retry", 1);
		PlayerPrefs.Save();
	}
	
	void UnlockAchievementSucceededEventIOS(string id)
	{
		// iOS only sends the ID, normalise the event
		UnlockAchievementSucceededEvent(id, true);
	}
	
	void UnlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		PlayerPrefs.SetInt(achievementId + "_retry", 0);
		PlayerPrefs.Save();
	}

	void IncrementAchievementFailedEvent(string achievementId, string error)
	{
		PlayerPrefs.SetInt(achievementId + "_retry", 1);
		PlayerPrefs.Save();
	}

	void IncrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		PlayerPrefs.SetInt(achievementId + "_retry", 0);
		PlayerPrefs.Save();
	}

	GPGAchievementMetadata GetAchievementMetadata(string achievementID)
	{
		// Refetches the full metadata list on every lookup and caches it in
		// m_androidAchievementData. Returns null when the ID is absent.
		m_androidAchievementData = PlayGameServices.getAllAchievementMetadata();
		foreach (var entry in m_androidAchievementData)
		{
			if(entry.achievementId == achievementID)
			{
				return entry;
			}
		}

		return null;
	}

	/// <summary>
	/// Cached sign-in state, written by the authentication handlers and refreshed in
	/// ShowAchievementScreen.
	/// </summary>
	private bool m_isAuthenticated;
	private bool m_showAchievementsOnAuth;
	
	private List<GPGAchievementMetadata> m_androidAchievementData;
}
