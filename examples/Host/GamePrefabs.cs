/*
 * Holds the level indices used by the scene registrations, the level info and the session driver,
 * along with Register, the entry point. It also holds the helpers every other part of the class
 * uses. Register builds four named prefabs (weapon manager, level info, achievements and game
 * manager), then registers the scenes, then creates a ControllerContacts object that survives
 * scene loads. The game manager's prefab calls the audio, GUI, settings and player builders from
 * inside its callback and stores their results on the manager. Child, Child<T> and Inactive are
 * the parenting helpers the builders share.
 */
using UnityEngine;

/// <summary>
/// What the editor would hold: the prefabs the game loads from Resources and the scenes of the
/// build settings, put together from the game's own components.
/// </summary>
public static partial class GamePrefabs
{
	/// <summary>
	/// Indices 0 to 5 are consecutive (UpgradeLevel, 5, is declared in the menus part), while the
	/// playable levels start at 10.
	/// </summary>
	public const int StartupLevel = 0;
	public const int MainMenuLevel = 1;
	public const int LoadingLevel = 2;
	public const int ScoreLevel = 3;
	public const int HubLevel = 4;
	public const int IntroLevel = 10;
	public const int GardenLevel = 11;
	public const int ChaseLevel = 12;

	/// <summary>
	/// Also starts the host's controller contacts, which live through every scene.
	/// </summary>
	public static void Register()
	{
		WeaponManagerPrefab();
		LevelInfoPrefab();
		AchievementPrefab();
		GameManagerPrefab();
		Scenes();
		// The contacts object is created once and kept with DontDestroyOnLoad, so its LateUpdate
		// keeps sending ground hits to the CharacterControllers of later scenes.
		GameObject contacts = new GameObject("Controller Contacts");
		contacts.AddComponent<ControllerContacts>();
		Object.DontDestroyOnLoad(contacts);
	}

	/// <summary>
	/// Setting parent keeps the new object's world rotation, which is identity, so a turned parent
	/// leaves the child with a non-identity local rotation. That is why Part in the enemies part
	/// resets localRotation.
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>
	/// Same as Child, then adds one component of type T and returns it; callers reach the object
	/// through its gameObject.
	/// </summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Returns the same object, so a deactivated object can be created in a single expression.
	/// </summary>
	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static void WeaponManagerPrefab()
	{
		EngineHost.Prefab("Weapon Manager", root =>
		{
			WeaponManager weapons = root.AddComponent<WeaponManager>();
			weapons.m_weapons = new WeaponManager.WeaponData[6];
			// Swatter levels 0 to 2 fill slots 0 to 2, and zapper levels fill slots 3 to 5. Damage
			// is level + 1. Swatter costs are 0, 100 and 200 (level × 100), and zapper costs are
			// 150, 250 and 350 (150 + level × 100).
			for (int level = 0; level < 3; ++level)
			{
				weapons.m_weapons[level] = new WeaponManager.WeaponData { m_type = WeaponManager.WeaponType.Swatter, m_level = level, m_damage = level + 1, m_cost = level * 100, m_descriptionKey = "Swatter MK" + (level + 1) };
				weapons.m_weapons[level + 3] = new WeaponManager.WeaponData { m_type = WeaponManager.WeaponType.Zapper, m_level = level, m_damage = level + 1, m_cost = 150 + level * 100, m_descriptionKey = "Zapper MK" + (level + 1) };
			}
		});
	}

	static void LevelInfoPrefab()
	{
		EngineHost.Prefab("Game Level Info", root =>
		{
			// Entries pair each name with its level index. Only Garden gets collectible counts and
			// a 60-second completion time, and Intro is marked as a cutscene.
			root.AddComponent<GameLevelInfo>().m_levelInformation = new[]
			{
				new GameLevelInfo.LevelStatistics { m_name = "Intro", m_levelIndex = IntroLevel, m_cutscene = true },
				new GameLevelInfo.LevelStatistics { m_name = "Garden", m_levelIndex = GardenLevel, m_bugEggs = 3, m_goldenLarvaeBiomass = 2, m_numGoldenLarvae = 3, m_timeToComplete = 60.0f },
				new GameLevelInfo.LevelStatistics { m_name = "Chase", m_levelIndex = ChaseLevel },
			};
		});
	}

	static void AchievementPrefab()
	{
		EngineHost.Prefab("AchievementManager", root =>
		{
			root.AddComponent<AchievementController>().m_achievements = new[]
			{
				new AchievementController.AchievementMapEntry { friendlyName = "golden_larvae_hunter", achievementID = "ACH_GOLDEN_LARVAE" },
				new AchievementController.AchievementMapEntry { friendlyName = "lover_not_a_swatter", achievementID = "ACH_LOVER" },
			};
		});
	}

