using UnityEngine;

public class FlyingMotor : MonoBehaviour
{
	protected enum AIState
	{
		Hover,
		Chase,
		Attack,
		Other
	}

	protected static int ANIMATOR_STATE_ATTACK = Animator.StringToHash("Base Layer.Attack");

	protected AIState m_state;
	protected Animator m_animator;
	protected DirectionUtil.DIRECTION m_direction;
	protected bool m_attackOccured;
	protected float m_attackTimer;
	protected float m_attackDistance;
	protected float m_targetOffsetHeight;

	protected virtual void OnEnable() { }
	protected virtual void OnDisable() { }
	protected virtual void Update() { }
	protected virtual void OnAnimatorMove() { }
	protected virtual void OnDead(DamageInfo damageInfo) { }
	protected virtual void OnStart() { }
	protected virtual void RunAttackState(AnimatorStateInfo currentAnimationState, float distanceToPlayer) { }
	protected virtual void RunOtherState(AnimatorStateInfo currentAnimationState, float distanceToPlayer) { }
	protected bool IsStunned() { return false; }
}
