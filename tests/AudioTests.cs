/*
 * Exercises the game's audio manager through the fixture's Game object. The tests cover a
 * positional pickup sound, music volume that survives a store and load of settings, and replay
 * through a ref handle that reuses a playing source. They also cover sounds that follow or stay
 * put, timed dimming, pause and unpause, and the quiet handling of unknown names. Results are read
 * straight from the AudioSource that a Play call hands back.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
	static AudioManager Audio
	{
		get { return Game.AudioManager; }
	}

	[Fact]
	public void CollectedEggSoundsAtTheEgg()
	{
		Load(GamePrefabs.GardenLevel);
		// Putting the player at (3, 1, 0) in the garden and stepping once should collect a fly egg
		// there. The sound is then found by its object path and must sit at exactly that point.
		Game.PlayerObject.transform.position = new Vector3(3, 1, 0);
		EngineHost.Step();

		AudioSource sound = GameObject.Find("Sound Collect/Fly Egg").GetComponent<AudioSource>();
		Assert.True(sound.isPlaying);
		Assert.Equal("Fly Egg", sound.clip.name);
		Assert.Equal(new Vector3(3, 1, 0), sound.transform.position);
	}

	[Fact]
	public void MusicSliderSetsTheVolumeThatSettingsKeep()
	{
		GameObject settings = Game.m_settingsMenu;
		settings.SetActive(true);
		UISlider music = settings.transform.Find("Music Slider").GetComponent<UISlider>();
		Assert.Equal(1.0f, music.sliderValue);

		// Moving the slider to 0.25 must reach the Music category at once, and the slider's first
		// child label must show it as a whole percent, 25%.
		music.sliderValue = 0.25f;
		Assert.Equal(0.25f, Audio.GetCategoryVolume("Music", false));
		Assert.Equal("25%", music.GetComponentsInChildren<UILabel>()[0].text);
		// The live volume is overwritten with 1.0 between the store and the load, so reading 0.25
		// afterwards proves the value came back from the stored settings.
		Game.StoreSettings();
		Audio.SetCategoryVolume("Music", 1.0f);
		Game.LoadData();

		Assert.Equal(0.25f, Audio.GetCategoryVolume("Music", false));
	}

	[Fact]
	public void RefHandleKeepsOneSoundWhilePlaying()
	{
		Transform leech = new GameObject("Leech").transform;
		// The handle starts null and Play fills it through ref. While that sound still plays, a
		// second Play with the same handle returns the same map instead of starting a second
		// source under the leech.
		AudioManager.AudioSourceElementMap crawl = null;
		AudioManager.AudioSourceElementMap first = Audio.Play("Leech", "Crawl", Vector3.zero, leech, ref crawl);
		EngineHost.Run(0.5f);

		Assert.Same(first, Audio.Play("Leech", "Crawl", Vector3.zero, leech, ref crawl));
		Assert.Single(leech.GetComponentsInChildren<AudioSource>());
		// By now 0.5 + 0.6 = 1.1 seconds have passed, and the test relies on the crawl clip having
		// ended and its source being removed. The next Play through the handle must therefore
		// build a new, playing map.
		EngineHost.Run(0.6f);
		Assert.Empty(leech.GetComponentsInChildren<AudioSource>());
		Audio.Play("Leech", "Crawl", Vector3.zero, leech, ref crawl);
		Assert.NotSame(first, crawl);
		Assert.True(crawl.m_source.isPlaying);
	}

	[Fact]
	public void FollowedSoundsMoveAndPlacedSoundsStay()
	{
		Transform bug = new GameObject("Bug").transform;
		AudioSource follow = Audio.Play("Mosquito", "Flying", Vector3.zero, bug).m_source;
		// Passing a transform makes the sound follow it, while a null parent pins it at the given
		// point; the checks come after the bug moves to x 5 and one step runs.
		AudioSource placed = Audio.Play("Mantis", "Attack", new Vector3(1, 2, 0), null).m_source;

		bug.position = new Vector3(5, 0, 0);
		EngineHost.Step();

		Assert.Equal(bug.position, follow.transform.position);
		Assert.Equal(new Vector3(1, 2, 0), placed.transform.position);
		// Destroying the followed object takes its sound with it, which shows as Unity's
		// destroyed-object check returning true one step later.
		Object.Destroy(bug.gameObject);
		EngineHost.Step();
		Assert.True(follow == null);
	}

	[Fact]
	public void DimmingEasesAndRestores()
	{
		AudioSource theme = Audio.Play("Music", "Theme", Vector3.zero).m_source;
		// Music is dimmed to 0.3 over 0.5 seconds. At 0.26 s the dimmed volume must lie between
		// 0.6 and 0.7, about halfway down from 1.0, and at 0.52 s it must be 0.3.
		Audio.SetDimmingOverTime("Music", 0.3f, 0.5f);

		EngineHost.Run(0.26f);
		Assert.InRange(Audio.GetCategoryVolume("Music", true), 0.6f, 0.7f);
		EngineHost.Run(0.26f);
		Assert.Equal(0.3f, Audio.GetCategoryVolume("Music", true), 4);
		Assert.Equal(0.3f, theme.volume, 4);
		// The false argument reads the undimmed setting, which dimming leaves at 1.0.
		Assert.Equal(1.0f, Audio.GetCategoryVolume("Music", false));

		// Dimming back to 1.0 over 0.5 s must restore the playing theme within 0.6 s.
		Audio.SetDimmingOverTime("Music", 1.0f, 0.5f);
		EngineHost.Run(0.6f);
		Assert.Equal(1.0f, theme.volume, 4);
	}

	[Fact]
	public void CategoryVolumesScaleNewAndPlayingSounds()
	{
		AudioManager.AudioSourceElementMap boost = Audio.Play("Player Flight", "Boost", Vector3.zero);
		// Changing soundfx from 1.0 to 0.5 must rescale the boost that is already playing, so
		// Player Flight sits under soundfx.
		Audio.SetCategoryVolume("soundfx", 0.5f);
		Assert.Equal(0.5f, boost.m_source.volume);

		Audio.SetCategoryVolume("Player Flight", 0.5f);
		// With soundfx at 0.5, Player Flight at 0.5 and an element volume of 0.5, the result is
		// 0.5 × 0.5 × 0.5 = 0.125. Collect only gets the soundfx factor, 0.5, and Music is outside
		// soundfx, so Theme stays at 1.0.
		Audio.UpdateVolume(boost, 0.5f);
		Assert.Equal(0.125f, boost.m_source.volume);
		Assert.Equal(0.5f, Audio.Play("Collect", "Biomass", Vector3.zero).m_source.volume);
		Assert.Equal(1.0f, Audio.Play("Music", "Theme", Vector3.zero).m_source.volume);
	}

	[Fact]
	public void PauseHoldsPlayingSoundsOnly()
	{
		AudioManager.AudioSourceElementMap theme = null;
		Audio.Play("Music", "Theme", Vector3.zero, null, ref theme);
		AudioManager.AudioSourceElementMap charge = Audio.Play("LadyBug", "Charge", Vector3.zero);
		// Charge is stopped before the pause, so unpausing must not bring it back; its source is
		// expected to be gone.
		Audio.Stop(charge);

		Audio.PauseAll();
		EngineHost.Run(2.0f);
		// played again through its handle, as the leech plays its crawl every frame...
		Assert.Same(theme, Audio.Play("Music", "Theme", Vector3.zero, null, ref theme));
		Assert.False(theme.m_source.isPlaying);
		Audio.UnpauseAll();

		Assert.True(theme.m_source.isPlaying);
		// A time near zero shows that the theme was held where it was paused, rather than running
		// on through the two paused seconds.
		Assert.Equal(0.0f, theme.m_source.time, 3);
		Assert.True(charge.m_source == null);
	}

	[Fact]
	public void UnknownNamesPlayNothing()
	{
		// Unknown category or clip names make Play return null. The other calls with an unknown
		// name or a null handle must just return, and an unknown category reads as volume 0.
		Assert.Null(Audio.Play("Nope", "Theme", Vector3.zero));
		Assert.Null(Audio.Play("Music", "Nope", Vector3.zero));
		Audio.SetCategoryVolume("Nope", 0.5f);
		Audio.SetDimmingOverTime("Nope", 0.5f, 1.0f);
		Assert.Equal(0.0f, Audio.GetCategoryVolume("Nope", true));
		AudioManager.AudioSourceElementMap none = null;
		Audio.Stop(none);
		Audio.UpdateVolume(none, 1.0f);
	}
}
