using System.Collections.Generic;
using UnityEngine;

public class PatrolRoute : MonoBehaviour
{
	public List<PatrolPoint> patrolPoints = new List<PatrolPoint>();
	public bool pingPong;

	public int GetClosestPatrolPoint(Vector3 position) { return 0; }
}
