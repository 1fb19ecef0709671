using UnityEngine;

/// <summary>
/// Level select that fills the screen with one level at a time; the next and previous buttons move
/// through its levels and stop at either end.
/// </summary>
public class FullScreenSelector : MonoBehaviour
{
	/// <summary>
	/// One screen a level, in order.
	/// </summary>
	public GameObject[] m_levelScreens;

	private int m_currentLevel;

	public int CurrentLevelSelected
	{
		get { return m_currentLevel; }
		set
		{
			m_currentLevel = Mathf.Clamp(value, 0, m_levelScreens.Length - 1);

			for (int i = 0; i < m_levelScreens.Length; ++i)
			{
				NGUITools.SetActive(m_levelScreens[i], i == m_currentLevel);
			}
		}
	}

	void Start()
	{
		// Shows the first level alone.
		CurrentLevelSelected = m_currentLevel;
	}
}
