/*
 * Checks that slow frames lower the stored FPSSettingLevel and the screen size in steps until a
 * floor, that fast frames or the off switch leave them alone, and that the settings slider applies
 * its level on release. Setting reads the stored level, default 1, and RunUntilSettingChanges
 * steps up to 200 frames until it changes.
 */
using UnityEngine;
using Xunit;

public class ResolutionTests : GameTest
{
	static float Setting
	{
		get { return (float)Stored("FPSSettingLevel", 1.0f); }
	}

	static void RunUntilSettingChanges()
	{
		float before = Setting;
		// The 200-step limit stops the loop when the setting never changes, as at the floor.
		for (int i = 0; i < 200 && Setting == before; ++i)
		{
			EngineHost.Step();
		}
	}

	[Fact]
	public void SlowFramesDropTheResolutionStepByStepThenStop()
	{
		EngineHost.SetScreenSize(1024, 768);
		Load(GamePrefabs.GardenLevel);
		// A 1024 × 768 screen is resized to 960 × 720 on load.
		Assert.Equal(960, Screen.width);
		Assert.Equal(720, Screen.height);
		EngineHost.FrameTime = 0.1f;

		RunUntilSettingChanges();
		// With 0.1 s frames the first drop is to 0.8, and the screen becomes 0.8 × 960 × 720 = 768
		// × 576.
		Assert.Equal(0.8f, Setting, 4);
		Assert.Equal(768, Screen.width);
		Assert.Equal(576, Screen.height);
		Assert.False((bool)Stored(Game.m_disableFPSVariable, false));

		RunUntilSettingChanges();
		RunUntilSettingChanges();
		RunUntilSettingChanges();
		// Three more drops end at 0.25, giving width 0.25 × 960 = 240; the off switch is then
		// stored as true and no further drop happens.
		Assert.Equal(0.25f, Setting);
		Assert.Equal(240, Screen.width);
		Assert.True((bool)Stored(Game.m_disableFPSVariable, false));
		RunUntilSettingChanges();
		Assert.Equal(0.25f, Setting);
	}

	[Fact]
	public void FastFramesOrTheOffSwitchKeepTheResolution()
	{
		Load(GamePrefabs.GardenLevel);
		// Twenty seconds at the default frame time never lowers the setting.
		EngineHost.Run(20.0f);
		Assert.Equal(1.0f, Setting);

		// With the off switch set, even 0.1 s frames keep the full 1280 width.
		PlayerProfile.SetValue(Game.m_disableFPSVariable, true);
		EngineHost.FrameTime = 0.1f;
		EngineHost.Run(20.0f);
		Assert.Equal(1.0f, Setting);
		Assert.Equal(1280, Screen.width);
	}

	[Fact]
	public void FpsSliderSetsTheCapOnRelease()
	{
		PlayerProfile.SetValue("FPSSettingLevel", 0.75f);
		Game.m_settingsMenu.SetActive(true);
		EngineHost.Step();
		UISlider slider = Game.m_settingsMenu.GetComponentsInChildren<SliderToLabelStringValue>()[0].GetComponent<UISlider>();
		UILabel label = slider.GetComponentsInChildren<UILabel>()[0];
		// A stored 0.75 shows as slider value 0.5, labelled Medium, and reads back as 0.8.
		Assert.Equal(0.5f, slider.sliderValue);
		Assert.Equal("Medium", label.text);
		Assert.Equal(0.8f, Setting);

		slider.SendMessage("OnPress", true);
		// While the slider is held only the label follows; the setting waits for the release.
		slider.sliderValue = 0.9f;
		Assert.Equal("High", label.text);
		Assert.Equal(0.8f, Setting);

		slider.SendMessage("OnPress", false);
		Assert.Equal(1.0f, Setting);
		// Releasing applies 1.0, sets the off switch and restores the width to 1280.
		Assert.True((bool)Stored(Game.m_disableFPSVariable, false));
		Assert.Equal(1280, Screen.width);
		// After that, changing the slider value applies at once, without another press: Low gives
		// width 768.
		slider.sliderValue = 0.1f;
		Assert.Equal("Low", label.text);
		Assert.Equal(768, Screen.width);
	}
}
