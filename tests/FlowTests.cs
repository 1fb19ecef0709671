/*
 * Tests the game manager's life cycle in four fixtures: start-up from stored settings, player
 * spawning and enemy activation, loading through the loading scene, and level-end records. Values
 * are written with PlayerProfile before Game is first read, so start-up sees them. Stored reads
 * the profile back with a default, and FlurryAndroid keeps the analytics calls.
 */
using UnityEngine;
using Xunit;

public class GameStartTests : GameTest
{
	[Fact]
	public void StartBuildsTheManagersWithTheStoredSettings()
	{
		PlayerProfile.SetValue("Settings/Volume/Music", 0.4f);
		PlayerProfile.SetValue("Settings/Volume/SoundFX", 0.7f);
		PlayerProfile.SetValue("Settings/Flight/Invert", true);
		PlayerProfile.SetValue("FPSSettingLevel", 0.5f);
		// Starting from a 1920×1080 screen with an FPS setting of 0.5 stored, the test expects
		// 640×360 after one step, a third on each side.
		EngineHost.SetScreenSize(1920, 1080);

		GameManager game = Game;
		EngineHost.Step();

		Assert.Equal(0.4f, game.AudioManager.GetCategoryVolume("Music", false));
		Assert.Equal(0.7f, game.AudioManager.GetCategoryVolume("soundfx", false));
		Assert.True(game.UseInvertedControlsForFlight);
		Assert.NotNull(game.InputManager);
		Assert.False(game.HUDManager.m_camera.activeSelf);
		Assert.False(game.m_settingsMenu.activeSelf);
		Assert.False(game.m_loadingScreen.activeSelf);
		Assert.Equal(640, Screen.width);
		Assert.Equal(360, Screen.height);
		Assert.Contains("start-session HOST-ANALYTICS-KEY", FlurryAndroid.log);
		Assert.Same(game, GameManager.Instance);
	}

	[Fact]
	public void ScreenFlashShowsForItsTime()
	{
		GameManager game = Game;
		GameObject flash = game.transform.Find("Screen Flash").gameObject;
		Assert.False(flash.activeSelf);

		// A 0.1 s flash must still be on after four steps and off after six.
		game.FlashScreen(0.1f);
		EngineHost.Step(4);
		Assert.True(flash.activeSelf);
		EngineHost.Step(2);
		Assert.False(flash.activeSelf);
	}
}

public class PlayerSpawnTests : GameTest
{
	[Fact]
	public void PlayerStartCreatesThePlayerAndPlayBegins()
	{
		GameManager game = Game;
		EngineHost.Step();
		Load(GamePrefabs.GardenLevel);

		// Loading the garden spawns the player clone at (0, 1, 0) and puts the HUD and input into
		// platformer mode. It also stores the level as last played and logs a Started play.
		Assert.Equal("Zak(Clone)", game.PlayerObject.name);
		Assert.Equal(new Vector3(0, 1, 0), game.PlayerObject.transform.position);
		Assert.Equal(HUDManager.HUDState.Platformer, game.HUDManager.HudState);
		Assert.Equal(InputManager.InputControlMode.PLATFORMER, game.InputManager.ControlMode);
		Assert.True(game.AllowPause);
		Assert.True(game.m_GUI_Camera.activeSelf);
		Assert.Equal(GameManager.GameState.Play, game.State);
		Assert.Equal("Garden_Publish", Stored("LevelLastPlayed", ""));
		Assert.Equal("Started", FlurryAndroid.parameters["Level_Garden_Play"]["Type"]);
	}

	[Fact]
	public void EnemiesWithinFiftyUnitsOfThePlayerRun()
	{
		GameObject near = null, far = null, behind = null;
		// With the player near the start, objects within 50 units run: Near at about 30 and Behind
		// at 49, but not Far at 70, whether they are tagged Enemy or Bug. After the player moves
		// to x 60, Far is 10 away, Near about 30 and Behind 109. The active count stays at 2, also
		// after a reload.
		Level("Arena", 20, () =>
		{
			new GameObject("Start").AddComponent<PlayerStart>().m_playerType = GameManager.PlayerType.PLAYERTYPE_PLATFORMER;
			near = new GameObject("Near") { tag = "Enemy" };
			near.transform.position = new Vector3(30, 0, 5);
			far = new GameObject("Far") { tag = "Enemy" };
			far.transform.position = new Vector3(70, 0, 0);
			behind = new GameObject("Behind") { tag = "Bug" };
			behind.transform.position = new Vector3(-49, 0, 0);
		});
		Load(20);

		Assert.True(near.activeSelf && behind.activeSelf && !far.activeSelf);
		Assert.Equal(2, Game.ActiveObjectCount);
		Assert.Equal(20, Stored("Furthest Level", 0));

		Game.PlayerObject.transform.position = new Vector3(60, 0, 0);
		EngineHost.Step();
		Assert.True(near.activeSelf && far.activeSelf && !behind.activeSelf);
		Assert.Equal(2, Game.ActiveObjectCount);
		Load(20);
		Assert.Equal(2, Game.ActiveObjectCount);
	}

