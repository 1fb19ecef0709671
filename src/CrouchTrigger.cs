/*
 * Asks colliders entering this trigger to crouch and colliders leaving it to stop. Receivers are
 * optional.
 */
using UnityEngine;

public class CrouchTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		other.SendMessage("SetCrouching", true, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other)
	{
		other.SendMessage("SetCrouching", false, SendMessageOptions.DontRequireReceiver);
	}
}
