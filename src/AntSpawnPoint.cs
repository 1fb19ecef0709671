/*
 * Gives each spawned object's AntAI this point's patrol route, so every spawned object must carry
 * an AntAI.
 */
using UnityEngine;

[RequireComponent(typeof(SpawnPoint))]
public class AntSpawnPoint : MonoBehaviour
{
	public PatrolRoute m_patrolRoute;
	
	
	void OnObjectSpawned(GameObject objSpawned)
	{
		AntAI enemyAI = objSpawned.GetComponent<AntAI>();
		enemyAI.m_patrolRoute = m_patrolRoute;
	}
}
