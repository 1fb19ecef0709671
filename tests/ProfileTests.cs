/*
 * PlayerProfile keeps separately typed values per named profile; tests write values, call Save and
 * Relaunch, and read them back to check persistence, deletion, type lookup and profile switching.
 * PlayerInfo then reads its weapon levels from the current profile.
 */
using UnityEngine;
using Xunit;

public class ProfileTests : WorldTest
{
	[Fact]
	public void ProfilesKeepEachTypeApartAndSurviveAFreshLoad()
	{
		// Values set before any switch belong to the first profile, which the next test reaches
		// again as Player0.
		PlayerProfile.SetValue("Level", 3);
		PlayerProfile.SetValue("Beaten", true);
		PlayerProfile.SetValue("Time", 12.5f);
		PlayerProfile.SetValue("Name", "Zak~2^");
		PlayerProfile.SwitchProfile("Player2");
		PlayerProfile.SetValue("Level", 7);
		PlayerProfile.Save();

		// After relaunch the first profile is current again, so Level reads 3 until Player2 is
		// selected.
		Relaunch();

		Assert.Equal(3, (int)PlayerProfile.GetValue("Level", 0));
		Assert.True((bool)PlayerProfile.GetValue("Beaten", false));
		Assert.Equal(12.5f, (float)PlayerProfile.GetValue("Time", 0f));
		// The stored name comes back unchanged, symbols included.
		Assert.Equal("Zak~2^", (string)PlayerProfile.GetValue("Name", ""));
		PlayerProfile.SwitchProfile("Player2");
		Assert.Equal(7, (int)PlayerProfile.GetValue("Level", 0));
	}

	[Fact]
	public void DeletedValuesStayDeletedAfterSaving()
	{
		PlayerProfile.SetValue("Level", 3);
		PlayerProfile.SetValue("Name", "Ara");
		PlayerProfile.SwitchProfile("Player1");
		PlayerProfile.SetValue("Level", 5);
		PlayerProfile.Save();

		// Deleting Player1 removes its Level, and DeleteKey on Player0 removes only that key while
		// Name survives the save.
		PlayerProfile.DeleteCurrentPlayer();
		PlayerProfile.SwitchProfile("Player0");
		PlayerProfile.DeleteKey("Level");
		PlayerProfile.Save();
		Relaunch();

		Assert.Equal(-1, (int)PlayerProfile.GetValue("Level", -1));
		Assert.Equal("Ara", (string)PlayerProfile.GetValue("Name", ""));
		PlayerProfile.SwitchProfile("Player1");
		Assert.Equal(-1, (int)PlayerProfile.GetValue("Level", -1));
	}

	[Fact]
	public void DefaultTypeChoosesTheTable()
	{
		PlayerProfile.SetValue("Speed", 2.0f);
		PlayerProfile.SetValue("Flag", 2);
		PlayerProfile.SetValue("Ignored", 2.0);

		// The default's type chooses the table: the float under Speed is not found by an int
		// lookup, so 9 comes back.
		Assert.Equal(9, (int)PlayerProfile.GetValue("Speed", 9));
		// The int stored under Flag read with a bool default gives false, not the default true.
		Assert.False((bool)PlayerProfile.GetValue("Flag", true));
		// The double is not kept, and reading it back gives a value equal to the int 0, not the
		// default 1.0.
		Assert.Equal(0, PlayerProfile.GetValue("Ignored", 1.0));
	}

	[Fact]
	public void UnknownProfileKeepsTheSlot()
	{
		PlayerProfile.SetValue("Level", 4);
		// Switching to an unknown name changes CurrentPlayer but keeps the slot's values, so Level
		// still reads 4.
		PlayerProfile.SwitchProfile("Nobody");

		Assert.Equal("Nobody", PlayerProfile.CurrentPlayer);
		Assert.Equal(4, (int)PlayerProfile.GetValue("Level", 0));
	}
}

public class PlayerInfoTests : GameTest
{
	[Fact]
	public void WeaponLevelsPersistAndWeaponsBelongToTheLevel()
	{
		// Registers level data saying the garden level starts with the zapper.
		EngineHost.Prefab("Game Level Info", root => root.AddComponent<GameLevelInfo>().m_levelInformation = new[]
		{
			new GameLevelInfo.LevelStatistics { m_name = "Garden", m_levelIndex = GamePrefabs.GardenLevel, m_startWithZapper = true },
		});
		PlayerProfile.SetValue("CharInfo/SwatterType", 2);
		// A negative zapper type is stored; PlayerInfo later reports zapper level 0 for it.
		PlayerProfile.SetValue("CharInfo/ZapperType", -3);
		PlayerProfile.SwitchProfile("Player1");
		PlayerProfile.SetValue("CharInfo/SwatterType", 1);
		PlayerProfile.SwitchProfile("Player0");
		PlayerInfo upgraded = new PlayerInfo();
		// A PlayerInfo's level setter and getter agree before any level is loaded.
		upgraded.ZapperLevel = 1;
		Assert.Equal(1, upgraded.ZapperLevel);
		Load(GamePrefabs.GardenLevel);
		PlayerInfo info = Game.PlayerInfo;

		// Player0's swatter type 2 is loaded; Zak has the swatter and Ara does not.
		Assert.Equal(2, info.SwatterLevel);
		Assert.Equal(0, info.ZapperLevel);
		Assert.True(Game.GetCharacterInfo(GameManager.PlayerCharacterType.Zak).HasSwatter);
		Assert.False(Game.GetCharacterInfo(GameManager.PlayerCharacterType.Ara).HasSwatter);
		Assert.True(Game.GetCurrentCharacterInfo().HasZapper);

		Load(GamePrefabs.HubLevel);
		// The zapper granted by the garden level does not carry into the hub or the main menu,
		// though it can be set by hand.
		Assert.False(Game.GetCurrentCharacterInfo().HasZapper);
		Game.GetCurrentCharacterInfo().HasZapper = true;
		Assert.True(Game.GetCurrentCharacterInfo().HasZapper);
		Game.GetCurrentCharacterInfo().HasZapper = false;
		Assert.False(Game.GetCurrentCharacterInfo().HasZapper);
		Load(GamePrefabs.MainMenuLevel);
		Assert.False(Game.GetCurrentCharacterInfo().HasZapper);

		info.ZapperLevel = 1;
		Game.SavePlayerProfile();
		PlayerProfile.SwitchProfile("Player1");
		// LoadData reads the newly selected profile into the same PlayerInfo, so Player1 gives
		// swatter 1 and zapper 0, and Player0 gets back the zapper level 1 saved before the
		// switch.
		Game.LoadData();
		Assert.Equal(1, info.SwatterLevel);
		Assert.Equal(0, info.ZapperLevel);
		PlayerProfile.SwitchProfile("Player0");
		Game.LoadData();
		Assert.Equal(1, info.ZapperLevel);
	}
}
