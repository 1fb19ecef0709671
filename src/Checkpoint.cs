using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Transform m_spawnPoint;
	public DirectionUtil.DIRECTION m_exitDirection = DirectionUtil.DIRECTION.RIGHT;
	
	
	// Using ontrigger to simplify setup.
	// Could add Richcollision script, or DamageBase into a Collisions.cs class but
	// requires all checkpoint collidables to be the same layer (or create a further layer filter)
    public void OnTriggerEnter(Collider other)
	{
		// Only a Player-tagged object is told about the checkpoint; other objects are ignored.
		if(other.gameObject.tag == "Player")
		{
			other.gameObject.SendMessage("OnCheckPointEntered", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
