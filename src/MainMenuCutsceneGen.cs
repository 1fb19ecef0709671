/*
 * Spawns the main menu cutscene only while the static flag is unset and keeps it across scene
 * loads. On each load, the generator destroys itself and removes its cutscene only when the static
 * count is below two.
 */
using UnityEngine;

public class MainMenuCutsceneGen : MonoBehaviour {
	public GameObject m_mainMenuCutscene;
	
	private GameObject m_cutsceneObject; 
	
	private static bool m_cutsceneLoaded = false;
	private static int m_ref = 0;
	
	void Awake()
	{
		if(!m_cutsceneLoaded)
		{
			m_cutsceneObject = Instantiate(m_mainMenuCutscene) as GameObject;
			DontDestroyOnLoad(m_cutsceneObject);
		}
		
		m_cutsceneLoaded = true;
		m_ref++;
		
	}
	
	void OnLevelWasLoaded(int level)
	{
		Destroy(gameObject);
		
		if(m_ref < 2)
		{
			Destroy(m_cutsceneObject);
		}
		m_ref--;
	}
}