	[Fact]
	public void LevelTimeStopsInTheScoreScene()
	{
		Load(GamePrefabs.GardenLevel);
		EngineHost.Run(1.0f);
		// About a second of play is counted. ShowScore then switches to the loading scene with the
		// score popup up, and a further second adds no time.
		float played = Game.m_TimeForScore;
		Assert.InRange(played, 0.95f, 1.05f);

		Game.ShowScore();
		EngineHost.Step();
		played = Game.m_TimeForScore;
		EngineHost.Run(1.0f);

		Assert.Equal("Loading_Scene", Application.loadedLevelName);
		Assert.True(Game.m_scorePopup.activeSelf);
		Assert.Equal(played, Game.m_TimeForScore);
	}
}

public class LevelLoadingTests : GameTest
{
	[Fact]
	public void LevelsLoadThroughTheLoadingScene()
	{
		GameManager game = Game;
		game.BeginLoadLevel(GamePrefabs.GardenLevel);
		EngineHost.Step();
		Assert.Equal("LevelLoad_Main", Application.loadedLevelName);
		LevelLoadInfo info = game.LoadingInformation;
		// The garden's scene name carries the _Publish suffix. Five steps after Begin the load
		// stands at 90% and is not done, and the scene only switches after ActivateScene and one
		// more step.
		Assert.Equal("Garden_Publish", info.LevelName);
		Assert.False(info.IsLoading);

		info.Begin();
		EngineHost.Step(5);
		Assert.Equal(90.0f, info.PercentageLoaded, 3);
		Assert.False(info.IsDone);
		Assert.Equal("LevelLoad_Main", Application.loadedLevelName);

		info.ActivateScene();
		EngineHost.Step();
		Assert.True(info.IsDone);
		Assert.Equal("Garden_Publish", Application.loadedLevelName);
		game.HideLoadingScreen();
		Assert.Null(game.LoadingInformation);
		Assert.Equal("Garden", game.LevelStatistics.m_name);
	}

	[Fact]
	public void CutsceneLevelsAndSpecialLoadsSkipTheSuffix()
	{
		GameManager game = Game;
		// The Intro cutscene level loads directly, with no load info, and passing true keeps the
		// plain name Garden.
		game.BeginLoadLevel(GamePrefabs.IntroLevel);
		EngineHost.Step();
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Null(game.LoadingInformation);

		game.BeginLoadLevel(GamePrefabs.GardenLevel, true);
		Assert.Equal("Garden", game.LoadingInformation.LevelName);
	}

	[Fact]
	public void MenusRestartsAndTheChaseLoadTheirScenes()
	{
		Load(GamePrefabs.GardenLevel);
		GameManager game = Game;
		game.AddFlyEggs(2);
		// Restarting while paused keeps the 0.5 time scale that was set before and logs a
		// Restarted play.
		Time.timeScale = 0.5f;
		game.Pause();
		game.RestartLevel();
		EngineHost.Step();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal("Restarted", FlurryAndroid.parameters["Level_Garden_Play"]["Type"]);

		game.AddFlyEggs(2);
		// Going to the hub resets the level's fly egg count to 0 and disallows pausing.
		game.LoadLevelHUB();
		EngineHost.Step();
		Assert.Equal("Level Hub", Application.loadedLevelName);
		Assert.Equal(0, game.LevelFlyEggCount);
		Assert.False(game.AllowPause);

		game.LoadMainMenu();
		EngineHost.Step();
		Assert.Equal("Main_Menu", Application.loadedLevelName);
		game.LoadLevel("Garden_Publish");
		EngineHost.Step();
		game.EndPlatformerScene("Intro");
		EngineHost.Step();
		Assert.Equal("Intro", Application.loadedLevelName);
	}
}

public class LevelEndTests : GameTest
{
	/// <summary>
	/// Loads the garden, adds eggs and biomass, then lets the given seconds pass, so the recorded
	/// time is about that long.
	/// </summary>
	static void PlayGarden(int eggs, int biomass, float seconds)
	{
		Load(GamePrefabs.GardenLevel);
		Game.AddFlyEggs(eggs);
		Game.AdjustBiomass(biomass);
		EngineHost.Run(seconds);
	}

