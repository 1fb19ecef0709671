/*
 * Carries a landed character sideways along the platform's local right axis every physics step,
 * until any object leaving clears it.
 */
using UnityEngine;

public class ConveyorBeltPlatform : MonoBehaviour
{
	public float m_speed = 5;
	
	private CharacterController m_characterOnPlatform;
	
	private void OnCollisionStay( Collision collisionInfo )
	{
	}
	
	private void FixedUpdate()
	{
		if( m_characterOnPlatform == null )
		{
			return;
		}
		
		m_characterOnPlatform.Move( m_speed * transform.right * Time.fixedDeltaTime );
	}
	
	private void ObjectHasLanded( LandedParams landedParams )
	{
		// A lander without a CharacterController leaves this null, so nothing is moved.
		m_characterOnPlatform = landedParams.gameObject.GetComponent<CharacterController>();
	}
	
	private void ObjectHasLeft( GameObject leavingObject )
	{
		m_characterOnPlatform = null;
	}
}
