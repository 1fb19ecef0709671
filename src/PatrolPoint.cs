/*
 * Caches its world position at Awake; later moves of the object are ignored.
 */
using UnityEngine;

[AddComponentMenu("Patrol/Patrol Point")]
public class PatrolPoint : MonoBehaviour
{
	public Vector3 position;
	public Vector3 normal;
	
	public void Awake()
	{
		position = transform.position;
	}
}
