/*
 * Checks achievement reporting through PlayGameServices and analytics through FlurryAndroid, whose
 * logs and parameters the tests inspect. Achievements confirms the game exists, fetches the
 * controller and steps once before use, and Service registers an achievement entry with a starting
 * step count. Progress made while signed out is kept in PlayerPrefs under the achievement id plus
 * _retry and sent on sign-in.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	static AchievementController Achievements()
	{
		Assert.NotNull(Game);
		AchievementController controller = AchievementController.Instance;
		EngineHost.Step();
		return controller;
	}

	static GPGAchievementMetadata Service(string id, int completedSteps)
	{
		GPGAchievementMetadata entry = new GPGAchievementMetadata { achievementId = id, completedSteps = completedSteps };
		PlayGameServices.achievements.Add(entry);
		return entry;
	}

	[Fact]
	public void ProgressMadeSignedOutIsSentOnSignIn()
	{
		GPGAchievementMetadata larvae = Service("ACH_GOLDEN_LARVAE", 40);
		AchievementController controller = Achievements();

		// Signed out, 75.9% leaves the entry at 40 and sets the retry flag to 1.
		controller.ReportAchievementProgress("golden_larvae_hunter", 75.9f);
		Assert.Equal(40, larvae.completedSteps);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_GOLDEN_LARVAE_retry"));

		PlayGameServices.StandInSignIn("player");
		// Signing in sends the pending progress as 75 steps, clears the retry flag and logs the
		// login event.
		Assert.Equal(75, larvae.completedSteps);
		Assert.Equal(0, PlayerPrefs.GetInt("ACH_GOLDEN_LARVAE_retry"));
		Assert.Contains("event Player Logged In", FlurryAndroid.log);

		controller.ReportAchievementProgress("golden_larvae_hunter", 50.0f);
		// A lower report of 50 does not reduce the 75 already sent.
		Assert.Equal(75, larvae.completedSteps);
		Make<AwardAchievement>("Award").m_achievementName = "golden_larvae_hunter";
		EngineHost.Step();
		// AwardAchievement completes it to 100 on its first step, and the analytics event records
		// the player as logged in.
		Assert.Equal(100, larvae.completedSteps);
		Assert.Equal("Yes", FlurryAndroid.parameters["Achievement Received"]["Player Logged In"]);
	}

	[Fact]
	public void UnknownAchievementsWaitForARetry()
	{
		AchievementController controller = Achievements();
		PlayGameServices.StandInSignIn("player");

		// An achievement with no matching service entry is kept for retry with its stored progress
		// at 100.
		controller.SetAchievement("lover_not_a_swatter");

		Assert.Equal(1, PlayerPrefs.GetInt("ACH_LOVER_retry"));
		Assert.Equal(100.0f, PlayerPrefs.GetFloat("ACH_LOVER"));
	}

	[Fact]
	public void AchievementScreenWaitsForSignIn()
	{
		AchievementController controller = Achievements();

		controller.ShowAchievementScreen();
		// A screen request made signed out is shown on sign-in, and later requests show at once.
		Assert.Equal(0, PlayGameServices.achievementScreensShown);
		PlayGameServices.StandInSignIn("player");
		Assert.Equal(1, PlayGameServices.achievementScreensShown);
		controller.ShowAchievementScreen();
		Assert.Equal(2, PlayGameServices.achievementScreensShown);
	}
}

public class AnalyticsTests : GameTest
{
	static AnalyticsManager Analytics()
	{
		AnalyticsManager analytics = Game.Analytics;
		// Stepping once lets the manager start its session before tests use it.
		EngineHost.Step();
		return analytics;
	}

	[Fact]
	public void EventsAreLoggedWithTheirData()
	{
		AnalyticsManager analytics = Game.Analytics;
		// Logged before the first step, this event never reaches the log.
		analytics.LogEvent("Too Early");
		EngineHost.Step();

		analytics.UpgradeWeaponEvent(false, 2);
		analytics.UnlockedAchievementEvent("golden_larvae_hunter", false);
		analytics.LogTimedEvent("Boss");
		analytics.EndTimedEvent("Boss");

		Assert.DoesNotContain("event Too Early", FlurryAndroid.log);
		// UpgradeWeaponEvent with false and 2 records the type Zapper and the mark as the string
		// "2".
		Assert.Equal("Zapper", FlurryAndroid.parameters["Weapon Upgraded"]["Type"]);
		Assert.Equal("2", FlurryAndroid.parameters["Weapon Upgraded"]["Mark"]);
		Assert.Equal("No", FlurryAndroid.parameters["Achievement Received"]["Player Logged In"]);
		Assert.Contains("timed-event Boss", FlurryAndroid.log);
		Assert.Contains("end-timed-event Boss", FlurryAndroid.log);
	}

	[Fact]
	public void SessionRestartsWithTheGameKey()
	{
		Analytics();
		EngineHost.Broadcast("OnApplicationPause", true);
		EngineHost.Broadcast("OnApplicationPause", false);

		// Pausing ends the session and resuming starts a new one with the same key.
		Assert.Equal(new[] { "start-session HOST-ANALYTICS-KEY", "end-session", "start-session HOST-ANALYTICS-KEY" }, FlurryAndroid.log.ToArray());
	}

	[Fact]
	public void AdvertIsShownWhenItArrivesAndReportedOnce()
	{
		AnalyticsManager analytics = Analytics();
		int calls = 0;
		string outcome = null;
		analytics.SetOnClearedAdvertCallback(result => { calls++; outcome = result; });

		analytics.ShowAdvert();
		// ShowAdvert only starts loading; the ad is displayed when the space reports one received.
		Assert.True(analytics.IsLoadingAdvert());
		FlurryAndroidManager.spaceDidReceiveAdEvent("splash");
		Assert.False(analytics.IsLoadingAdvert());
		Assert.Contains("display-ad splash", FlurryAndroid.log);
		FlurryAndroidManager.onAdClosedEvent("splash");
		FlurryAndroidManager.onAdClosedEvent("splash");
		// A second close event for the same ad does not call the callback again.
		Assert.Equal(1, calls);
		Assert.Equal("watched", outcome);

		analytics.ShowAdvert();
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent("splash");
		// A failed load reports cancelled.
		Assert.Equal("cancelled", outcome);

		analytics.ShowAdvert();
		analytics.CancelAdvert();
		FlurryAndroidManager.spaceDidReceiveAdEvent("splash");
		FlurryAndroidManager.onRenderFailedEvent("splash");
		// After CancelAdvert, a later receive and render failure neither display the ad nor call
		// back, so the count stays 2 and the ad was displayed once in all.
		Assert.Equal(2, calls);
		Assert.Single(FlurryAndroid.log.FindAll(e => e == "display-ad splash"));
	}
}
