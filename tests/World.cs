using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh play session, as a new run of the program would: the engine stand-in is
/// emptied, PlayerPrefs live in a folder of the test's own, and the game's static state is back at
/// its first values.
/// </summary>
public abstract class WorldTest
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

	protected static object Stored(string key, object defaultValue)
	{
		return PlayerProfile.GetValue(key, defaultValue);
	}
}
