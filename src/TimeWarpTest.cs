using UnityEngine;

public class TimeWarpTest : MonoBehaviour 
{
	bool m_timeWarp = false;
	float m_timer = 5.0f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_timeWarp == true)
		{
			// Counts down on scaled time, so 0.5 at a time scale of 0.1 lasts about 5 real
			// seconds.
			m_timer -= Time.deltaTime;
			if(m_timer <= 0.0f)
			{
				m_timeWarp = false;
				Time.timeScale = 1.0f;
			}
		}
		// Also runs on the frame the warp ends, so a click on that frame starts a new warp.
		if(m_timeWarp == false)
		{
			if(Input.GetMouseButtonDown(0))
			{
				m_timeWarp = true;
				m_timer = 0.5f;
				Time.timeScale = 0.1f;
			}
		}
	}
}
