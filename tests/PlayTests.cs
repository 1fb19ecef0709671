/*
 * Checks collecting items in the garden level, the biomass floor, and pausing and resuming through
 * keys, menus and application focus messages.
 */
using UnityEngine;
using Xunit;

public class CollectibleTests : GameTest
{
	[Fact]
	public void PlayerCollectsEggsAndBiomassByTouch()
	{
		Load(GamePrefabs.GardenLevel);
		Transform player = Game.PlayerObject.transform;

		// Each position is held for a step so the two touches register separately.
		player.position = new Vector3(3, 1, 0);
		EngineHost.Step();
		player.position = new Vector3(20, 1, 0);
		EngineHost.Step();

		// The two touches give one fly egg and a biomass total of 2, and two Collectible objects
		// remain.
		Assert.Equal(1, Game.LevelFlyEggCount);
		Assert.Equal(2, Game.TotalBiomassCount);
		Assert.Equal(2, GameObject.FindObjectsOfType<Collectible>().Length);
	}

	[Fact]
	public void OthersCollectNothingAndHandlersTakeOver()
	{
		Load(GamePrefabs.GardenLevel);
		Collectible egg = GameObject.FindObjectsOfType<Collectible>()[0];
		Recorder handler = Make<Recorder>("Handler");
		// A plain collider on top of the egg collects nothing; the later touch is the player's.
		BoxCollider stranger = Make<BoxCollider>("Stranger");
		stranger.transform.position = egg.transform.position;
		EngineHost.Step();
		Assert.Equal(0, Game.LevelFlyEggCount);

		// With a handler set, the player's touch goes to the handler, which receives the egg
		// itself; the egg count stays 0 and the egg is not destroyed.
		egg.m_applyCollectionHandler = handler.gameObject;
		Game.PlayerObject.transform.position = egg.transform.position;
		EngineHost.Step();

		Assert.Equal(0, Game.LevelFlyEggCount);
		Assert.Same(egg, handler.values[0]);
		Assert.True(egg != null);
	}

	[Fact]
	public void BiomassNeverGoesBelowZero()
	{
		Game.AdjustBiomass(2);
		// Removing 5 from 2 stops at 0 rather than going to -3.
		Game.AdjustBiomass(-5);
		Assert.Equal(0, Game.TotalBiomassCount);
		Game.AdjustBiomass(3);
		Assert.Equal(3, Game.TotalBiomassCount);
	}
}

public class PauseTests : GameTest
{
	[Fact]
	public void PausePressTogglesPauseKeepingTheTimeScale()
	{
		Load(GamePrefabs.GardenLevel);
		USSequencer sequence = Make<USSequencer>("Sequence");
		sequence.Play();
		Recorder listener = Make<Recorder>("Listener");
		// A non-default time scale is set so the test can see that resuming restores 0.5 rather
		// than 1.
		Time.timeScale = 0.5f;

		Press(KeyCode.Escape);
		Assert.Equal(0.0f, Time.timeScale);
		Assert.False(sequence.IsPlaying);
		Assert.True(Game.m_pauseMenu.activeSelf);
		// The pause is broadcast: the Recorder created in the scene receives OnPause, then
		// OnResume on the second press.
		Assert.Equal(new[] { "OnPause" }, listener.messages);

		Press(KeyCode.Escape);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(sequence.IsPlaying);
		Assert.False(Game.m_pauseMenu.activeSelf);
		Assert.Equal(new[] { "OnPause", "OnResume" }, listener.messages);
	}

	[Fact]
	public void NoPauseWithoutAPlayer()
	{
		Load(GamePrefabs.MainMenuLevel);
		// The main menu has no player, and Escape then leaves the time scale at 1.
		Game.OnLevelWasLoaded();
		Press(KeyCode.Escape);
		Assert.Equal(1.0f, Time.timeScale);
	}

	[Fact]
	public void MenusResumeAndQuit()
	{
		Load(GamePrefabs.GardenLevel);
		// Creating a PauseMenu pauses the game after one step; clicking Resume unpauses and
		// destroys that menu.
		PauseMenu debugMenu = Make<PauseMenu>("Debug Pause");
		EngineHost.Step();
		Assert.Equal(0.0f, Time.timeScale);
		EngineHost.Click("Resume");
		EngineHost.Step();
		Assert.Equal(1.0f, Time.timeScale);
		Assert.True(debugMenu == null);

		Game.Pause();
		// Quit asks to quit without leaving the pause; Resume afterwards restores normal time.
		Game.m_pauseMenu.transform.Find("Quit").SendMessage("OnClick");
		Assert.True(EngineHost.QuitRequested);
		Game.m_pauseMenu.transform.Find("Resume").SendMessage("OnClick");
		Assert.Equal(1.0f, Time.timeScale);
	}

	[Fact]
	public void LeavingTheAppPausesTheGameAndItsSounds()
	{
		Load(GamePrefabs.GardenLevel);
		AudioManager.AudioSourceElementMap theme = Game.AudioManager.Play("Music", "Theme", Vector3.zero);

		// Losing the application pauses both time and audio; a focus loss after UnpauseAll stops
		// the sound again, and only Game.Resume starts it.
		EngineHost.Broadcast("OnApplicationPause", true);
		Assert.Equal(0.0f, Time.timeScale);
		Assert.False(theme.m_source.isPlaying);
		Game.AudioManager.UnpauseAll();
		EngineHost.Broadcast("OnApplicationFocus", false);
		Assert.False(theme.m_source.isPlaying);

		Game.Resume();
		Assert.True(theme.m_source.isPlaying);
	}
}
