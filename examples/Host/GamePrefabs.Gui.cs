/*
 * Builds the two UI prefabs the game manager holds: the in-level HUD and the settings menu. Each
 * is assembled inside an EngineHost.Prefab callback from empty child objects that are then given
 * the game's UI components. The HUD sorts its children into arrays by play mode (chase, platformer
 * and ship) and keeps some objects inactive from the start. Label is the shared helper for hanging
 * a UILabel under a parent, and the menu builders use it too.
 */
using UnityEngine;

public static partial class GamePrefabs
{
	/// <summary>
	/// Creates a child at the parent's local origin that carries a UILabel. The weapon upgrade
	/// screens use it as well.
	/// </summary>
	public static UILabel Label(GameObject parent, string name)
	{
		return Child<UILabel>(parent, name);
	}

	/// <summary>
	/// The result is stored as the game manager's m_GUI. The HUD manager, the zapper meter
	/// controller and the root UIPanel all sit on the prefab's root.
	/// </summary>
	static GameObject GuiPrefab()
	{
		return EngineHost.Prefab(null, gui =>
		{
			gui.name = "GUI";
			HUDManager hud = gui.AddComponent<HUDManager>();
			ZapperMeterController zapper = gui.AddComponent<ZapperMeterController>();
			hud.m_rootPanel = gui.AddComponent<UIPanel>();
			hud.m_camera = Child(gui, "HUD Camera");
			hud.m_camera.AddComponent<Camera>();
			// The cutscene skip camera and button start inactive, as do the fly whack background
			// and label further down.
			hud.m_cutsceneSkipCamera = Inactive(Child(gui, "Cutscene Skip Camera"));
			hud.m_skipCutsceneButton = Inactive(Child(gui, "Skip Cutscene Button"));

			GameObject distance = Child(gui, "Fly Distance");
			hud.m_flyDistanceLabel = Label(distance, "Distance Label");
			GameObject bossHealth = Child(gui, "Boss Health");
			hud.m_flyBossHealthMeter = Child<UISlider>(bossHealth, "Boss Health Meter");
			hud.m_flyBossHealthUILabel = Label(bossHealth, "Boss Health Label");
			// Distance and boss health make up the chase HUD. The egg counter and weapon HUD below
			// make up the platformer HUD, and the ship health object alone makes up the ship HUD.
			hud.m_chaseHUDObjects = new[] { distance, bossHealth };
			hud.m_FlyWhackBG = Inactive(Child(gui, "Fly Whack Background"));
			hud.m_FlyWhackLabel = Inactive(Child(gui, "Fly Whack Label"));

			GameObject eggs = Child(gui, "Egg Counter");
			hud.m_collectibleUnlockLabel = Label(eggs, "Unlock Label");
			GameObject weapons = Child(gui, "Weapon HUD");
			// The zapper meter is nested under the weapon HUD group rather than on the root, where
			// its controller lives.
			zapper.m_zapperMeter = Child(weapons, "Zapper Meter");
			hud.m_platformerHUDObjects = new[] { eggs, weapons };
			hud.m_BiomassHUD = Child(gui, "Biomass Counter");

			ShipHealthController ship = Child<ShipHealthController>(gui, "Ship Health");
			// Six hull objects named Hull 1 to Hull 6, because the name adds one to the zero-based
			// index. They fill the ship controller's m_healthStatus, which is written by name
			// through EngineHost.SetField.
			GameObject[] status = new GameObject[6];
			for (int i = 0; i < status.Length; ++i)
			{
				status[i] = Child(ship.gameObject, "Hull " + (i + 1));
			}
			EngineHost.SetField(ship, "m_healthStatus", status);
			hud.m_shipHUDObjects = new[] { ship.gameObject };
		});
	}

	/// <summary>
	/// Volume sliders with percentage labels, the invert-flight toggle, the FPS slider and the back
	/// button.
	/// </summary>
	static GameObject SettingsPrefab()
	{
		return EngineHost.Prefab(null, menu =>
		{
			menu.name = "Settings Menu";
			SettingsPanel panel = menu.AddComponent<SettingsPanel>();
			panel.m_settingsBackButton = Child<SettingsBackButtonAction>(menu, "Back Button");
			// The back button gets the same UIButtonKeys component that the main menu buttons
			// carry.
			panel.m_settingsBackButton.gameObject.AddComponent<UIButtonKeys>();

			UISlider music = Child<UISlider>(menu, "Music Slider");
			music.gameObject.AddComponent<SettingsMusicSlider>();
			SliderToLabelValue musicLabel = music.gameObject.AddComponent<SliderToLabelValue>();
			musicLabel.m_percantageLabel = Label(music.gameObject, "Music Label");
			// The multiplier of 100 suits a percentage label: a slider at 0.75 times 100 is 75.
			// The sound slider below gets the same setup.
			musicLabel.m_multiplyValue = 100.0f;

			UISlider sound = Child<UISlider>(menu, "Sound Slider");
			sound.gameObject.AddComponent<SettingsSoundFXSlider>();
			SliderToLabelValue soundLabel = sound.gameObject.AddComponent<SliderToLabelValue>();
			soundLabel.m_percantageLabel = Label(sound.gameObject, "Sound Label");
			soundLabel.m_multiplyValue = 100.0f;

			// The invert toggle is only a child carrying its component; nothing else is wired to
			// it.
			Child<SettingsInvertFlightControls>(menu, "Invert Flight Toggle");

			// The FPS slider sits in its own group, which is handed to the label component as
			// m_disableGroup. Its label carries a UILocalize that is also stored on that
			// component, along with the three step values 0.6, 0.8 and 1.0.
			GameObject fpsGroup = Child(menu, "FPS Group");
			UISlider fps = Child<UISlider>(fpsGroup, "FPS Slider");
			SliderToLabelStringValue fpsLabel = fps.gameObject.AddComponent<SliderToLabelStringValue>();
			fpsLabel.m_stringLabel = Label(fps.gameObject, "FPS Label");
			fpsLabel.m_localizeComponent = fpsLabel.m_stringLabel.gameObject.AddComponent<UILocalize>();
			fpsLabel.m_disableGroup = fpsGroup;
			fpsLabel.m_stepValues = new[] { 0.6f, 0.8f, 1.0f };
		});
	}
}
