using UnityEngine;

public class FireBullet : MonoBehaviour
{
	public bool FiringEnabled { set { } }

	public void SetTarget(Transform target) { }
}
