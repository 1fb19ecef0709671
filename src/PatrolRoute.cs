using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered list of patrol points. Followers loop round it, or turn back at either end when
/// pingPong is set.
/// </summary>
[AddComponentMenu("Patrol/Patrol Route")]
public class PatrolRoute : MonoBehaviour
{
	public List<PatrolPoint> patrolPoints = new List<PatrolPoint>();
	public bool pingPong = false;

	/// <summary>
	/// Index of the point nearest the position; the first of equally near points wins.
	/// </summary>
	public int GetClosestPatrolPoint(Vector3 position)
	{
		int closest = 0;
		float closestDistance = float.MaxValue;
		for (int i = 0; i < patrolPoints.Count; ++i)
		{
			float distance = (patrolPoints[i].position - position).sqrMagnitude;
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = i;
			}
		}
		return closest;
	}
}
