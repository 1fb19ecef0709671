using UnityEngine;

public class IdleWanderState : MonoBehaviour
{
	public void RunState() { }
}
