using UnityEngine;

/// <summary>
/// An ant that walks its patrol route, from the point closest to where it starts, facing the way
/// it goes. The route is handed in by the AntSpawnPoint that spawned it; without one it stands.
/// </summary>
public class AntAI : MonoBehaviour
{
	public PatrolRoute m_patrolRoute;

	/// <summary>
	/// Units per second.
	/// </summary>
	public float m_speed = 2.0f;

	private FollowPatrolRouteHelper m_routeHelper = null;

	void FixedUpdate()
	{
		if (m_patrolRoute == null || m_patrolRoute.patrolPoints.Count == 0)
		{
			return;
		}

		// made on the first step with a route, since the route comes after the ant wakes...
		if (m_routeHelper == null)
		{
			m_routeHelper = new FollowPatrolRouteHelper(m_patrolRoute);
		}

		float step = m_speed * Time.fixedDeltaTime;
		Vector3 direction = m_routeHelper.GetPatrolDirection(transform.position, step);

		transform.rotation = Quaternion.LookRotation(direction);
		transform.position += direction * step;
	}
}
