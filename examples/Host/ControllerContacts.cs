using UnityEngine;

/// <summary>
/// The host's part of Unity's CharacterController: the engine stand-in moves a controller without
/// collision, so every frame this tells each controller whose feet reach the top of a solid
/// collider below it about that ground with OnControllerColliderHit, as CharacterController.Move
/// does for the ground it touches.
/// </summary>
public class ControllerContacts : MonoBehaviour
{
	void LateUpdate()
	{
		foreach (CharacterController controller in FindObjectsOfType<CharacterController>())
		{
			Bounds body = controller.bounds;
			Collider ground = null;
			foreach (Collider solid in FindObjectsOfType<Collider>())
			{
				Bounds box = solid.bounds;
				bool below = body.min.y <= box.max.y + 0.001f && body.center.y >= box.max.y;
				bool under = body.max.x > box.min.x && body.min.x < box.max.x && body.max.z > box.min.z && body.min.z < box.max.z;
				if (solid.enabled && !solid.isTrigger && solid.gameObject != controller.gameObject && below && under
					&& (ground == null || box.max.y > ground.bounds.max.y))
				{
					ground = solid;
				}
			}
			if (ground != null)
			{
				ControllerColliderHit hit = new ControllerColliderHit { collider = ground, normal = Vector3.up, point = new Vector3(body.center.x, ground.bounds.max.y, body.center.z) };
				controller.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
