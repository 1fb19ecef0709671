/*
 * Drives menus and HUD through clicks, key presses and slider values and checks what becomes
 * active, selected, labelled or stored. Find fetches a component from a named object, and
 * LevelSelectPanel reaches the level select panel as the parent of the back button that the Play
 * button's SetBackButton names.
 */
using UnityEngine;
using Xunit;

public class UiTests : GameTest
{
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static GameObject LevelSelectPanel()
	{
		return Find<SetBackButton>("Play").m_nextBackButton.transform.parent.gameObject;
	}

	[Fact]
	public void SettingsMenuShowsTheVolumesAndGoesBackWhereItCameFrom()
	{
		// The stored volume must appear on the slider once the settings menu opens.
		PlayerProfile.SetValue("Settings/Volume/SoundFX", 0.75f);
		Load(GamePrefabs.MainMenuLevel);
		GameObject main = GameObject.Find("Main Panel");
		UIButtonKeys options = Find<UIButtonKeys>("Options");
		main.SetActive(false);
		// The main panel is hidden first; the settings menu is given it, the Options button and
		// the Quit object so that going back can restore them.
		Game.DisplaySettingsMenu(main, options, main.transform.Find("Quit").gameObject);
		EngineHost.Step();

		UISlider sound = GameObject.Find("Sound Slider").GetComponent<UISlider>();
		UILabel label = GameObject.Find("Sound Label").GetComponent<UILabel>();
		Assert.Equal(0.75f, sound.sliderValue);
		Assert.Equal("75%", label.text);
		// Moving the slider updates both the label and the soundfx category volume immediately.
		sound.sliderValue = 0.5f;
		Assert.Equal("50%", label.text);
		Assert.Equal(0.5f, Game.AudioManager.GetCategoryVolume("soundfx", false));

		// Escape is held over two steps and then released before checking.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step(2);
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.Step();
		Assert.False(Game.m_settingsMenu.activeSelf);
		Assert.True(main.activeSelf);
		Assert.Same(options.gameObject, UICamera.selectedObject);
		// Going back hides settings, shows the main panel, selects Options and stores the new
		// volume without quitting; a further Escape on the main panel quits.
		Assert.Equal(0.5f, Stored("Settings/Volume/SoundFX", 1.0f));
		Assert.False(EngineHost.QuitRequested);
		Press(KeyCode.Escape);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void BackAndCancelClickTheButtonsTheLastPanelNamed()
	{
		Load(GamePrefabs.MainMenuLevel);
		Press(KeyCode.Escape);
		// Straight after load neither Escape nor Cancel quits.
		Press("Cancel");
		Assert.False(EngineHost.QuitRequested);

		GameObject.Find("Play").SendMessage("OnClick");
		LevelSelectPanel().SetActive(true);
		Press(KeyCode.Escape);
		Assert.False(EngineHost.QuitRequested);
		// With the level select panel shown, Escape still does not quit but Cancel does.
		Press("Cancel");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void HudSwitchesGroupsEasesTheBossMeterAndMarksTheDistance()
	{
		Load(GamePrefabs.GardenLevel);
		HUDManager hud = Game.HUDManager;
		GameObject zapperMeter = hud.GetComponent<ZapperMeterController>().m_zapperMeter;
		// In the garden level the platformer group shows, while the zapper meter stays hidden
		// without a zapper and the biomass and chase groups are off.
		Assert.True(hud.m_platformerHUDObjects[1].activeInHierarchy);
		Assert.False(zapperMeter.activeInHierarchy);
		Assert.False(hud.m_BiomassHUD.activeSelf || hud.m_chaseHUDObjects[0].activeSelf);

		Game.GetCurrentCharacterInfo().HasZapper = true;
		// Re-entering the Platformer state picks up the new zapper and shows its meter; Chase
		// hides it and shows the chase group and camera.
		hud.SetHUDState(HUDManager.HUDState.Platformer);
		Assert.True(zapperMeter.activeInHierarchy);
		hud.SetHUDState(HUDManager.HUDState.Chase);
		Assert.False(zapperMeter.activeInHierarchy);
		Assert.True(hud.m_chaseHUDObjects[1].activeSelf && hud.m_camera.activeSelf);

		hud.UpdateFlyBossHealth(30, 100);
		EngineHost.Step();
		// Boss health 30 of 100 targets 0.7, but the meter eases toward it, reaching only 0.988
		// after one step and 0.7 after three seconds.
		Assert.Equal(0.988f, hud.m_flyBossHealthMeter.sliderValue, 3);
		EngineHost.Run(3.0f);
		Assert.Equal(0.7f, hud.m_flyBossHealthMeter.sliderValue, 2);

		UILabel distance = hud.m_flyDistanceLabel;
		hud.UpdateFlyDistance(4);
		EngineHost.Run(0.3f);
		Assert.Equal("4", distance.text);
		// A distance of 4 shows enlarged at scale 56.3 in its own colour; at 124 the scale is 50
		// and the colour yellow, and at 125 it turns red.
		Assert.Equal(new Vector3(56.3f, 56.3f, 1), distance.transform.localScale);
		Assert.Equal(new Color(0.13671875f, 0.87109375f, 0.203125f), distance.color);
		hud.UpdateFlyDistance(124);
		EngineHost.Run(0.3f);
		Assert.Equal(new Vector3(50, 50, 1), distance.transform.localScale);
		Assert.Equal(Color.yellow, distance.color);
		hud.UpdateFlyDistance(125);
		EngineHost.Run(0.3f);
		Assert.Equal(Color.red, distance.color);
		hud.SetHUDState(HUDManager.HUDState.Ship);
		// Ship shows the ship group and hides chase; None turns off both the camera and the ship
		// group.
		Assert.True(hud.m_shipHUDObjects[0].activeSelf && !hud.m_chaseHUDObjects[1].activeSelf);
		hud.SetHUDState(HUDManager.HUDState.None);
		Assert.False(hud.m_camera.activeSelf || hud.m_shipHUDObjects[0].activeSelf);

		// After an Ara player is created the biomass HUD shows in the Platformer state, though it
		// was hidden earlier, and Chase hides it.
		Game.CreatePlayer(Vector3.zero, GameManager.PlayerType.PLAYERTYPE_PLATFORMER, GameManager.PlayerCharacterType.Ara);
		hud.SetHUDState(HUDManager.HUDState.Platformer);
		Assert.True(hud.m_BiomassHUD.activeSelf);
		hud.SetHUDState(HUDManager.HUDState.Chase);
		Assert.False(hud.m_BiomassHUD.activeSelf);
	}

	[Fact]
	public void ShipHealthShowsOneHullWithinItsRange()
	{
		ShipHealthController ship = Game.HUDManager.m_shipHUDObjects[0].GetComponent<ShipHealthController>();
		Transform hulls = ship.transform;
		// Exactly one hull matching the health from 1 to 6 is shown; 0 and 7 hide all six.
		ship.UpdateShipHealth(6);
		Assert.True(hulls.Find("Hull 6").gameObject.activeSelf);
		ship.UpdateShipHealth(1);
		Assert.True(hulls.Find("Hull 1").gameObject.activeSelf && !hulls.Find("Hull 6").gameObject.activeSelf);
		foreach (int health in new[] { 0, 7 })
		{
			ship.UpdateShipHealth(health);
			for (int i = 1; i <= 6; ++i)
			{
				Assert.False(hulls.Find("Hull " + i).gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void MainMenuLinksItsButtonsWithAndWithoutAchievements()
	{
		Load(GamePrefabs.MainMenuLevel);
		MainMenuManager menu = Find<MainMenuManager>("Main Panel");
		Assert.Same(menu.m_playButton.gameObject, UICamera.selectedObject);
		// With the achievements button active, the navigation links around the play, extras and
		// switch player buttons lead to it.
		Assert.Same(menu.m_achievementsButton, menu.m_playButton.selectOnUp);
		Assert.Same(menu.m_achievementsButton, menu.m_extrasButton.selectOnDown);
		Assert.Same(menu.m_achievementsButton, menu.m_switchPlayerButton.selectOnLeft);
		Assert.Same(menu.m_achievementsButton, menu.m_switchPlayerButton.selectOnRight);

		MainMenuManager noAchievements = ((GameObject)Object.Instantiate(menu.gameObject)).GetComponent<MainMenuManager>();
		// In a copy whose achievements button is inactive, one step relinks the same navigation to
		// skip it, through the extras button.
		noAchievements.m_achievementsButton.gameObject.SetActive(false);
		EngineHost.Step();
		Assert.Same(noAchievements.m_extrasButton, noAchievements.m_playButton.selectOnUp);
		Assert.Same(noAchievements.m_playButton, noAchievements.m_extrasButton.selectOnDown);
		Assert.Same(noAchievements.m_extrasButton, noAchievements.m_switchPlayerButton.selectOnLeft);
		Assert.Same(noAchievements.m_extrasButton, noAchievements.m_switchPlayerButton.selectOnRight);
	}

	[Fact]
	public void LevelSelectButtonsMoveTheSelectionWithinItsLevels()
	{
		Load(GamePrefabs.MainMenuLevel);
		FullScreenSelector selector = LevelSelectPanel().GetComponent<FullScreenSelector>();
		selector.gameObject.SetActive(true);
		EngineHost.Step();
		Transform panel = selector.transform;
		Assert.True(panel.Find("Intro Screen").gameObject.activeSelf && !panel.Find("Garden Screen").gameObject.activeSelf);

		// Previous at the first level stays at 0, and each Next shows that level's screen.
		panel.Find("Previous").SendMessage("OnClick");
		Assert.Equal(0, selector.CurrentLevelSelected);
		panel.Find("Next").SendMessage("OnClick");
		Assert.Equal(1, selector.CurrentLevelSelected);
		Assert.True(panel.Find("Garden Screen").gameObject.activeSelf && !panel.Find("Intro Screen").gameObject.activeSelf);
		panel.Find("Next").SendMessage("OnClick");
		panel.Find("Next").SendMessage("OnClick");
		// Two more Next clicks stop at index 2, the chase screen.
		Assert.Equal(2, selector.CurrentLevelSelected);
		Assert.True(panel.Find("Chase Screen").gameObject.activeSelf);
	}

	[Fact]
	public void MarkButtonShowsItsWeaponLevel()
	{
		// The localization entry is set before loading so the description label can show it.
		Localization.table["Zapper MK3"] = "Zapper, third mark";
		Load(GamePrefabs.UpgradeLevel);
		GameObject.Find("Zapper MK3").SendMessage("OnClick");
		WeaponUIManager zapper = Find<WeaponUIManager>("Zapper Upgrades");
		// Clicking the Zapper MK3 button fills in its cost of 350 and the localized description.
		Assert.Equal("350", zapper.m_costLabel.text);
		Assert.Equal("Zapper, third mark", zapper.m_descriptionLabel.GetComponent<UILabel>().text);
	}

	[Fact]
	public void SliderLabelsCountStepsFromOne()
	{
		UISlider slider = Make<UISlider>("Slider");
		slider.numberOfSteps = 5;
		SliderToLabelIntValue count = slider.gameObject.AddComponent<SliderToLabelIntValue>();
		count.m_intLabel = Make<UILabel>("Count");
		SliderToLabelValue step = slider.gameObject.AddComponent<SliderToLabelValue>();
		step.m_percantageLabel = Make<UILabel>("Step");
		step.m_steps = true;

		// With 5 steps, 0.75 is step 3 of 0 to 4, shown as 4 because labels count from one; 0.0
		// shows 1.
		slider.sliderValue = 0.75f;
		Assert.Equal("4", count.m_intLabel.text);
		Assert.Equal("4", step.m_percantageLabel.text);
		slider.sliderValue = 0.0f;
		Assert.Equal("1", count.m_intLabel.text);
		Assert.Equal("1", step.m_percantageLabel.text);
	}

	[Fact]
	public void TargetingDisplayKeepsItsPlaceWhileTheTargetIsGone()
	{
		TargetingDisplay display = Make<TargetingDisplay>("Crosshair");
		GameObject target = new GameObject("Target");
		display.SetTarget(target);
		target.transform.position = new Vector3(1, 2, 0);
		EngineHost.Step();
		Assert.Equal(new Vector3(1, 2, 0), display.transform.position);

		// While the target is inactive, or after it is destroyed, the display stays where it last
		// followed it.
		target.SetActive(false);
		target.transform.position = new Vector3(5, 5, 0);
		EngineHost.Step();
		Assert.Equal(new Vector3(1, 2, 0), display.transform.position);
		Object.Destroy(target);
		EngineHost.Step();
		Assert.Equal(new Vector3(1, 2, 0), display.transform.position);
	}
}
