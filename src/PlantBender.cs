/*
 * Bends the parent plant by scrubbing its bend animation toward the player's horizontal position
 * across this collider. When the player leaves, it eases back to the midpoint.
 */
using UnityEngine;

public class PlantBender : MonoBehaviour
{
	private PlayerPlatformerController m_player;
	private bool m_playerOn;
	
	private float m_sampleTo, m_vel;
	private AnimationState m_currentAnim;

	private void Start()
	{
		m_currentAnim = transform.parent.animation["BendAnimation"];
		m_currentAnim.normalizedTime = 0;
	}

	private void Update ()
	{
		float target = 0.5f;
		if( m_playerOn )
		{
			float playerPosX = m_player.transform.position.x;
			float colPosX = collider.bounds.min.x;
			float deltaX = playerPosX - colPosX;
			float length = collider.bounds.max.x - collider.bounds.min.x;
			
			// The left edge of the collider gives 0 and the right edge gives 1; for example, 1
			// unit in on a 4-unit-wide collider gives 0.25.
			target = deltaX / length;
		}
		
		if( m_currentAnim != null )
		{
			m_currentAnim.enabled = true;
			// The state is enabled only around Sample, so the pose is set by hand each frame
			// rather than played over time.
			m_currentAnim.normalizedTime = Mathf.SmoothDamp( m_currentAnim.normalizedTime, target, ref m_vel, 1f );
			transform.parent.animation.Sample ();
			m_currentAnim.enabled = false;
		}
	}
	
	private void PlayerHasLanded( PlayerPlatformerController player )
	{
		m_player = player;
		m_playerOn = true;
	}
	
	private void PlayerHasLeft( PlayerPlatformerController player )
	{
		m_playerOn = false;
	}
}
