/*
 * Checks cutscene flow: the intro's state changes, music dimming while sequences run, skipping
 * with two presses and a fade, the Guze voice lock, and a menu cutscene that is built only once
 * across menu scenes. Music reads the dimmed volume, so it reflects the current dim.
 */
using UnityEngine;
using Xunit;

public class CutsceneTests : GameTest
{
	static float Music
	{
		get { return Game.AudioManager.GetCategoryVolume("Music", true); }
	}

	[Fact]
	public void CutsceneDimsTheMusicUntilItsSequencesEnd()
	{
		Load(GamePrefabs.IntroLevel);

		Assert.Equal(GameManager.GameState.Cutscene, Game.State);
		Assert.True(Game.HUDManager.m_cutsceneSkipCamera.activeSelf);
		EngineHost.Run(0.6f);
		// By 0.6 s the music is dimmed to 0.3, and by 1.2 s the profile marks the intro as seen.
		Assert.Equal(0.3f, Music, 3);
		EngineHost.Run(0.6f);
		Assert.True((bool)Stored("Cutscenes/Intro", false));

		// After 3.2 s in all, play has resumed and the skip camera is hidden, and 0.6 s later the
		// music is back at 1.0.
		EngineHost.Run(2.0f);
		Assert.Equal(GameManager.GameState.Play, Game.State);
		Assert.False(Game.HUDManager.m_cutsceneSkipCamera.activeSelf);
		EngineHost.Run(0.6f);
		Assert.Equal(1.0f, Music, 3);
	}

	[Fact]
	public void SkippingTakesTwoPressesAndFadesOverTheJump()
	{
		Load(GamePrefabs.IntroLevel);
		USSequencer sequence = GameObject.FindObjectsOfType<USSequencer>()[0];
		GameObject set = GameObject.Find("Intro Set");
		UIPanel fade = GameObject.Find("Fade Camera").GetComponent<UIPanel>();

		// The first Jump only shows the skip button; the second starts the skip. At 0.5 s the fade
		// is full and the set is still up. By 0.9 s the set is gone, the sequencer has passed 2.5
		// s and play resumes, and the fade clears by 2.0 s.
		Press("Jump");
		Assert.True(Game.HUDManager.m_skipCutsceneButton.activeSelf);
		Assert.Equal(GameManager.GameState.Cutscene, Game.State);
		Press("Jump");
		EngineHost.Run(0.5f);
		Assert.Equal(1.0f, fade.alpha);
		Assert.True(set.activeSelf);

		EngineHost.Run(0.4f);
		Assert.False(set.activeSelf);
		Assert.True(sequence.RunningTime >= 2.5f);
		Assert.Equal(GameManager.GameState.Play, Game.State);
		EngineHost.Run(1.1f);
		Assert.Equal(0.0f, fade.alpha);
	}

	[Fact]
	public void GuzeAudioLocksThePlayerUntilItStops()
	{
		Load(GamePrefabs.GardenLevel);
		USSequencer talk = Make<USSequencer>("Talk");
		talk.Duration = 1.0f;
		talk.Play();

		// A 1 second talk dims the music and blocks pausing until it ends. On a second run, a
		// single Jump ends it at once and stops the sequencer.
		Game.BeginGuzeAudio(talk, true);
		Assert.Equal(GameManager.GameState.Guze, Game.State);
		Assert.False(Game.AllowPause);
		EngineHost.Run(0.6f);
		Assert.Equal(0.3f, Music, 3);

		EngineHost.Run(0.5f);
		Assert.Equal(GameManager.GameState.Play, Game.State);
		Assert.True(Game.AllowPause);

		talk.Play();
		Game.BeginGuzeAudio(talk, true);
		Press("Jump");
		Assert.Equal(GameManager.GameState.Play, Game.State);
		Assert.False(talk.IsPlaying);
	}

	[Fact]
	public void MenuCutsceneIsMadeOnceAcrossMenuScenes()
	{
		GameObject cutscenePrefab = EngineHost.Prefab(null, root => root.name = "Menu Cutscene");
		for (int level = 21; level <= 22; ++level)
		{
			// Scenes 21 and 22 each hold a generator for the same prefab. Going 21, then 22, then
			// 21 must keep the first clone alive, leave no generator and leave exactly one clone.
			Level("Menu " + level, level, () => new GameObject("Generator").AddComponent<MainMenuCutsceneGen>().m_mainMenuCutscene = cutscenePrefab);
		}

		EngineHost.Start(21);
		EngineHost.Step();
		GameObject cutscene = GameObject.Find("Menu Cutscene(Clone)");
		Load(22);
		Load(21);

		Assert.True(cutscene != null);
		Assert.Empty(GameObject.FindObjectsOfType<MainMenuCutsceneGen>());
		Assert.Single(System.Array.FindAll(GameObject.FindObjectsOfType<GameObject>(), o => o.name == "Menu Cutscene(Clone)"));
	}
}
