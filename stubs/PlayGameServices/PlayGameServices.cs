// Stand-in for the Google Play Games plug-in (sign-in and achievements service). Nobody is signed in
// unless a test's own call to PlayGameServices.StandInSignIn signs in; authenticate and silent
// authentication sign nobody in. Achievement metadata is the list the stand-in holds, and
// incrementAchievement adds to it.
using System;
using System.Collections.Generic;

public enum GPGToastPlacement
{
    GPGToastPlacementTop,
    GPGToastPlacementBottom
}

public class GPGAchievementMetadata
{
    public string achievementId;
    public int completedSteps;
    public int numberOfSteps = 100;
}

/// <summary>The plug-in's callbacks; plain delegate fields so that a test can raise them.</summary>
public static class GPGManager
{
    public static Action<string> authenticationSucceededEvent;
    public static Action<string> authenticationFailedEvent;
    public static Action licenseCheckFailedEvent;
    public static Action userSignedOutEvent;
    public static Action<string, string> unlockAchievementFailedEvent;
    public static Action<string, bool> unlockAchievementSucceededEvent;
    public static Action<string, string> incrementAchievementFailedEvent;
    public static Action<string, bool> incrementAchievementSucceededEvent;
}

public static class PlayGameServices
{
    static bool s_signedIn;

    /// <summary>The achievements the service knows (not the plug-in's API).</summary>
    public static readonly List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();

    /// <summary>Times the achievement screen was asked for (not the plug-in's API).</summary>
    public static int achievementScreensShown;

    /// <summary>Signs a player in and raises authenticationSucceededEvent; only a test calls it (not the plug-in's API).</summary>
    public static void StandInSignIn(string playerId)
    {
        s_signedIn = true;
        if (GPGManager.authenticationSucceededEvent != null)
        {
            GPGManager.authenticationSucceededEvent(playerId);
        }
    }

    /// <summary>Signs out and forgets the achievements (not the plug-in's API).</summary>
    public static void StandInReset()
    {
        s_signedIn = false;
        achievements.Clear();
        achievementScreensShown = 0;
    }

    public static void enableDebugLog(bool shouldEnable) { }
    public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }
    public static void attemptSilentAuthentication() { }
    public static void authenticate() { }
    public static bool isSignedIn() { return s_signedIn; }
    public static void showAchievements() { achievementScreensShown++; }

    public static List<GPGAchievementMetadata> getAllAchievementMetadata()
    {
        return new List<GPGAchievementMetadata>(achievements);
    }

    public static void incrementAchievement(string achievementId, int numSteps)
    {
        GPGAchievementMetadata entry = achievements.Find(a => a.achievementId == achievementId);
        if (entry == null)
        {
            if (GPGManager.incrementAchievementFailedEvent != null)
            {
                GPGManager.incrementAchievementFailedEvent(achievementId, "unknown achievement");
            }
            return;
        }
        bool wasComplete = entry.completedSteps >= entry.numberOfSteps;
        entry.completedSteps = Math.Min(entry.numberOfSteps, entry.completedSteps + numSteps);
        if (GPGManager.incrementAchievementSucceededEvent != null)
        {
            GPGManager.incrementAchievementSucceededEvent(achievementId, !wasComplete && entry.completedSteps >= entry.numberOfSteps);
        }
    }
}
