/*
 * Copies this component's flight distance limits and speeds onto the player object's tether and
 * chase controllers once at start. The player object must already exist and carry both components,
 * or Start throws a null reference error.
 */
using UnityEngine;

public class FlightConfiguration : MonoBehaviour
{
	public float m_maxFlyDistanceVertical = 15.0f;
	public float m_maxFlyDistanceHorizontal = 45.0f;
	
	public float m_playerSpeed = 150.0f;
	public float m_playerBoostSpeed = 225.0f;
	
	private void Start()
	{
		GameObject playerObject = GameManager.Instance.PlayerObject;
		
		TetheredObjectController tetheredObjectController = playerObject.GetComponent<TetheredObjectController>();
		tetheredObjectController.m_maxFlyDistanceVertical = m_maxFlyDistanceVertical;
		tetheredObjectController.m_maxFlyDistanceHorizontal = m_maxFlyDistanceHorizontal;
		
		PlayerFlyChaseController playerController = playerObject.GetComponent<PlayerFlyChaseController>();
		playerController.OverridePlayerSpeeds( m_playerSpeed, m_playerBoostSpeed );
	}	
}
