/*
 * Moves the object along a patrol route at a constant speed in physics steps, with the route
 * helper choosing each target. Velocity is set toward the next point only when the target changes.
 * The position then moves through the rigidbody when one is attached, and otherwise through the
 * transform.
 */
using UnityEngine;

[AddComponentMenu("Platforms/Moveable Platform")]
public class MoveablePlatform : MonoBehaviour
{
	public PatrolRoute m_patrolRoute;
	public float m_movementSpeed = 1.0f;

	public Vector3 Velocity
	{
		get
		{
			return m_velocity;
		}
	}
	
	protected void Start()
	{
		m_patrolRouteHelper = new FollowPatrolRouteHelper( m_patrolRoute );
	}
	
	protected void FixedUpdate()
	{
		if( (m_patrolRoute == null) || (m_patrolRoute.patrolPoints.Count == 0) )
		{
			return;
		}

		if( m_patrolRouteHelper.NextPatrolPointIndex == -1 )
		{
			m_patrolRouteHelper.MoveToClosestPatrolPoint( transform.position );
			SetDestination( m_patrolRouteHelper.NextPatrolPoint.position );
		}
	
		Vector3 delta = m_patrolRouteHelper.NextPatrolPoint.position - transform.position;
		float step = m_movementSpeed * Time.fixedDeltaTime;
	
		// A target nearer than one step's travel counts as reached, and the new velocity is used
		// in this same step, so the platform does not pause on the point.
		if( delta.magnitude < step )
		{
			m_patrolRouteHelper.MoveToNextPatrolPoint();
			SetDestination( m_patrolRouteHelper.NextPatrolPoint.position );
		}
		
		if( rigidbody != null )
		{
			rigidbody.MovePosition( rigidbody.position + m_velocity * Time.fixedDeltaTime );
		}
		else
		{
			transform.position += m_velocity * Time.fixedDeltaTime;
		}
	}
	
	public void ForceFindPatrolPoint()
	{
		m_patrolRouteHelper.MoveToClosestPatrolPoint( transform.position );
		SetDestination( m_patrolRouteHelper.NextPatrolPoint.position );
	}
	
	private void SetDestination( Vector3 destination )
	{
		m_velocity = destination - transform.position;
		m_velocity.Normalize();
		m_velocity *= m_movementSpeed;
	}
	
	private FollowPatrolRouteHelper m_patrolRouteHelper;
	private Vector3 m_velocity = Vector3.zero;
}
