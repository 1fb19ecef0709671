/*
 * Tracks the point a walker heads to next and the one it came from, keeping both as indices into
 * the route's list and as cached point references. An index of -1 means not yet placed, and
 * GetPatrolDirection then snaps to the closest point first. MoveToNextPatrolPoint steps in the
 * current direction, wrapping on loops and turning at the ends on ping pong routes.
 */
using UnityEngine;

/// <summary>
/// Helper class that does all the calculation for moving from one patrol point to the next,
/// no matter if it is clockwise or anticlockwise, or in a ping pong fashion.
/// </summary>
public class FollowPatrolRouteHelper
{
	public FollowPatrolRouteHelper( PatrolRoute patrolRoute )
	{
		m_patrolRoute = patrolRoute;
	}
	
	public int NextPatrolPointIndex
	{
		get
		{
			return m_nextPatrolPointIndex;
		}
	}
	
	public PatrolPoint NextPatrolPoint
	{
		get
		{
			return m_nextPatrolPoint;
		}
	}
	
	public PatrolPoint PreviousPatrolPoint
	{
		get
		{
			return m_patrolRoute.patrolPoints[m_previousPatrolPointIndex];
		}
	}

	public Vector3 CurrentNormal {
		get
		{
			return m_previousPatrolPoint.normal;
		}
	}

	/// <summary>
	/// Flipping direction and stepping at once makes the walker head back. For example, going
	/// forward from point 2 to point 3 and then reversing makes 2 the next point.
	/// </summary>
	public void Reverse()
	{
		m_forward = !m_forward;
		MoveToNextPatrolPoint();
	}
	
	public void MoveToClosestPatrolPoint( Vector3 position )
	{
		m_nextPatrolPointIndex = m_patrolRoute.GetClosestPatrolPoint( position );
		m_nextPatrolPoint = m_patrolRoute.patrolPoints[m_nextPatrolPointIndex];
		
		// The previous point is taken in list order whatever the direction, and index 0 wraps to
		// the last point.
		m_previousPatrolPointIndex = m_nextPatrolPointIndex - 1;
		if( m_previousPatrolPointIndex < 0 )
		{
			m_previousPatrolPointIndex = m_patrolRoute.patrolPoints.Count - 1;
		}
		
		m_previousPatrolPoint = m_patrolRoute.patrolPoints[m_previousPatrolPointIndex];
	}
	
	public void MoveToNextPatrolPoint()
	{
		if( m_forward )
		{
			if( ++m_nextPatrolPointIndex >= m_patrolRoute.patrolPoints.Count )
			{
				if( m_patrolRoute.pingPong )
				{
					m_forward = false;
					// With four points, passing index 3 turns back to index 2, so the end point is
					// not visited twice in a row.
					m_nextPatrolPointIndex = m_patrolRoute.patrolPoints.Count - 2;
				}
				else
				{
					m_nextPatrolPointIndex = 0;
				}
			}
			
			// After a ping pong turn the walker comes back from the point beyond the next one.
			m_previousPatrolPointIndex = m_forward ? m_nextPatrolPointIndex - 1 : m_nextPatrolPointIndex + 1;
			// A loop that wrapped to index 0 takes the last point as its previous one.
			if( m_previousPatrolPointIndex < 0 )
			{
				m_previousPatrolPointIndex = m_patrolRoute.patrolPoints.Count - 1;
			}
		} 
		else
		{
			if( --m_nextPatrolPointIndex < 0 )
			{
				if( m_patrolRoute.pingPong )
				{
					m_forward = true;
					// Ping pong going backwards past index 0 turns forward again at index 1.
					m_nextPatrolPointIndex = 1;
				}
				else
				{
					m_nextPatrolPointIndex = m_patrolRoute.patrolPoints.Count - 1;
				}
			}
			
			m_previousPatrolPointIndex = m_forward ? m_nextPatrolPointIndex - 1 : m_nextPatrolPointIndex + 1;
			// Going backwards, a loop that wrapped to the last index takes index 0 as its previous
			// one.
			if( m_previousPatrolPointIndex >= m_patrolRoute.patrolPoints.Count )
			{
				m_previousPatrolPointIndex = 0;
			}
		}
		
		m_previousPatrolPoint = m_nextPatrolPoint;
		m_nextPatrolPoint = m_patrolRoute.patrolPoints[m_nextPatrolPointIndex];
	}
	
	public Vector3 GetPatrolDirection( Vector3 position, float movementSpeed )
	{
		if( m_nextPatrolPointIndex == -1 )
		{
			MoveToClosestPatrolPoint( position );
		}
		
		// The point counts as reached within movementSpeed units, and at most one step is taken
		// per call.
		if( (m_nextPatrolPoint.position - position).magnitude <= movementSpeed )
		{
			MoveToNextPatrolPoint();
		}
		
		m_currentDirection = (m_nextPatrolPoint.position - position);
		m_currentDirection.Normalize();
		
		return m_currentDirection;
	}
	
	private PatrolRoute m_patrolRoute;
	private PatrolPoint m_previousPatrolPoint, m_nextPatrolPoint;
	
	private Vector3 m_currentDirection;
	private int m_previousPatrolPointIndex = -1, m_nextPatrolPointIndex = -1;
	private bool m_forward = true;
}
