/*
 * Registers each scene with EngineHost under a name and level index, each with a callback that
 * builds its contents. It also supplies the small builders the level scenes share. Several scenes
 * hold only a camera or a single component; the intro builds a timed cutscene and the garden a
 * straight test run. Box is the base for the ground, pickups, the checkpoint and the bugs, and
 * Pickup wraps it as a trigger carrying a Collectible.
 */
using UnityEngine;

public static partial class GamePrefabs
{
	static void Scenes()
	{
		// Startup has an empty builder, so the scene holds nothing.
		EngineHost.Scene("Startup", StartupLevel, () => { });
		EngineHost.Scene("Main_Menu", MainMenuLevel, () =>
		{
			new GameObject("Menu Camera").AddComponent<Camera>();
			new GameObject("Level Select").AddComponent<LevelSelectController>().scenes = new[] { "Garden_Publish" };
		});
		EngineHost.Scene("LevelLoad_Main", LoadingLevel, () => new GameObject("Loading Camera").AddComponent<Camera>());
		// Loading_Scene is registered under ScoreLevel and holds only the score screen finder.
		EngineHost.Scene("Loading_Scene", ScoreLevel, () => new GameObject("Score Screen").AddComponent<FindScoreScreen>());
		EngineHost.Scene("Level Hub", HubLevel, () => new GameObject("Hub Camera").AddComponent<Camera>());
		EngineHost.Scene("Intro", IntroLevel, IntroScene);
		EngineHost.Scene("Garden_Publish", GardenLevel, GardenScene);
		// The menu and chase scenes come from the class's other parts. MenuScenes registers
		// Main_Menu a second time, this time with the full menu.
		MenuScenes();
		ChaseScenes();
	}

	/// <summary>
	/// A cutscene level: one three-second sequence that unlocks the cutscene on its way.
	/// </summary>
	static void IntroScene()
	{
		USSequencer sequence = new GameObject("Intro Sequence").AddComponent<USSequencer>();
		sequence.Duration = 3.0f;
		UnlockCutsceneEvent unlock = Child<UnlockCutsceneEvent>(sequence.gameObject, "Unlock");
		// The unlock fires one second into the three-second sequence.
		unlock.FireTime = 1.0f;
		unlock.m_cutsceneFilename = "Intro";
		CutsceneController cutscene = new GameObject("Cutscene").AddComponent<CutsceneController>();
		cutscene.m_sequences = new[] { sequence };
		cutscene.m_objectsToDisable = new[] { new GameObject("Intro Set") };
		cutscene.m_skipTime = 2.5f;
		cutscene.m_fadeCamera = new GameObject("Fade Camera");
		// The fade camera's UIPanel starts fully transparent.
		cutscene.m_fadeCamera.AddComponent<UIPanel>().alpha = 0.0f;
	}

	/// <summary>
	/// Makes a new root object whose BoxCollider is centred on the position. Because trigger
	/// defaults to false, callers get solid boxes unless they ask for a trigger.
	/// </summary>
	public static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
		box.transform.position = position;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static Collectible Pickup(Collectible.Type type, Vector3 position)
	{
		// Pickups are unit trigger boxes named after their enum value, for example "FlyEgg".
		Collectible pickup = Box(type.ToString(), position, Vector3.one, true).gameObject.AddComponent<Collectible>();
		pickup.m_type = type;
		return pickup;
	}

	/// <summary>
	/// A straight run along the ground: fly eggs and biomass on the way, a checkpoint, a pill bug, a
	/// ladybug and a leech further on, a camera that follows the player, and the touch overlay.
	/// </summary>
	static void GardenScene()
	{
		// The box is 120 wide and centred at x 50, so it spans x -10 to 110. It is 1 high and
		// centred at y -0.5, so its top is at y 0, where the bugs' feet are placed.
		BoxCollider ground = Box("Ground", new Vector3(50, -0.5f, 0), new Vector3(120, 1, 4));
		ground.gameObject.layer = LayerMask.NameToLayer("Terrain");

		GameObject start = new GameObject("Player Start");
		start.tag = "PlayerStart";
		start.transform.position = new Vector3(0, 1, 0);
		start.AddComponent<PlayerStart>().m_playerType = GameManager.PlayerType.PLAYERTYPE_PLATFORMER;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<SideScrollerCamera>().m_cameraOffset = new Vector3(3, 2, -10);

		for (int i = 0; i < 3; ++i)
		{
			// Eggs at x 3, 5 and 7 (3 + 2i for i = 0, 1 and 2), one unit above the ground.
			Pickup(Collectible.Type.FlyEgg, new Vector3(3 + 2 * i, 1, 0));
		}
		Pickup(Collectible.Type.Biomass, new Vector3(20, 1, 0)).m_amount = 2;

		// A tall trigger at x 15, before the first bug at x 27. Its own transform is given as the
		// spawn point.
		Checkpoint checkpoint = Box("Checkpoint", new Vector3(15, 1, 0), new Vector3(1, 10, 4), true).gameObject.AddComponent<Checkpoint>();
		checkpoint.m_spawnPoint = checkpoint.transform;
		TouchOverlay();
		GardenEnemies();
	}
}
