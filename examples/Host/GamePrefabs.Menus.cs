using UnityEngine;

public static partial class GamePrefabs
{
	public const int UpgradeLevel = 5;

	static void MenuScenes()
	{
		EngineHost.Scene("Main_Menu", MainMenuLevel, MainMenuScene);
		EngineHost.Scene("Upgrade_Menu", UpgradeLevel, UpgradeScene);
	}

	/// <summary>
	/// The main panel's buttons with their key links, the back key, and the level select panel
	/// that Play leads to. Back from the level select goes to Quit.
	/// </summary>
	static void MainMenuScene()
	{
		new GameObject("Menu Camera").AddComponent<Camera>();
		new GameObject("Level Select").AddComponent<LevelSelectController>().scenes = new[] { "Garden_Publish" };
		BackButtonManager back = new GameObject("Back Button Manager").AddComponent<BackButtonManager>();

		GameObject panel = new GameObject("Main Panel");
		MainMenuManager menu = panel.AddComponent<MainMenuManager>();
		menu.m_playButton = Child<UIButtonKeys>(panel, "Play");
		menu.m_playButton.gameObject.AddComponent<SelectOnEnable>();
		menu.m_extrasButton = Child<UIButtonKeys>(panel, "Extras");
		menu.m_switchPlayerButton = Child<UIButtonKeys>(panel, "Switch Player");
		menu.m_achievementsButton = Child<UIButtonKeys>(panel, "Achievements");
		Child<UIButtonKeys>(panel, "Options");
		GameObject quit = Child<UIPauseMenuQuit>(panel, "Quit").gameObject;

		GameObject levels = Inactive(new GameObject("Level Select Panel"));
		levels.AddComponent<FullScreenSelector>().m_levelScreens = new[] { Child(levels, "Intro Screen"), Child(levels, "Garden Screen"), Child(levels, "Chase Screen") };
		Child<LevelSelectNextButton>(levels, "Next").levelSelectPanel = levels;
		Child<LevelSelectPreviousButton>(levels, "Previous").levelSelectPanel = levels;
		GameObject levelsBack = Child(levels, "Back");
		BackTo(levelsBack, back, quit);
		BackTo(menu.m_playButton.gameObject, back, levelsBack);
	}

	static void BackTo(GameObject button, BackButtonManager manager, GameObject next)
	{
		SetBackButton set = button.AddComponent<SetBackButton>();
		set.m_backButtonManager = manager;
		set.m_nextBackButton = next;
	}

	/// <summary>
	/// One upgrade screen a weapon: cost and description labels and a mark button a level.
	/// </summary>
	static void UpgradeScene()
	{
		new GameObject("Upgrade Camera").AddComponent<Camera>();
		foreach (WeaponManager.WeaponType type in new[] { WeaponManager.WeaponType.Swatter, WeaponManager.WeaponType.Zapper })
		{
			WeaponUIManager screen = new GameObject(type + " Upgrades").AddComponent<WeaponUIManager>();
			screen.m_weaponType = type;
			screen.m_costLabel = Label(screen.gameObject, "Cost");
			screen.m_descriptionLabel = Label(screen.gameObject, "Description").gameObject.AddComponent<UILocalize>();
			for (int level = 0; level < 3; ++level)
			{
				MarkButton mark = Child<MarkButton>(screen.gameObject, type + " MK" + (level + 1));
				mark.m_weaponManager = screen;
				mark.m_weaponLevel = level;
			}
		}
	}

	/// <summary>
	/// The touch controls of a level on a 1280 x 720 screen (GUI rects, top-left origin): jump in
	/// the bottom right corner, attack to its left, zap above jump.
	/// </summary>
	public static LevelOverlay TouchOverlay()
	{
		LevelOverlay overlay = new GameObject("Touch Overlay").AddComponent<LevelOverlay>();
		overlay.m_jumpArea = new Rect(1080, 520, 200, 200);
		overlay.m_attackArea = new Rect(880, 520, 200, 200);
		overlay.m_zapArea = new Rect(1080, 320, 200, 200);
		overlay.m_stickBase = Child<GUITexture>(overlay.gameObject, "Stick Base");
		overlay.m_stickBase.pixelInset = new Rect(0, 0, 128, 128);
		overlay.m_stickThumb = Child<GUITexture>(overlay.gameObject, "Stick Thumb");
		overlay.m_stickThumb.pixelInset = new Rect(0, 0, 64, 64);
		return overlay;
	}
}
