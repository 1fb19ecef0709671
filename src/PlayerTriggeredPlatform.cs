/*
 * Keeps a patrolling platform still until the player lands, then runs it along the route. After
 * the player leaves, a countdown stops it and puts it back at its start.
 */
using UnityEngine;

[AddComponentMenu("Platforms/Player Triggered Platform")]
public class PlayerTriggeredPlatform : MoveablePlatform
{
	public float m_playerOffTimeout = 5.0f;

	private bool m_running;
	private bool m_countDown;
	private float m_currentOffTimer;
	
	private Vector3 m_startPosition;

	private void Start()
	{
		m_startPosition = transform.position;
		base.Start();
	}

	private void FixedUpdate()
	{
		if( m_running )
		{
			base.FixedUpdate();
		}
		
		if( m_countDown )
		{
			m_currentOffTimer -= Time.deltaTime;
			// The countdown flag stays set after it expires, so the start position is set again
			// every step until the player lands again and clears it.
			if( m_currentOffTimer <= 0 )
			{
				m_running = false;
				transform.position = m_startPosition;
			}
		}
	}

	public void ObjectHasLanded( LandedParams landedParams )
	{
		if( landedParams.gameObject.tag != "Player" )
		{
			return;
		}
		
		m_running = true;
		m_countDown = false;
		m_currentOffTimer = m_playerOffTimeout;
		
		ForceFindPatrolPoint();
	}
	
	public void ObjectHasLeft( GameObject leavingObject )
	{
		if( leavingObject.tag != "Player" )
		{
			return;
		}
		
		m_countDown = true;
	}
}