	static void GameManagerPrefab()
	{
		EngineHost.Prefab("Game Manager", root =>
		{
			GameManager manager = root.AddComponent<GameManager>();
			manager.m_waterBreakThroughForce = 12.0f;
			root.AddComponent<AnalyticsManager>().m_analyticsKey = "HOST-ANALYTICS-KEY";
			// These sub-prefabs are built with a null name, unlike the four top-level prefabs, and
			// exist only as references stored on the manager.
			manager.m_audioManager = AudioPrefab();
			manager.m_inputManagerObject = EngineHost.Prefab(null, input =>
			{
				input.name = "Input Manager";
				input.AddComponent<InputManager>();
			});
			manager.m_GUI = GuiPrefab();
			// The GUI camera is a child of the manager root and is already inactive when its
			// Camera is added.
			manager.m_GUI_Camera = Inactive(Child(root, "GUI Camera"));
			manager.m_GUI_Camera.AddComponent<Camera>();
			manager.m_pauseMenu = EngineHost.Prefab(null, menu =>
			{
				menu.name = "Pause Menu";
				Inactive(menu);
				Child<UIPauseMenuResume>(menu, "Resume");
				Child<UIPauseMenuQuit>(menu, "Quit");
			});
			manager.m_settingsMenu = SettingsPrefab();
			// Inactive returns the popup, so its name can be set in the same expression.
			manager.m_scorePopup = EngineHost.Prefab(null, popup => Inactive(popup).name = "Score Popup");
			manager.m_loadingScreen = EngineHost.Prefab(null, loading => loading.name = "Loading Screen");
			// Zak and Ara come from the same builder and differ only in name.
			manager.m_platformerPlayerPrefabZak = PlayerPrefab("Zak");
			manager.m_platformerPlayerPrefabAra = PlayerPrefab("Ara");
			manager.m_flyChasePlayerPrefab = FlyerPrefab();
		});
	}

	/// <summary>
	/// Music, and the sound effect categories under "soundfx". Clips are silent placeholders of
	/// the given length.
	/// </summary>
	static GameObject AudioPrefab()
	{
		return EngineHost.Prefab(null, root =>
		{
			root.name = "Audio Manager";
			AudioManager audio = root.AddComponent<AudioManager>();
			// Ten categories in all. The sound effect groups name "soundfx" as their parent, while
			// Music and soundfx have none.
			audio.m_categories = new[]
			{
				Category("Music", null, Sound("Theme", 120f, true)),
				Category("soundfx", null),
				Category("Collect", "soundfx", Sound("Fly Egg", 0.5f), Sound("Biomass", 0.5f), Sound("FullBiomass", 1f)),
				Category("COM", "soundfx", Sound("Activate", 1f), Sound("Spawn", 1f)),
				Category("LadyBug", "soundfx", Sound("Charge", 1f), Sound("HitWall", 0.5f), Sound("Attack", 1f)),
				Category("Leech", "soundfx", Sound("Crawl", 1f), Sound("Attack", 0.5f)),
				Category("Mantis", "soundfx", Sound("Attack", 0.5f)),
				Category("Mosquito", "soundfx", Sound("Flying", 1f, true), Sound("Attack", 0.5f)),
				Category("PillBug", "soundfx", Sound("CurlUp", 0.5f), Sound("Unroll", 0.5f), Sound("Roll", 1f)),
				Category("Player Flight", "soundfx", Sound("Jetpack", 1f), Sound("Boost", 1f, true)),
			};
		});
	}

	/// <summary>
	/// The params array becomes m_elements as given; with no sounds, as for soundfx, it is an empty
	/// array.
	/// </summary>
	public static AudioManager.AudioCategory Category(string name, string parent, params AudioManager.AudioElement[] sounds)
	{
		return new AudioManager.AudioCategory { m_name = name, m_parent = parent, m_elements = sounds };
	}

	public static AudioManager.AudioElement Sound(string name, float seconds, bool loop = false)
	{
		// A mono clip at 22050 samples a second, so its length in samples is seconds × 22050 cut
		// to an int: 0.5 s gives 11025 and 120 s gives 2646000.
		return new AudioManager.AudioElement { m_name = name, m_loop = loop, m_clip = AudioClip.Create(name, (int)(seconds * 22050), 1, 22050, false, false) };
	}
}