	[Fact]
	public void LevelEndStoresTheRunAndCountsLarvae()
	{
		PlayGarden(3, 2, 1.0f);

		// The three eggs are stored both for the level and globally. Beaten is set, the next and
		// furthest levels become 12, the 1 s run is kept as the best time, and three larvae earn
		// ACH_GOLDEN_LARVAE at 100.
		Game.OnLevelEnd(false, true);

		Assert.Equal(3, Stored("Garden_Publish/BugEggs", 0));
		Assert.Equal(3, Stored("BugEggs", 0));
		Assert.True((bool)Stored("Garden_Publish/Beaten", false));
		Assert.Equal(12, Stored("LevelNextToLoad", 0));
		Assert.Equal(12, Stored("Furthest Level", 0));
		Assert.InRange((float)Stored("Garden_Publish/BestTime", 0f), 1.0f, 1.1f);
		Assert.Equal(2, Stored("Garden_Publish/Biomass", 0));
		Assert.Equal(3, Stored("Garden/NumLarvae", 0));
		Assert.Equal(100.0f, PlayerPrefs.GetFloat("ACH_GOLDEN_LARVAE"));
		Assert.Equal("Yes", FlurryAndroid.parameters["Level_Garden_End"]["Collected Bug Egg Larvae"]);
		Assert.Equal("Completed", FlurryAndroid.parameters["Level_Garden_End"]["Type"]);
	}

	[Fact]
	public void OnlyImprovementsAreStored()
	{
		PlayGarden(2, 1, 1.0f);
		Game.OnLevelEnd(false, true);
		// A worse second run, with 1 egg and 0 biomass in 2 s, changes none of the stored bests,
		// but NumLarvae drops to 1. A third run with 3 eggs in 0.5 s raises the eggs and the best
		// time, while NumLarvae reads 2 and the golden achievement reads 0.
		PlayGarden(1, 0, 2.0f);
		Game.OnLevelEnd(false, true);
		Assert.Equal(2, Stored("BugEggs", 0));
		Assert.Equal(2, Stored("Garden_Publish/BugEggs", 0));
		Assert.Equal(1, Stored("Garden_Publish/Biomass", 0));
		Assert.InRange((float)Stored("Garden_Publish/BestTime", 0f), 1.0f, 1.1f);
		Assert.Equal(1, Stored("Garden/NumLarvae", 0));

		PlayGarden(3, 0, 0.5f);
		Game.OnLevelEnd(false, true);
		Assert.Equal(3, Stored("BugEggs", 0));
		Assert.InRange((float)Stored("Garden_Publish/BestTime", 0f), 0.5f, 0.6f);
		Assert.Equal(2, Stored("Garden/NumLarvae", 0));
		Assert.Equal(0.0f, PlayerPrefs.GetFloat("ACH_GOLDEN_LARVAE"));
	}

	[Fact]
	public void FlightLevelsStoreNoCollectibles()
	{
		PlayGarden(3, 2, 1.0f);
		// With the flight flag set, eggs, biomass and secrets are stored as -1000, the global egg
		// count stays 0 and NumLarvae is 1.
		Game.OnLevelEnd(true, true);

		Assert.Equal(0, Stored("BugEggs", 0));
		Assert.Equal(-1000, Stored("Garden_Publish/BugEggs", 0));
		Assert.Equal(-1000, Stored("Garden_Publish/Biomass", 0));
		Assert.Equal(-1000, Stored("Garden_Publish/Secrets", 0));
		Assert.Equal(1, Stored("Garden/NumLarvae", 0));
	}

	[Fact]
	public void KillsCostTheSwatterAchievement()
	{
		PlayGarden(0, 0, 0.1f);
		// One reported kill leaves ACH_LOVER at 0, and a run with no kills sets it to 100.
		Game.NotifyBaddieKilled();
		Game.OnLevelEnd(false, true);
		Assert.Equal(0.0f, PlayerPrefs.GetFloat("ACH_LOVER"));

		PlayGarden(0, 0, 0.1f);
		Game.OnLevelEnd(false, true);
		Assert.Equal(100.0f, PlayerPrefs.GetFloat("ACH_LOVER"));
	}

	[Fact]
	public void ExitingLogsTheExitAndResumes()
	{
		PlayGarden(1, 0, 0.5f);
		Game.Pause();
		// Exiting while paused restores a time scale of 1 and logs an Exited end with no larvae
		// collected.
		Game.ExitLevel();

		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal("Exited", FlurryAndroid.parameters["Level_Garden_End"]["Type"]);
		Assert.Equal("No", FlurryAndroid.parameters["Level_Garden_End"]["Collected Bug Egg Larvae"]);
	}
}
