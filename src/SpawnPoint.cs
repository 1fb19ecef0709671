/*
 * While the timer is enabled, spawns a random prefab at this transform after delays drawn between
 * the min and max times. It then sends OnObjectSpawned with the new object to this GameObject's
 * components, and no receiver is required.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour 
{
	public GameObject[] m_prefabsToSpawn = null;

	public float m_minSpawnTime = 1.0f;
	public float m_maxSpawnTime = 5.0f;

	public bool m_enableSpawnTimer = false;
	private float m_timer = 0.0f;

	// Use this for initialization
	void Start () 
	{
		RandomizeSpawnTimer();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!m_enableSpawnTimer)
		{
			return;
		}

		m_timer -= Time.deltaTime;
		if(m_timer <= 0.0f)
		{
			Spawn();
			RandomizeSpawnTimer();
		}
	}

	private void RandomizeSpawnTimer()
	{
		m_timer = Random.Range(m_minSpawnTime, m_maxSpawnTime);
	}

	private void Spawn()
	{
		if(m_prefabsToSpawn == null || m_prefabsToSpawn.Length <= 0)
		{
			return;
		}

		// The integer Range excludes its upper bound, so the index stays inside the array.
		int randomIndex = Random.Range(0, m_prefabsToSpawn.Length);
		GameObject prefab = m_prefabsToSpawn[randomIndex];
		GameObject newObject = Instantiate(prefab, transform.position, transform.rotation) as GameObject;

		SendMessage("OnObjectSpawned", newObject, SendMessageOptions.DontRequireReceiver);
	}
}
