using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for one short session: registers the prefabs and scenes, opens the main
/// menu, loads the garden level through the loading screen, runs the player right along it with a
/// pause on the way until a pill bug curls up, ends the level and prints what the game did.
/// </summary>
public static class Program
{
	static GameManager s_game;

	public static void Main()
	{
		GamePrefabs.Register();
		EngineHost.Start(GamePrefabs.MainMenuLevel);
		EngineHost.Step();
		s_game = GameManager.Instance;
		Report("Main menu");

		s_game.BeginLoadLevel(GamePrefabs.GardenLevel);
		EngineHost.Step();
		LevelLoadInfo loading = s_game.LoadingInformation;
		loading.Begin();
		while (loading.PercentageLoaded < 90.0f)
		{
			Console.WriteLine("  loading " + loading.LevelName + ": " + loading.PercentageLoaded + "%");
			EngineHost.Step();
		}
		loading.ActivateScene();
		EngineHost.Step();
		s_game.HideLoadingScreen();
		Report("Level started");

		EngineHost.SetAxis("Horizontal", 1.0f);
		EngineHost.Run(1.0f);
		Press(KeyCode.Escape);
		Report("Paused");
		Press(KeyCode.Escape);
		Report("Resumed");
		EngineHost.SetButton("Jump", true);
		EngineHost.Run(0.3f);
		EngineHost.SetButton("Jump", false);
		EngineHost.Run(2.5f);
		EngineHost.SetAxis("Horizontal", 0.0f);
		Report("Ran right");
		CurlPillBug();

		s_game.OnLevelEnd(false, true);
		Report("Level ended");
		foreach (string key in new[] { "Garden_Publish/BugEggs", "Garden_Publish/Biomass", "Garden_Publish/BestTime", "Garden_Publish/Beaten", "Garden/NumLarvae", "BugEggs", "Furthest Level", "LevelNextToLoad", "LevelLastPlayed" })
		{
			Console.WriteLine("  profile " + key + " = " + Stored(key));
		}
		Console.WriteLine("  analytics: " + string.Join(" | ", FlurryAndroid.log));
		if (EngineHost.Errors.Count > 0)
		{
			Console.WriteLine("  errors: " + EngineHost.Errors.Count);
			Environment.ExitCode = 1;
		}
	}

	/// <summary>
	/// Mecanim's part: the pill bug that saw the player asked to roll up, so its animator plays the
	/// curl through to the end.
	/// </summary>
	static void CurlPillBug()
	{
		PillBug pillBug = (PillBug)UnityEngine.Object.FindObjectOfType(typeof(PillBug));
		Animator open = pillBug.m_openRoot.GetComponent<Animator>();
		Console.WriteLine("  pill bug saw the player: " + pillBug.PlayerDetected + ", rolls up: " + open.GetBool("Roll Up"));
		if (open.GetBool("Roll Up"))
		{
			open.CrossFade("Ball Up", 0.1f);
			EngineHost.Step(2);
			Console.WriteLine("  curl sound playing: " + (GameObject.Find("Sound PillBug/CurlUp") != null));
			EngineHost.Run(1.2f);
		}
		Console.WriteLine("  pill bug curled up: " + pillBug.m_closedRoot.activeSelf + ", ball at x " + pillBug.m_closedRoot.transform.position.x.ToString("0.0")
			+ ", walking form stood at x " + pillBug.m_openRoot.transform.position.x.ToString("0.0"));
	}

	static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	static object Stored(string key)
	{
		foreach (object sample in new object[] { 0, 0.0f, "" })
		{
			object value = PlayerProfile.GetValue(key, sample);
			if (!value.Equals(sample))
			{
				return value;
			}
		}
		return "(none)";
	}

	static void Report(string what)
	{
		GameObject player = s_game.PlayerObject;
		Console.WriteLine(what + ": scene " + Application.loadedLevelName + ", state " + s_game.State
			+ ", HUD " + s_game.HUDManager.HudState + ", time scale " + Time.timeScale
			+ ", eggs " + s_game.LevelFlyEggCount + ", biomass " + s_game.TotalBiomassCount + ", bugs awake " + s_game.ActiveObjectCount
			+ (player != null ? ", " + player.name + " at " + player.transform.position : ""));
	}
}
