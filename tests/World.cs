using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh play session, as a new run of the program would: the engine stand-in is
/// emptied, PlayerPrefs live in a folder of the test's own, and the game's static state is back at
/// its first values.
/// </summary>
public abstract class WorldTest : IDisposable
{
	protected WorldTest()
	{
		EngineHost.Reset();
		string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable(EngineHost.PrefsFolderVariable, prefs);
		ForgetProfile();
		ResetStatic(typeof(MainMenuCutsceneGen), "m_cutsceneLoaded", false);
		ResetStatic(typeof(MainMenuCutsceneGen), "m_ref", 0);
		ResetStatic(typeof(UnityDefines), "s_cached", false);
		ResetStatic(typeof(UnityDefines), "s_hasJoystick", false);
		ResetStatic(typeof(UnityDefines), "s_windowsTouch", false);
		ResetStatic(typeof(GameManager), "m_appIsQuitting", false);
		foreach (FieldInfo f in typeof(FlurryAndroidManager).GetFields())
		{
			f.SetValue(null, null);
		}
		foreach (FieldInfo f in typeof(GPGManager).GetFields())
		{
			f.SetValue(null, null);
		}
		FlurryAndroid.log.Clear();
		FlurryAndroid.parameters.Clear();
		PlayGameServices.StandInReset();
		InvDatabase.list.Clear();
		Localization.table.Clear();
		UICamera.selectedObject = null;
	}

	/// <summary>A test fails when the engine logged an error it did not expect (and clear).</summary>
	public void Dispose()
	{
		Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
	}

	static void ResetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	/// <summary>A fresh load of the program: the prefs file is read again and PlayerProfile loads anew.</summary>
	protected static void Relaunch()
	{
		EngineHost.Reset();
		ForgetProfile();
	}

	static void ForgetProfile()
	{
		ResetStatic(typeof(PlayerProfile), "s_isLoaded", false);
		ResetStatic(typeof(PlayerProfile), "m_currentSaveData", 0);
		ResetStatic(typeof(PlayerProfile), "m_currentPlayer", "Player0");
	}

	protected static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);
	}
}

/// <summary>
/// A test with the game's prefabs and scenes registered as the start program registers them.
/// </summary>
public abstract class GameTest : WorldTest
{
	protected GameTest()
	{
		GamePrefabs.Register();
	}

	protected static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	/// <summary>Loads a scene of the build settings and runs its first frame.</summary>
	protected static void Load(int level)
	{
		Application.LoadLevel(level);
		EngineHost.Step(2);
	}

	protected static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	protected static void Press(string button)
	{
		EngineHost.SetButton(button, true);
		EngineHost.Step();
		EngineHost.SetButton(button, false);
		EngineHost.Step();
	}

	/// <summary>Registers a scene of the build settings with its entry in the Game Level Info, as the editor's data holds both.</summary>
	protected static void Level(string name, int buildIndex, Action build)
	{
		EngineHost.Scene(name, buildIndex, build);
		GameLevelInfo info = GameLevelInfo.Instance;
		info.m_levelInformation = info.m_levelInformation.Append(new GameLevelInfo.LevelStatistics { m_name = name, m_levelIndex = buildIndex }).ToArray();
	}

	/// <summary>
	/// A level with the player standing at the origin on terrain (by default from x -5 to 5, top at
	/// y = 0), and whatever else the test builds.
	/// </summary>
	protected static GameObject Stage(Action build, float groundFrom = -5.0f, float groundTo = 5.0f)
	{
		Level("Stage", 30, () =>
		{
			PlayerStart start = new GameObject("Start").AddComponent<PlayerStart>();
			start.m_playerType = GameManager.PlayerType.PLAYERTYPE_PLATFORMER;
			start.transform.position = new Vector3(0, 1, 0);
			BoxCollider ground = GamePrefabs.Box("Ground", new Vector3((groundFrom + groundTo) * 0.5f, -0.5f, 0), new Vector3(groundTo - groundFrom, 1, 4));
			ground.gameObject.layer = LayerMask.NameToLayer("Terrain");
			build();
		});
		Load(30);
		return Game.PlayerObject;
	}

	/// <summary>A one-unit box on the "Enemy" layer, tagged "Enemy", with five health.</summary>
	protected static Health Enemy(string name, Vector3 position)
	{
		BoxCollider box = GamePrefabs.Box(name, position, Vector3.one);
		box.tag = "Enemy";
		box.gameObject.layer = LayerMask.NameToLayer("Enemy");
		Health health = box.gameObject.AddComponent<Health>();
		health.MaxHealth = 5;
		return health;
	}

	protected static object Stored(string key, object defaultValue)
	{
		return PlayerProfile.GetValue(key, defaultValue);
	}
}
