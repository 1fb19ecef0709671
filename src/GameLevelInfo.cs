using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLevelInfo : MonoBehaviour
{
	[Serializable]
	public class LevelStatistics
	{
		public string m_name;
		public int m_levelIndex;
		public bool m_cutscene;
		public int m_bugEggs;
		public int m_goldenLarvaeBiomass;
		public int m_numGoldenLarvae;
		public float m_timeToComplete;
		public bool m_startWithZapper;
	}

	public static GameLevelInfo Instance { get { return null; } }

	public List<LevelStatistics> m_levelInformation = new List<LevelStatistics>();

	public LevelStatistics GetLevelStatisticsByLevelIndex(int levelIndex) { return null; }
}
