/*
 * Acts as the persistent hub of the game: a single manager object, created on first access to
 * Instance, that spawns and keeps the audio, input, HUD and menu objects across scene loads. Each
 * frame Update dispatches on the current GameState, which drives pause input, the
 * adaptive-resolution check, distance-based activation of tagged objects and the cutscene and Guze
 * flows. Level progress (eggs, biomass, secrets, best times, golden larvae) is gathered during a
 * run and written to PlayerProfile when the level ends. The required order is Create, then
 * LoadPrefabs, then LoadSettings, then InitFPS, because later steps use the managers and screen
 * data set up by earlier ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main game manager singleton that spawns all the managers
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Public Variables

	public float m_waterBreakThroughForce = 200.0f;

	public List<GameObject> m_bugSplatAudioSourceInstances = new List<GameObject>();

	/// <summary>
	/// Simple Enum for handling different game states
	/// </summary>
	public enum GameState
	{
		Play,
		Cutscene,
		Menu,
		None,
		Guze,
	}	

	/// <summary>
	/// The type of player
	/// </summary>
	public enum PlayerType
	{
		PLAYERTYPE_PLATFORMER,	///< Platformer player
		PLAYERTYPE_FLYING,		///< Flying player
		PLAYERTYPE_NONE,		///< No player
	}

	public enum PlayerCharacterType
	{
		Zak,
		Ara,
	}

	#endregion

	#region Constants

	private const string LEVEL_END_SCENE = "Level End";
	private const string LEVEL_HUB_SCENE = "Level Hub";

	private const string GAME_DATA_FILENAME = "playerdata";

	// Distance squared to enable / disable object if they aren't visible
	private const float DISTANCE_SQR_TO_ENABLE = 2500.0f;

	public const string PLAYER_SWAT_ACTION = "Swat";
	public const string PLAYER_FIRE_ACTION = "Fire2";
	public const string PLAYER_GAS_ACTION = "Fire3";
	public const string PLAYER_AIM_AXIS_X = "Aim Horizontal";
	public const string PLAYER_AIM_AXIS_Y = "Aim Vertical";

	#endregion

	#region Public Interface

	/// <summary>
	/// Platformer GameManager singleton to use to access the world
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			// m_appIsQuitting stops a new manager being built while the application shuts down, so
			// during quit this returns the existing instance or null.
			if (m_platformerManagerInstance == null && !m_appIsQuitting)
			{
				Create();
			}

			return m_platformerManagerInstance;
		}
	}

	/// <summary>
	/// Platformer player object to use to access the player
	/// </summary>
	private static GameObject m_playerInstance = null;
	/// <summary>
	/// Backed by a static field, so the player reference is shared by every GameManager object and
	/// stays after the manager object is replaced.
	/// </summary>
	public GameObject PlayerObject { get { return m_playerInstance; } }

	/// <summary>
	/// Retrieve the level info about the completed platformer level
	/// </summary>
	public GameLevelInfo.LevelStatistics LevelStatistics
	{
		get { return m_levelStats; }
	}

	public bool CreditsMode
	{
		get { return m_playingCredits; }
		set { m_playingCredits = value; }
	}

	public string CurrentLevelName
	{
		get { return m_CurrentLevelName; }
	}

	public int LevelIndex
	{
		get { return m_CurrentLevelIndex; }
	}

	public bool CutsceneLevel
	{
		get { return m_CutsceneLevel; }
		set { m_CutsceneLevel = value; }
	}

	public LevelLoadInfo LoadingInformation
	{
		get { return m_levelLoadInfo; }
	}

	public bool AllowPause
	{
		get { return m_allowPause; }
		set { m_allowPause = value; }
	}

	public PlayerType CurrentPlayerType
	{
		get { return m_currentPlayerType; }
	}

	public AnalyticsManager Analytics
	{
		get { return m_analytics; }
	}
	

	public PlayerCharacterType CurrentCharacterType
	{
		get { return m_currentPlayerCharacterType; }
	}

	public GameState State
	{
		get { return m_gameState; }
		set { m_gameState = value; }
	}

	public bool UseInvertedControlsForFlight
	{
		get { return m_invertControlForFlight; }
		set { m_invertControlForFlight = value; }
	}

	/// <summary>
	/// Get count of active objects
	/// </summary>
	public int ActiveObjectCount
	{
		get { return m_activeObjectCount; }
	}

	public PlayerInfo PlayerInfo
	{
		get { return m_playerInfo; }
	}

	/// <summary>
	/// AudioManager prefab
	/// </summary>
	public GameObject m_audioManager;

	/// <summary>
	/// Num of eggs the player has collection on this level run
	/// </summary>
	public int LevelFlyEggCount
	{
		// Counts eggs for the current run only; OnLevelWasLoaded and LoadLevelHUB set it back to
		// zero.
		get { return m_currentLevelStatus.m_flyEggCount; }
	}

	/// <summary>
	/// Num of eggs the player has collected on ALL levels. 
	/// </summary>
	public int TotalFlyEggCount
	{
		// Stored total across levels; OnLevelEnd adds only the gain over a level's previous best,
		// e.g. best 3 and new run 7 adds 4.
		get { return (int)PlayerProfile.GetValue("BugEggs", 0); }
	}

	public int TotalBiomassCount
	{
		get { return m_biomassTotal; }
	}

	public int SecretsCount
	{
		get { return this.m_secretsTotal; }
		set { this.m_secretsTotal = value; }
	}

	public bool ReturnToScore
	{
		get { return this.m_loadBackToScore; }
		set { this.m_loadBackToScore = value; }
	}

	public bool DisplayCutsceneSkipButton
	{
		get { return this.m_displayCutsceneSkipButton; }
		set { this.m_displayCutsceneSkipButton = value; }
	}

	#endregion

	#region Public Unity inspector variables

	public GameObject m_pauseMenu;
	public GameObject m_settingsMenu;
	public GameObject m_scorePopup;
	public GameObject m_loadingScreen;
	public Texture2D m_nvidiaSuitOverrideColour;
	public Texture2D m_nvidiaSuitOverrideSpec;
	public float m_TimeForScore;

	#endregion

	#region Private Variables

	private int m_Deaths;
	/// <summary>
	/// Starts at 11, the same default OnLevelEnd and CreatePlayer use for the stored "Furthest
	/// Level".
	/// </summary>
	private int m_CurrentLevelIndex = 11;
	LevelLoadInfo m_levelLoadInfo;
	public GameObject m_inputManagerObject;
	public GameObject m_GUI;
	public GameObject m_GUI_Camera;

	/// <summary>
	/// Filled by CollectManageObjects when a player is created; RunObjectManager switches these on
	/// and off by distance from the player.
	/// </summary>
	GameObject[] m_managedObjects;
	string[] TAGS_TO_MANAGE = { "Enemy", "Bug" };
	PlayerInfo m_playerInfo = new PlayerInfo();
	GameState m_gameState = GameState.None;
	GameLevelInfo.LevelStatistics m_levelStats;
	bool m_playingCredits;
	string m_CurrentLevelName;
	bool m_CutsceneLevel;
	LevelStatus m_currentLevelStatus = new LevelStatus();
	public PlayerPlatformerController m_platformerPlayerPrefabZak;
	public PlayerPlatformerController m_platformerPlayerPrefabAra;
	public PlayerFlyChaseController m_flyChasePlayerPrefab;


	float m_screenFlashTimer = 0.0f;

	private bool m_shouldCheckGraphicsFeatures;

	// manager instances
	AudioManager m_audioManagerInstance;
	GameObject m_inputManagerInstance;
	InputManager m_inputManager;
	HUDManager m_hudManager;
	GameObject m_screenFlashObject;

	Vector2 m_standardScreenRes;

	/// <summary>
	/// Flag is used to check whether the player should be allowed to pause
	/// </summary>
	private bool m_allowPause = false;
	/// <summary>
	/// Counts only objects that RunObjectManager has switched on since the last
	/// CollectManageObjects, which resets it to zero.
	/// </summary>
	private int m_activeObjectCount;
	private bool m_invertControlForFlight;
	private PlayerType m_currentPlayerType = PlayerType.PLAYERTYPE_NONE;
	private PlayerCharacterType m_currentPlayerCharacterType = PlayerCharacterType.Zak;

	AnalyticsManager m_analytics;

	private int m_secretsTotal;
	private GameObject m_targetObject;
	private int m_numBaddiesKilled;

	private int m_biomassTotal;

	private string m_flightChaseSceneName;
	private USSequencer[] m_currentCutscenes;
	private GameObject[] m_gameObjectsToDisable;
	private CutsceneController m_currentCutsceneController;
	private float m_skipSequenceTime;
	private bool m_loadBackToScore;

	private GameObject m_fadeCamera;
	private bool m_endLevel;
	public GameObject m_amazonGameCirclePrefab;

	private float m_oldTimeScale;
	private bool m_paused;

	#endregion

	#region Constructors
	private void OnApplicationQuit()
	{
		// Set before the cache is deleted so any later Instance access during shutdown does not
		// rebuild the manager.
		m_appIsQuitting = true;
		DeleteCache();
	}

	/// <summary>
	/// Deletes the temporary cache folder and its whole contents; an IOException is logged and
	/// otherwise ignored.
	/// </summary>
	private void DeleteCache()
	{
		if(System.IO.Directory.Exists(Application.temporaryCachePath))
		{
			Debug.Log("Deleting cache");
			try
			{
				System.IO.Directory.Delete(Application.temporaryCachePath, true);
			}
			catch(System.IO.IOException e)
			{
				Debug.LogError(e.Message);
			}
		}
		else
		{
			Debug.Log("No Cache to delete");
		}
	}

	public void AllowPauseEndOfFrame()
	{
		// Pausing is enabled at the end of the next Update, after CheckInput has run, so a pause
		// press in that same frame is not acted on.
		m_enablePauseEndOfFrame = true;
	}

	/// <summary>
	/// Builds the singleton: removes any other GameManager objects, clones the "Game Manager"
	/// prefab from Resources, keeps it across scene loads, then sets up managers, settings, the
	/// screen flash and the resolution in that order.
	/// </summary>
	private static void Create()
	{
		// find all platformer managers
		DestroyGameManagerInstances();
      
		GameObject platformerManagerPrefab = Resources.Load("Game Manager") as GameObject;
		if (platformerManagerPrefab == null)
		{
			Debug.LogError("!!!EPIC FAILURE!!! No \"Game Manager\" prefab has been found in the Resources folder");
			Application.Quit();
		}

		// Instantiate runs Awake on the clone before the static field below is assigned.
		GameObject newInstanceObject = (GameObject)Instantiate(platformerManagerPrefab);
		DontDestroyOnLoad(newInstanceObject);
		m_platformerManagerInstance = newInstanceObject.GetComponent<GameManager>();

		if (m_platformerManagerInstance == null)
		{
			Debug.LogError("!!!EPIC FAILURE!!! The \"Game Manager\" prefab doesn't have a GameManager script attached");
			Application.Quit();
		}

		// now init everything
		m_platformerManagerInstance.LoadPrefabs();
		
		// load settings
		m_platformerManagerInstance.LoadSettings();

		// setup screen flash
		Texture2D screenFlashTexture;
		// A 1x1 red texture is enough because the GUITexture stretches it over the screen.
		screenFlashTexture = new Texture2D(1, 1);
		screenFlashTexture.SetPixel(0, 0, Color.red);
		screenFlashTexture.Apply();

		GameObject screenFlashGameObject = new GameObject("Screen Flash");
		screenFlashGameObject.transform.parent = newInstanceObject.transform;
		// With zero X and Y scale the GUITexture's size comes from pixelInset alone, which is set
		// to the whole screen at creation time.
		screenFlashGameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		GUITexture guiTexture = screenFlashGameObject.AddComponent<GUITexture>();
		guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		guiTexture.color = Color.red;
		guiTexture.texture = screenFlashTexture;
		screenFlashGameObject.SetActive(false);

		// store reference
		m_platformerManagerInstance.m_screenFlashObject = screenFlashGameObject;

		// init resolution (we can confirm this to adjust it for lower power devices
		m_platformerManagerInstance.InitFPS();
	}

	/// <summary>
	/// Clones each inspector prefab, parents it to the manager and overwrites the field with the
	/// clone, so after this call those fields refer to scene instances, not prefabs.
	/// </summary>
	void LoadPrefabs()
	{

		GameObject audioManager = (GameObject)Instantiate(m_audioManager);
		audioManager.transform.parent = transform;
		m_audioManagerInstance = audioManager.GetComponent<AudioManager>();
		DontDestroyOnLoad(audioManager);

		m_inputManagerInstance = (GameObject)Instantiate(m_inputManagerObject);
		m_inputManagerInstance.transform.parent = transform;
		m_inputManager = m_inputManagerInstance.GetComponent<InputManager>();
		DontDestroyOnLoad(m_inputManagerInstance);

		// Clones of the GUI and settings menu are placed at the manager's origin.
		m_GUI = (GameObject)Instantiate(m_GUI);
		m_GUI.transform.parent = transform;
		m_GUI.transform.localPosition = Vector3.zero;

		m_pauseMenu = (GameObject)Instantiate(m_pauseMenu);
		m_pauseMenu.transform.parent = transform;

		m_scorePopup = (GameObject)Instantiate(m_scorePopup);
		m_scorePopup.transform.parent = transform;

		m_loadingScreen = (GameObject)Instantiate(m_loadingScreen);
		m_loadingScreen.transform.parent = transform;

		m_settingsMenu = (GameObject)Instantiate(m_settingsMenu);
		m_settingsMenu.transform.parent = transform;
		m_settingsMenu.transform.localPosition = Vector3.zero;
		m_settingsMenu.SetActive(false);

		m_analytics = GetComponent<AnalyticsManager>();

		NGUITools.SetActive(m_loadingScreen, false);
		m_hudManager = m_GUI.GetComponent<HUDManager>();

		// The HUD starts hidden; CreatePlayer later chooses its state.
		m_hudManager.EnableHUD(false);

		DontDestroyOnLoad(m_pauseMenu);
		DontDestroyOnLoad(m_scorePopup);
		DontDestroyOnLoad(m_loadingScreen);
		DontDestroyOnLoad(m_settingsMenu);
		DontDestroyOnLoad(m_GUI);

		// make sure we distribute the golden larvae
		TryFixLarvae();

		// update player profile version
		PlayerProfile.SetValue("Version", 1);
		// Larvae counts are recalculated before the profile version is written and the profile
		// saved.
		PlayerProfile.Save();
	}

	/// <summary>
	/// Recomputes the stored larvae count of every level from its saved best stats, without sending
	/// analytics.
	/// </summary>
	private void TryFixLarvae()
	{
		int version = (int)PlayerProfile.GetValue("Version", 0);

		foreach (GameLevelInfo.LevelStatistics levelInfo in GameLevelInfo.Instance.m_levelInformation)
		{
			CheckGoldenLarvae(levelInfo, false);
		}
	}

	/// <summary>
	/// Needs m_audioManagerInstance, so it must run after LoadPrefabs; missing entries fall back to
	/// full volume and non-inverted flight controls.
	/// </summary>
	private void LoadSettings()
	{
		float musicVolume = (float)PlayerProfile.GetValue("Settings/Volume/Music", 1.0f);
		float soundVolume = (float)PlayerProfile.GetValue("Settings/Volume/SoundFX", 1.0f);

		m_audioManagerInstance.SetCategoryVolume("Music", musicVolume);
		m_audioManagerInstance.SetCategoryVolume("soundfx", soundVolume);

		UseInvertedControlsForFlight = (bool)PlayerProfile.GetValue("Settings/Flight/Invert", false);
	}

	/// <summary>
	/// Writes the same keys LoadSettings reads; the category names "Music" and "soundfx" must match
	/// between the two.
	/// </summary>
	public void StoreSettings()
	{
		float musicVolume = m_audioManagerInstance.GetCategoryVolume("Music", false);
		float soundVolume = m_audioManagerInstance.GetCategoryVolume("soundfx", false);

		PlayerProfile.SetValue("Settings/Flight/Invert", UseInvertedControlsForFlight);
		PlayerProfile.SetValue("Settings/Volume/Music", musicVolume);
		PlayerProfile.SetValue("Settings/Volume/SoundFX", soundVolume);

		PlayerProfile.Save();
	}

	/// <summary>
	/// While the static field is still null every GameManager found is destroyed; afterwards only
	/// copies other than the singleton are.
	/// </summary>
	private static void DestroyGameManagerInstances()
	{
		// check to see if the object already exists
		Object[] gameManagerObjects = FindObjectsOfType(typeof(GameManager));
		foreach (GameManager gameManager in gameManagerObjects)
		{
			if (gameManager != m_platformerManagerInstance)
			{
				Destroy(gameManager.gameObject);
			}
		}
	}
	#endregion

	#region General Interfaces

	/// <summary>
	/// Update counts the timer down and hides the red overlay once it reaches zero or less.
	/// </summary>
	public void FlashScreen(float seconds)
	{
		m_screenFlashTimer = seconds;
		m_screenFlashObject.SetActive(true);
	}

	public void DisplaySettingsMenu(GameObject panelToGoBackTo, UIButtonKeys buttonToSelect, GameObject backButtonToReturnTo)
	{
		m_settingsMenu.SetActive(true);
		SettingsPanel settingsMenuInfo = m_settingsMenu.GetComponent<SettingsPanel>();
		if(settingsMenuInfo != null)
		{
			settingsMenuInfo.SetBackPanel(panelToGoBackTo, buttonToSelect);
			settingsMenuInfo.SetNextBackButton(backButtonToReturnTo);
		}

	}

	/// <summary>
	/// Keeps the target in m_levelLoadInfo, exposed as LoadingInformation, while the
	/// "LevelLoad_Main" scene is loaded; HideLoadingScreen clears it.
	/// </summary>
	public void BeginLoadLevel(string levelName)
	{
		m_levelLoadInfo = new LevelLoadInfo(levelName);
		ShowLoadingScreen();
	}

	public void BeginLoadLevel(int levelIndex)
	{
		BeginLoadLevel(levelIndex, false);
	}

	/// <summary>
	/// Cutscene levels load directly by build index; others go through the loading screen by name,
	/// with "_Publish" appended unless specialLevelLoad is true.
	/// </summary>
	public void BeginLoadLevel(int levelIndex, bool specialLevelLoad)
	{
		m_levelStats = GameLevelInfo.Instance.GetLevelStatisticsByLevelIndex(levelIndex);

		// cutscene levels are special, they don't need to be loaded using this
		// method, we can load them normally
		if (m_levelStats.m_cutscene)
		{
			Application.LoadLevel(levelIndex);
		}
		else if(specialLevelLoad == false)
		{
			BeginLoadLevel(m_levelStats.m_name + "_Publish");
		}
		else
		{
			BeginLoadLevel(m_levelStats.m_name);
		}

	}

	/// <summary>
	/// Puts the manager in the Cutscene state and stores everything WaitForFadetoFinish needs if
	/// the player skips; the skip prompt starts hidden and the music is dimmed.
	/// </summary>
	public void BeginCutscene(CutsceneController currentCutsceneController, USSequencer[] sequences, GameObject[] objsToDisable,  float skipTime, GameObject fadeCamera, bool endLevel)
	{
		m_gameState = GameState.Cutscene;
		Instance.HUDManager.m_cutsceneSkipCamera.SetActive(true);
		Instance.HUDManager.DisplayCutsceneSkip(false);
		m_displayCutsceneSkipButton = false;
		m_skippingCutscene = false;

		m_currentCutsceneController = currentCutsceneController;
		m_currentCutscenes = sequences;
		m_gameObjectsToDisable = objsToDisable;
		m_skipSequenceTime = skipTime;
		m_fadeCamera = fadeCamera;
		m_endLevel = endLevel;

		SetMusicVolumeForCutscenes(m_audioManagerInstance.DimmedVolume);
	}

	/// <summary>
	/// Returns to Play and restores music to full volume over the same dimming call used on entry.
	/// </summary>
	public void EndCutscene()
	{
		m_gameState = GameState.Play;
		Instance.HUDManager.DisplayCutsceneSkip(false);
		Instance.DisplayCutsceneSkipButton = false;
		Instance.HUDManager.m_cutsceneSkipCamera.SetActive(false);
		SetMusicVolumeForCutscenes(1.0f);
	}

	/// <summary>
	/// When lockPlayer is true and a player exists, the player is sent into cutscene mode and
	/// pausing is blocked until RunGuzeAudioState ends the sequence.
	/// </summary>
	public void BeginGuzeAudio(USSequencer sequence, bool lockPlayer)
	{
		m_playerLocked = lockPlayer;
		m_currentGuzeAudio = sequence;

		if (lockPlayer == true && PlayerObject)
		{
			PlayerObject.SendMessage("SetCutsceneMode", true, SendMessageOptions.DontRequireReceiver);
			AllowPause = false;
		}

		SetMusicVolumeForCutscenes(m_audioManagerInstance.DimmedVolume);
		m_gameState = GameState.Guze;
	}
	#endregion

	#region Flight Resolution FPS

	/// <summary>
	/// Lower bound for the auto resolution scale; each drop in CheckFPS is clamped so the scale
	/// never goes below it.
	/// </summary>
	public float m_minResolutionModifier = 0.25f;

	public float m_amountToAutoDropResPerStep = 0.2f;

	public float m_minFPSToDrop = 20.0f;

	public float m_timeForAverageFPS = 3.0f;

	public float m_timeBeforeFPSCheck = 5.0f;

	public string m_disableFPSVariable = "DisableAutoFPSCheck";

	CountdownTimer m_fpsResetTimer = new CountdownTimer();

	/// <summary>
	/// Rolling window of recent frames: bufferTime sums frame durations and bufferTotal sums
	/// per-frame FPS so the average can be updated without rescanning the queue.
	/// </summary>
	private class AverageBuffer
	{
		public Queue buffer = new Queue();
		public float bufferTime = 0.0f;
		public float bufferTotal = 0.0f;
		public float average = 0.0f;
		/// <summary>
		/// Current resolution scale; Reset leaves it alone so it carries across checks.
		/// </summary>
		public float autoSetting = 1.0f;

		public class Entry
		{
			public float time = 0.0f;
			public float fps = 0.0f;

			public Entry(float t, float f)
			{
				time = t;
				fps = f;
			}
		}

		public void Reset()
		{
			buffer.Clear();
			bufferTime = 0.0f;
			bufferTotal = 0.0f;
			average = 0.0f;
		}
	}

	private AverageBuffer m_fpsBuffer = new AverageBuffer();

	/// <summary>
	/// Graphics features are checked on the first LateUpdate, and again after each scene load.
	/// </summary>
	private void Awake()
	{
		m_shouldCheckGraphicsFeatures = true;
	}

	void LateUpdate()
	{
		// we only check graphics features once in the lifetime of the game
		// should this persist into different scenes (which would probably happen?)
		if (m_shouldCheckGraphicsFeatures)
		{
			CustomGraphics.CheckGraphicsFeatures();
			m_shouldCheckGraphicsFeatures = false;
		}
	}

	/// <summary>
	/// Per-frame order: run the state's work, count down the screen flash, then apply any pause
	/// enable requested with AllowPauseEndOfFrame.
	/// </summary>
	void Update()
	{
		switch (m_gameState)
		{
			case GameState.Cutscene: RunCutsceneState(); break;
			case GameState.Guze: RunGuzeAudioState(); break;
			// Menu and None do no per-frame work, so input, FPS checks and object management are
			// idle in those states.
			case GameState.Menu: break;
			case GameState.None: break;
			case GameState.Play: RunPlayState(); break;
		}

		// Screen flash
		if (m_screenFlashTimer > 0.0f)
		{
			m_screenFlashTimer -= Time.deltaTime;
			if (m_screenFlashTimer <= 0.0f)
			{
				m_screenFlashObject.SetActive(false);
			}
		}

		// enable pause if allowed
		if (m_enablePauseEndOfFrame)
		{
			m_enablePauseEndOfFrame = false;
			m_allowPause = true;
		}
	}

	/// <summary>
	/// Inits the FPS.
	/// We have to find a suitable size that matches our max res vertically and as close to standard resolutions (16:9 or 4:3) as possible
	/// Once we get the max possible width we need to adjust it so that is matches the devices ratio but is under that size
	/// From there we apply the smoothing setting if a setting has been set
	/// More can be seen here http://stackoverflow.com/questions/5720546/what-is-the-perfect-value-for-width-of-multi-device-app
	/// Then we scale this resolution according to the fps setting 
	/// </summary>
	void InitFPS()
	{
		// Example for a 1024x768 screen: ratio 1.333, maxWidth 960, standard resolution 960x720;
		// with a stored setting of 0.8 the screen is set to 768x576.
		float ratio = (float)Screen.width / (float)Screen.height;
		int maxWidth = Mathf.FloorToInt(ratio * 720.0f);

		m_standardScreenRes = new Vector2(Mathf.Min(maxWidth, Screen.width), Mathf.Min(720, Screen.height));

		float setting = (float)PlayerProfile.GetValue("FPSSettingLevel", 1.0f);

		m_fpsBuffer.autoSetting = setting;

		// The FPS check waits m_timeBeforeFPSCheck seconds before it starts sampling.
		m_fpsResetTimer.Init(m_timeBeforeFPSCheck);

		Vector2 currentResolution = m_standardScreenRes * setting;

		Screen.SetResolution(Mathf.FloorToInt(currentResolution.x), Mathf.FloorToInt(currentResolution.y), true);
	}

	/// <summary>
	/// Reapplies the stored scale to the standard resolution worked out in InitFPS, so InitFPS must
	/// have run first.
	/// </summary>
	public void UpdateScreenRes()
	{
		float setting = (float)PlayerProfile.GetValue("FPSSettingLevel", 1.0f);
		Vector2 remappedSize = m_standardScreenRes * setting;

		Debug.Log("Updating fps setting to: " + setting.ToString("F2") + " and remapped screen to: " + remappedSize);

		Screen.SetResolution(Mathf.FloorToInt(remappedSize.x), Mathf.FloorToInt(remappedSize.y), true);
	}

	/// <summary>
	/// Runs only in the Play state; once the start-up timer has expired it samples every frame and
	/// lowers the resolution when the rolling average stays below m_minFPSToDrop.
	/// </summary>
	void CheckFPS()
	{
		m_fpsResetTimer.Run();

		if (!m_fpsResetTimer.IsExpired())
		{
			return;
		}

		// A stored true value turns the check off for good; CheckFPS sets it itself once the scale
		// reaches 0.25.
		bool disableAutoFPSCheck = (bool)PlayerProfile.GetValue(m_disableFPSVariable, false);

		// don't apply if we have stopped doing so or we are 
		// in the shield editor (could change with inspector usage)
		if (disableAutoFPSCheck || UnityDefines.IsShield)
		{
			return;
		}

		float frameTime = Time.deltaTime;
		float fps = 1.0f / frameTime;

		bool canCheckFPS = false;

		// check to see if we have data that is no longer needed
		while (m_fpsBuffer.bufferTime > m_timeForAverageFPS)
		{
			// Oldest entries are removed until the window covers no more than m_timeForAverageFPS
			// seconds; a drop is only allowed once this has happened, so a full window of samples
			// is needed first.
			AverageBuffer.Entry e = m_fpsBuffer.buffer.Dequeue() as AverageBuffer.Entry;

			m_fpsBuffer.bufferTime -= e.time;
			m_fpsBuffer.bufferTotal -= e.fps;
			canCheckFPS = true;
		}

		// Add to buffers
		m_fpsBuffer.buffer.Enqueue(new AverageBuffer.Entry(frameTime, fps));
		m_fpsBuffer.bufferTime += frameTime;
		m_fpsBuffer.bufferTotal += fps;

		// This is the mean of per-frame FPS values, not frames divided by elapsed time.
		m_fpsBuffer.average = m_fpsBuffer.bufferTotal / m_fpsBuffer.buffer.Count;

		// Don't bother dropping if we have less power
		if (canCheckFPS && m_fpsBuffer.average < m_minFPSToDrop)
		{
			// With the defaults the scale goes 1.0, 0.8, 0.6, 0.4, then is clamped to 0.25, at
			// which point automatic checks are switched off.
			m_fpsBuffer.autoSetting = Mathf.Max(m_fpsBuffer.autoSetting - m_amountToAutoDropResPerStep, m_minResolutionModifier);

			PlayerProfile.SetValue("FPSSettingLevel", m_fpsBuffer.autoSetting);

			UpdateScreenRes();

			if (m_fpsBuffer.autoSetting <= 0.25f)
			{
				PlayerProfile.SetValue(m_disableFPSVariable, true);
			}

			// Clearing the window and restarting the timer means the next drop needs a fresh delay
			// plus a full window at the new resolution.
			m_fpsBuffer.Reset();

			m_fpsResetTimer.Init(m_timeBeforeFPSCheck);
		}
	}

	#endregion

	#region CUT SCENE

	/// <summary>
	/// Fades the camera to opaque over 0.5 seconds, and while the screen is covered restores the
	/// music, hides the listed objects, jumps every sequence to the skip time and hides the
	/// cutscene controller.
	/// </summary>
	private IEnumerator WaitForFadetoFinish()
	{
		TweenAlpha.Begin(m_fadeCamera, 0.5f, 1.0f);

		// WaitForSeconds uses scaled time, so this wait stalls while Time.timeScale is zero.
		yield return new WaitForSeconds(0.85f);

		SetMusicVolumeForCutscenes(1.0f);

		foreach (GameObject o in m_gameObjectsToDisable)
		{
			if (o != null)
			{
				o.SetActive(false);
			}
		}

		foreach (USSequencer sequence in m_currentCutscenes)
		{
			if (sequence != null)
			{
				sequence.SkipTimelineTo(m_skipSequenceTime);
			}
		}

		m_currentCutsceneController.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		if (!m_endLevel)
		{
			// For a cutscene that ends the level the screen stays faded out.
			TweenAlpha.Begin(m_fadeCamera, 0.5f, 0.0f);
		}

	}

	bool m_displayCutsceneSkipButton = false;
	bool m_skipPromptShown = false;
	bool m_restart = false;
	bool m_skippingCutscene = false;
	/// <summary>
	/// Skipping takes two presses: the first shows the prompt, the second, made with no touches on
	/// the screen, starts the skip.
	/// </summary>
	void RunCutsceneState()
	{
		//If skipping then just continue to the coroutine
		if(m_skippingCutscene)
		{
			// Once a skip has begun, input is ignored until BeginCutscene clears the flag for the
			// next cutscene.
			return;
		}
		//If the skip prompt isn't showing yet..
		if (!m_skipPromptShown)
		{
			//wait for the player to skip
			if (Instance.InputManager.SkipCutscene)
			{
				m_skipPromptShown = true;
				Instance.HUDManager.DisplayCutsceneSkip(true);
			}
		}
		//prompt is showing
		else
		{
			if (Instance.InputManager.SkipCutscene && Input.touchCount == 0)
			{
				m_skipPromptShown = false;
				SkipCutscene();
			}

		}
	}

	/// <summary>
	/// Can also be called directly, for example from a UI button, without going through the
	/// two-press prompt.
	/// </summary>
	public void SkipCutscene()
	{
		m_skippingCutscene = true;
		m_skipPromptShown = false;
		StartCoroutine(WaitForFadetoFinish());
	}

	#endregion

	#region GUZE Audio
	USSequencer m_currentGuzeAudio;
	bool m_playerLocked = false;
	/// <summary>
	/// The Guze state ends when the sequence stops playing, or when the player is locked and
	/// presses continue; it then unlocks the player, restores music and returns to Play.
	/// </summary>
	void RunGuzeAudioState()
	{
		// Run time is not counted in the loading and upgrade scenes, which are also the scenes
		// where OnLevelWasLoaded keeps the run counters.
		if (Application.loadedLevelName != "Loading_Scene" && Application.loadedLevelName != "Upgrade_Menu")
		{
			m_TimeForScore += Time.deltaTime;
		}

		CheckInput();

		if (!m_paused)
		{
			if (!m_currentGuzeAudio.IsPlaying || (m_playerLocked && m_inputManager.MenuContinue))
			{
				m_currentGuzeAudio.Stop();

				if (m_currentPlayerType == PlayerType.PLAYERTYPE_PLATFORMER && PlayerObject)
				{
					PlayerObject.SendMessage("SetCutsceneMode", false, SendMessageOptions.DontRequireReceiver);
				}

				SetMusicVolumeForCutscenes(1.0f);

				m_gameState = GameState.Play;
				AllowPause = true;
			}
		}

		RunObjectManager();
	}

	

	/// <summary>
	/// Music is faded to the given multiple of its volume over half a second; 1.0 restores full
	/// volume.
	/// </summary>
	private void SetMusicVolumeForCutscenes(float multiply)
	{
		this.AudioManager.SetDimmingOverTime("Music", multiply, 0.5f);
	}
	#endregion

	/// <summary>
	/// Unlike the Guze state, the Play state also runs the FPS check.
	/// </summary>
	void RunPlayState()
	{
		if (Application.loadedLevelName != "Loading_Scene" && Application.loadedLevelName != "Upgrade_Menu")
		{
			m_TimeForScore += Time.deltaTime;
		}

		CheckInput();
		CheckFPS();
		RunObjectManager();
	}

	/// <summary>
	/// Activates tagged objects within 50 units of the player in the XY plane and deactivates those
	/// further away, keeping m_activeObjectCount in step.
	/// </summary>
	void RunObjectManager()
	{
		if (m_managedObjects == null || m_playerInstance == null)
		{
			return;
		}

		Vector3 playerPosition = m_playerInstance.transform.position;

		foreach (GameObject obj in m_managedObjects)
		{
			if (obj == null)
			{
				continue;
			}

			Vector3 delta = obj.transform.position - playerPosition;
			delta.z = 0.0f; // move out whatever is in, the z will always be the same anyway
			float magnitudeSqr = delta.sqrMagnitude;

			// The test is strict: an object at (30, 40) from the player has distance squared 2500
			// and stays inactive.
			bool shouldBeActive = magnitudeSqr < DISTANCE_SQR_TO_ENABLE;

			// Only state changes touch the counter, so an object already in the right state is
			// left alone.
			if (obj.activeSelf && !shouldBeActive)
			{
				obj.SetActive(false);
				m_activeObjectCount--;
			}
			else if (!obj.activeSelf && shouldBeActive)
			{
				obj.SetActive(true);
				m_activeObjectCount++;
			}
		}
	}

	void CheckInput()
	{
		if (InputManager == null)
		{
			return;
		}

		// A toggle needs both pressed and released true in the same frame and pausing allowed,
		// which applies to resuming as well as pausing.
		bool pause = (InputManager.PausePressed && m_allowPause);

		if (pause && InputManager.PauseReleased)
		{
			if (m_paused)
			{
				Resume();
			}
			else
			{
				Pause();
			}
		}
	}

	#region Loading and Scene info and Checks

	/// <summary>
	/// Only loads the loading scene; the level to load is taken from LoadingInformation set by
	/// BeginLoadLevel.
	/// </summary>
	public void ShowLoadingScreen()
	{
		Application.LoadLevel("LevelLoad_Main");
	}

	public void HideLoadingScreen()
	{
		m_loadingScreen.SetActive(false);
		m_levelLoadInfo = null;
	}

	public void ShowScore()
	{
		Application.LoadLevel("Loading_Scene");
	}

	public void HideScore()
	{
		m_scorePopup.SetActive(false);
	}

	/// <summary>
	/// The coroutine is started by name, so the string must match the method name below.
	/// </summary>
	void StartLoading()
	{
		StartCoroutine("load");

	}

	AsyncOperation async;
	IEnumerator load()
	{
		async = Application.LoadLevelAsync("Loading_Scene");
		// The scene loads in the background but does not switch in until ActivateScene is called,
		// which needs load to have started first.
		async.allowSceneActivation = false;
		yield return async;

	}

	void ActivateScene()
	{
		async.allowSceneActivation = true;
	}

	#endregion

	#region In game menu
	/// <summary>
	/// Pause the game
	/// </summary>
	public void Pause()
	{
		// A second Pause does nothing, and pausing is blocked during the credits.
		if (m_paused || m_playingCredits)
		{
			return;
		}
		AudioManager.PauseAll();

		// Only sequences that were playing are paused and remembered, so Resume restarts exactly
		// those.
		USSequencer[] sequences = FindObjectsOfType<USSequencer>();
		foreach(USSequencer s in sequences)
		{
			if(s.IsPlaying)
			{
				s.Pause();
				m_sequencesPaused.Add(s);
			}
		} 

		// FindObjectsOfType returns active objects only, so inactive objects receive no OnPause
		// message.
		Object[] objects = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in objects)
		{
			go.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
		}
		UICamera.selectedObject = null;
		m_pauseMenu.SetActive(true);
		
		// The time scale in use is saved so Resume restores it rather than forcing 1.
		m_oldTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;

		m_paused = true;
	}

	/// <summary>
	/// Unpause the game
	/// </summary>
	public void Resume()
	{
		if (!m_paused)
		{
			return;
		}

		AudioManager.UnpauseAll();

		// Restarts the sequences stopped by Pause, then forgets them so they are not restarted
		// twice.
		foreach(USSequencer s in m_sequencesPaused)
		{
			s.Play();
		}
		m_sequencesPaused.Clear();

		m_pauseMenu.SetActive(false);
		m_settingsMenu.SetActive(false);

		Object[] objects = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in objects)
		{
			go.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
		}

		Time.timeScale = m_oldTimeScale;
		m_paused = false;
	}
	#endregion

	/// <summary>
	/// Filled by Pause and emptied by Resume.
	/// </summary>
	List<USSequencer> m_sequencesPaused = new List<USSequencer>();

	#region Collection Larvae
	public void OnPlayerDeath()
	{
		m_Deaths++;
	}

	/// <summary>
	/// Counts the golden larvae a level has earned from its saved best stats (up to one each for
	/// bug eggs, time and biomass), stores that count, and when the level's target is met updates
	/// the larvae hunter achievement.
	/// </summary>
	public void CheckGoldenLarvae(GameLevelInfo.LevelStatistics levelInfo, bool endOfLevel)
	{
		string levelName = levelInfo.m_name + "_Publish";
		// Stats are read from keys prefixed with the level name plus "_Publish"; with no saved
		// time the default float.MaxValue makes the time check fail.
		float time = (float)PlayerProfile.GetValue(levelName + "/BestTime", float.MaxValue);
		int biomass = (int)PlayerProfile.GetValue(levelName + "/Biomass", 0);
		int bugEggs = (int)PlayerProfile.GetValue(levelName + "/BugEggs", 0);

		int numLarvaeGot = 0;

		AnalyticsManager.EndLevelLogData logData = new AnalyticsManager.EndLevelLogData();
		logData.m_levelName = levelInfo.m_name;
		logData.m_duration = time;

		logData.m_exitedLevel = false;
		logData.m_playerReceivedBuggEggsLarvae = false;
		logData.m_playerReceivedBiomassLarvae = false;
		logData.m_playerReceivedTimeLarvae = false;
		logData.m_hasBiomassLarvae = levelInfo.m_goldenLarvaeBiomass > 0;
		// A threshold of zero or less means the level has no larva of that kind, so it can never
		// be counted.
		logData.m_hasBugEggsLarvae = levelInfo.m_bugEggs > 0;

		// Bug eggs
		if (levelInfo.m_bugEggs > 0 && bugEggs >= levelInfo.m_bugEggs)
		{
			logData.m_playerReceivedBuggEggsLarvae = true;
			// Player got golden larvae
			numLarvaeGot++;
		}

		// Time to complete
		if (levelInfo.m_timeToComplete > 0.0f && time < levelInfo.m_timeToComplete)
		{
			logData.m_playerReceivedTimeLarvae = true;
			// Player got golden larvae
			numLarvaeGot++;
		}

		// biomass
		if (levelInfo.m_goldenLarvaeBiomass > 0 && biomass >= levelInfo.m_goldenLarvaeBiomass)
		{
			logData.m_playerReceivedBiomassLarvae = true;
			// Player got golden larvae
			numLarvaeGot++;
		}

		// Analytics are sent only at the real end of a level, not when TryFixLarvae recalculates
		// counts.
		if(endOfLevel)
		{
			Analytics.EndLevelEvent(logData);
		}

		// Set data
		PlayerProfile.SetValue(levelInfo.m_name + "/NumLarvae", numLarvaeGot);

		// check to see if we need to assign the hunter achievement
		if (numLarvaeGot >= levelInfo.m_numGoldenLarvae)
		{
			// Progress covers every level that has golden larvae, e.g. 3 earned of 12 available
			// reports 25.
			int currentNumLarvaeGot = 0;
			int totalNumLarvaeToGet = 0;
			foreach (GameLevelInfo.LevelStatistics stat in GameLevelInfo.Instance.m_levelInformation)
			{
				if (stat.m_numGoldenLarvae > 0)
				{
					int levelNumLarvaeGot = (int)PlayerProfile.GetValue(stat.m_name + "/NumLarvae", 0);

					currentNumLarvaeGot += levelNumLarvaeGot;
					totalNumLarvaeToGet += stat.m_numGoldenLarvae;
				}
			}

			if (totalNumLarvaeToGet > 0)
			{
				float currentPercent = (float)currentNumLarvaeGot / (float)totalNumLarvaeToGet;

				AchievementController.Instance.ReportAchievementProgress("golden_larvae_hunter", (currentPercent * 100.0f));
			}
		}
	}
	#endregion

	/// <summary>
	/// Saves the finished run to the profile: eggs, beaten flag, next and furthest level, best
	/// time, biomass and secrets, then larvae and a single save at the end.
	/// </summary>
	public void OnLevelEnd(bool flyChase, bool allowTimeLarvae)
	{
		//Local level name storage
		m_restart = false;
		m_CurrentLevelName = Application.loadedLevelName;
		m_CurrentLevelIndex = Application.loadedLevel;

		//Setting stats
		if (m_levelStats == null)
		{
			m_levelStats = GameLevelInfo.Instance.GetLevelStatisticsByLevelIndex(Application.loadedLevel);
		}

		//Swat achievement
		if (flyChase == false && m_numBaddiesKilled == 0 && GetCurrentCharacterInfo().HasSwatter)
		{
			AchievementController.Instance.SetAchievement("lover_not_a_swatter");
		}

		// Store bug eggs
		int oldNumBugEggs = (int)PlayerProfile.GetValue(m_CurrentLevelName + "/BugEggs", 0);
		// The difference is added to the global egg total so it equals the sum of per-level bests,
		// e.g. old 3, new 7 adds 4.
		if (flyChase == false && LevelFlyEggCount > oldNumBugEggs)
		{

			// get difference between the two values
			int difference = LevelFlyEggCount - oldNumBugEggs;

			// add difference to player profile
			int newBugEggTotal = (int)PlayerProfile.GetValue("BugEggs", 0) + difference;
			PlayerProfile.SetValue("BugEggs", newBugEggTotal);

			// Store bug eggs per level
			PlayerProfile.SetValue(m_CurrentLevelName + "/BugEggs", LevelFlyEggCount);
		}

		// Mark level as beaten
		PlayerProfile.SetValue(m_CurrentLevelName + "/Beaten", true);

		// Get next level to load
		PlayerProfile.SetValue("LevelNextToLoad", Application.loadedLevel + 1);

		//Record furthest level
		int furthestLevel = (int)PlayerProfile.GetValue("Furthest Level", 11);
		// Furthest level is stored as the next index, so finishing index 12 records 13.
		if (m_CurrentLevelIndex + 1 > furthestLevel)
		{
			PlayerProfile.SetValue("Furthest Level", m_CurrentLevelIndex + 1);
		}

		//Record timings
		float bestTime = (float)PlayerProfile.GetValue(m_CurrentLevelName + "/BestTime", float.MaxValue);
		// Any time below the default float.MaxValue counts as a new best on the first finish.
		if (m_TimeForScore < bestTime)
		{
			PlayerProfile.SetValue(m_CurrentLevelName + "/BestTime", m_TimeForScore);
		}

		// Biomass course can't get biomass
		if (flyChase == false)
		{
			int oldLevelBiomass = (int)PlayerProfile.GetValue(m_CurrentLevelName + "/Biomass", 0);
			if (TotalBiomassCount > oldLevelBiomass)
			{
				PlayerProfile.SetValue(m_CurrentLevelName + "/Biomass", TotalBiomassCount);
			}

			int oldLevelSecrets = (int)PlayerProfile.GetValue(m_CurrentLevelName + "/Secrets", 0);
			if (m_secretsTotal > oldLevelSecrets)
			{
				PlayerProfile.SetValue(m_CurrentLevelName + "/Secrets", m_secretsTotal);
			}
		}
		else
		{
			// Flight courses store -1000 so their biomass, egg and secret thresholds can never be
			// met.
			PlayerProfile.SetValue(m_CurrentLevelName + "/Biomass", -1000);

			// Bug eggs cant be counted in the flight course...
			PlayerProfile.SetValue(m_CurrentLevelName + "/BugEggs", -1000);

			// Secrets cant be counted in the flight course...
			PlayerProfile.SetValue(m_CurrentLevelName + "/Secrets", -1000);
		}

		// See if we have gotten the golden larvae in this level
		CheckGoldenLarvae(m_levelStats, true);

		// Save all collected stats
		PlayerProfile.Save();
	}

	public void NotifyBaddieKilled()
	{
		m_numBaddiesKilled++;
	}

	/// <summary>
	/// Runs after each scene load: removes duplicate managers, resets run counters outside the
	/// loading and upgrade scenes, and blocks pausing when no player exists.
	/// </summary>
	public void OnLevelWasLoaded()
	{
		DestroyGameManagerInstances();
		Instance.HUDManager.FlyChaseWhack(false);

		//Clear data if not loading into Loading Scene or Powerups scene - things to persist through Loading Scene and Powerups
		if (Application.loadedLevelName != "Loading_Scene" && Application.loadedLevelName != "Upgrade_Menu")
		{
			m_Deaths = 0;
			m_TimeForScore = 0;
			m_currentLevelStatus.m_flyEggCount = 0;
			m_biomassTotal = 0;

			// Secrets start at the stored best for the new scene, not at zero.
			m_secretsTotal = (int)PlayerProfile.GetValue(Application.loadedLevelName + "/Secrets", 0);
			m_CutsceneLevel = false;

			m_CurrentLevelIndex = Application.loadedLevel;
			m_numBaddiesKilled = 0;
		}

		// crude approach for now, but will check for new rendering features after
		// each new scene loaded
		m_shouldCheckGraphicsFeatures = true;

		// if we don't have a player instance then we shouldn't be able to pause
		if (m_playerInstance == null)
		{
			// The player reference is static and is not cleared here, so this only fires when that
			// object no longer exists.
			m_allowPause = false;

			// make sure the HUD is on the no state
			if (m_hudManager != null)
			{
				m_hudManager.SetHUDState(HUDManager.HUDState.None);
			}
		}
	}

	public void TurnGUICamOn()
	{
		m_GUI_Camera.SetActive(true);
	}

	/// <summary>
	/// Resume runs first so the time scale is restored before the scene reloads; m_restart marks
	/// the next play event as a restart.
	/// </summary>
	public void RestartLevel()
	{
		m_restart = true;
		Resume();

		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Resume restores the time scale before the exit is logged with the run time so far.
	/// </summary>
	public void ExitLevel()
	{
		Resume();

		AnalyticsManager.EndLevelLogData logData = new AnalyticsManager.EndLevelLogData();
		logData.m_duration = m_TimeForScore;

		logData.m_exitedLevel = true;
		logData.m_hasBiomassLarvae = m_levelStats.m_goldenLarvaeBiomass > 0;
		logData.m_hasBugEggsLarvae = m_levelStats.m_bugEggs > 0;
		logData.m_levelName = m_levelStats.m_name;
		logData.m_playerReceivedBiomassLarvae = false;
		logData.m_playerReceivedBuggEggsLarvae = false;
		logData.m_playerReceivedTimeLarvae = false;

		Analytics.EndLevelEvent(logData);
	}

	public void BeginChaseScene()
	{
		Application.LoadLevel(m_flightChaseSceneName);
	}

	/// <summary>
	/// Stores the chase scene name so BeginChaseScene can load it again later.
	/// </summary>
	public void EndPlatformerScene(string flightChaseScene)
	{
		m_flightChaseSceneName = flightChaseScene;
		BeginChaseScene();
	}

	/// <summary>
	/// Clears the run's egg count before returning to the hub.
	/// </summary>
	public void LoadLevelHUB()
	{
		m_currentLevelStatus.Reset();
		Application.LoadLevel(LEVEL_HUB_SCENE);
	}

	public void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public void AddFlyEggs(int amount)
	{
		m_currentLevelStatus.m_flyEggCount += amount;

		// Uses greater-or-equal, so every egg added after the target is reached plays the sound
		// again, and with a target of zero every addition does.
		if(m_currentLevelStatus.m_flyEggCount >= m_levelStats.m_bugEggs)
		{
			m_audioManagerInstance.Play("Collect", "FullBiomass", Vector3.zero);
		}
	}

	public void AdjustBiomass(int amount)
	{
		m_biomassTotal += amount;

		// Biomass is clamped at zero, e.g. 5 adjusted by -8 gives 0.
		if(m_biomassTotal <= 0)
		{
			m_biomassTotal = 0;
		}
	}

	public void LoadMainMenu()
	{
		Application.LoadLevel(1);
	}

	/// <summary>
	/// Deactivates tagged objects, picks the prefab for the player and character type, sets the HUD
	/// and control mode, spawns the player and switches to Play; PLAYERTYPE_NONE spawns nothing and
	/// leaves pausing as it was.
	/// </summary>
	public void CreatePlayer(Vector3 position, PlayerType type, PlayerCharacterType characterType)
	{
		Object playerPrefab = null;
		Quaternion rotation = Quaternion.identity;

		m_currentPlayerType = type;
		m_currentPlayerCharacterType = characterType;

		// Every managed object is switched off here; RunObjectManager turns nearby ones back on
		// from the next frame.
		CollectManageObjects();

		switch (type)
		{
			case PlayerType.PLAYERTYPE_PLATFORMER:
				switch(characterType)
				{
					case PlayerCharacterType.Ara: playerPrefab = Instance.m_platformerPlayerPrefabAra.gameObject; break;
					case PlayerCharacterType.Zak: playerPrefab = Instance.m_platformerPlayerPrefabZak.gameObject; break;
				}
                
				Instance.HUDManager.SetHUDState(HUDManager.HUDState.Platformer);
				Instance.InputManager.ControlMode = InputManager.InputControlMode.PLATFORMER;
				break;

			case PlayerType.PLAYERTYPE_FLYING:
                playerPrefab = Instance.m_flyChasePlayerPrefab.gameObject;
				// The flying player is spawned rotated 90 degrees about X.
				rotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));
				Instance.HUDManager.SetHUDState(HUDManager.HUDState.Chase);
				Instance.InputManager.ControlMode = InputManager.InputControlMode.FLIGHT;
				break;

			case PlayerType.PLAYERTYPE_NONE:

				break;
		}

		if (playerPrefab != null)
		{
			m_playerInstance = (GameObject) Instantiate(playerPrefab, position, rotation);

			m_allowPause = true;
		}

		//Store furthest stage
		int levelIndex = Application.loadedLevel;
		// Unlike OnLevelEnd, this records the current index rather than the next one.
		int furthestLevel = (int)PlayerProfile.GetValue("Furthest Level", 11);
		if (levelIndex > furthestLevel)
		{
			PlayerProfile.SetValue("Furthest Level", levelIndex);
			PlayerProfile.Save();
		}
		m_gameState = GameState.Play;
		m_levelStats = GameLevelInfo.Instance.GetLevelStatisticsByLevelIndex(levelIndex);

		Analytics.PlayLevelEvent(Instance.LevelStatistics.m_name, m_restart);
		// After the first spawn, later spawns report as restarts until OnLevelEnd clears the flag.
		m_restart = true;
	}
	#region SINGLETON
	static GameManager m_platformerManagerInstance;

	bool WaitForInstance()
	{
		return m_platformerManagerInstance == null;
	}
	#endregion

	/// <summary>
	/// Collects all objects tagged "Enemy" or "Bug" into m_managedObjects and switches them off,
	/// resetting the active count to zero.
	/// </summary>
	void CollectManageObjects()
	{
		List<GameObject> gameObjects = new List<GameObject>(1000);
		m_activeObjectCount = 0;

		foreach (string tag in TAGS_TO_MANAGE)
		{
			GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag);

			gameObjects.AddRange(taggedObjects);

			foreach (GameObject obj in taggedObjects)
			{
				obj.SetActive(false);
			}
		}

		m_managedObjects = gameObjects.ToArray();
	}

	#region Settings, Save and Load

	public void LoadPlayerProfile()
	{
		m_playerInfo.Load();
	}

	public void SavePlayerProfile()
	{
		m_playerInfo.Save();
	}

	public PlayerInfo.CharacterInfo GetCurrentCharacterInfo()
	{
		return m_playerInfo.GetCharacterInfo(m_currentPlayerCharacterType);
	}
	public PlayerInfo.CharacterInfo GetCharacterInfo(PlayerCharacterType characterType)
	{
		return m_playerInfo.GetCharacterInfo(characterType);
	}

	/// <summary>
	/// Clears player info, reloads audio and flight settings, and recalculates larvae counts from
	/// the profile.
	/// </summary>
	public void LoadData()
	{
		Instance.PlayerInfo.ResetData();

		//Load audio settings
		LoadSettings();

		TryFixLarvae();
	}

	/// <summary>
	/// Losing the app pauses the game only when pausing is allowed; if the game is paused, audio is
	/// paused again even when Pause returned early.
	/// </summary>
	private void OnApplicationPause()
	{
		if (m_allowPause)
		{
			// Losing the app pauses the game only when pausing is allowed.
			Pause();
		}

		if (m_paused)
		{
			AudioManager.PauseAll();
		}
	}

	/// <summary>
	/// Audio is paused again on any focus change while the game is paused.
	/// </summary>
	private void OnApplicationFocus(bool focused)
	{
		if (m_paused)
		{
			AudioManager.PauseAll();
		}
	}
	#endregion

	#region Internal Managers

	public AudioManager AudioManager
	{
		get { return m_audioManagerInstance; }
	}

	public InputManager InputManager
	{
		get { return m_inputManager; }
	}

	public HUDManager HUDManager
	{
		get { return m_hudManager; }
	}
	#endregion

	/// <summary>
	/// Holds counts for the current run only, reset by LoadLevelHUB and OnLevelWasLoaded.
	/// </summary>
	private class LevelStatus
	{
		public int m_flyEggCount;

		public void Reset()
		{
			m_flyEggCount = 0;
		}
	}

	/// <summary>
	/// Static so the Instance getter can check it even when no manager exists.
	/// </summary>
	private static bool m_appIsQuitting = false;
	private bool m_enablePauseEndOfFrame = false;
}
