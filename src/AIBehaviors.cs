using UnityEngine;

public class AIBehaviors : MonoBehaviour
{
	public enum State
	{
		Wait,
		External
	}

	public State CurrentState { get; set; }
	public bool StateHandlerEnabled { set { } }
	public bool PlayerInAttackRange { get { return false; } }

	public void DetectDealDamage() { }
}
