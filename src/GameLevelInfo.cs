using System;
using UnityEngine;

/// <summary>
/// Statistics of every level, on a prefab in Resources. Like WeaponManager, the data is read from
/// the asset itself, without instantiating it.
/// </summary>
public class GameLevelInfo : MonoBehaviour
{
	[Serializable]
	public class LevelStatistics
	{
		public string m_name;
		/// <summary>Build index of the level's scene.</summary>
		public int m_levelIndex;
		public bool m_cutscene;
		public int m_bugEggs;
		public int m_goldenLarvaeBiomass;
		public int m_numGoldenLarvae;
		public float m_timeToComplete;
		public bool m_startWithZapper;
	}

	private static GameLevelInfo m_instance = null;

	public LevelStatistics[] m_levelInformation;

	public static GameLevelInfo Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject infoObj = (GameObject)Resources.Load("Game Level Info", typeof(GameObject));
				m_instance = infoObj.GetComponent<GameLevelInfo>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Null when no level has that build index.
	/// </summary>
	public LevelStatistics GetLevelStatisticsByLevelIndex(int levelIndex)
	{
		foreach (LevelStatistics stats in m_levelInformation)
		{
			if (stats.m_levelIndex == levelIndex)
			{
				return stats;
			}
		}
		return null;
	}
}
