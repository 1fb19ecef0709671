using UnityEngine;

public class DetectPlayer : MonoBehaviour
{
	public bool PlayerInArea { get { return false; } }
	public GameObject PlayerObject { get { return null; } }
}
