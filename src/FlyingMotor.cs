using UnityEngine;

/// <summary>
/// State machine of a flying bug. It hovers back and forth about the place it started, chases the
/// player once it sees it and, within m_attackDistance of the player once m_attackTimer has run
/// out, attacks. The attack and any other state are the subclass's (RunAttackState,
/// RunOtherState); the hover and the chase move it through its Rigidbody in OnAnimatorMove.
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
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

	public float m_hoverSpeed = 2.0f;
	/// <summary>
	/// How far either side of its start the bug hovers before it turns back.
	/// </summary>
	public float m_hoverDistance = 3.0f;
	public float m_chaseSpeed = 4.0f;
	/// <summary>
	/// The bug sees the player within this distance, and loses it beyond.
	/// </summary>
	public float m_sightDistance = 10.0f;

	protected AIState m_state;
	protected Animator m_animator;
	protected DirectionUtil.DIRECTION m_direction;
	protected bool m_attackOccurred;
	protected float m_attackTimer;
	[SerializeField]
	protected float m_attackDistance = 2.0f;
	/// <summary>
	/// The point aimed at is this far above the player's position.
	/// </summary>
	[SerializeField]
	protected float m_targetOffsetHeight = 1.0f;

	private Vector3 m_homePosition;

	void Start()
	{
		m_homePosition = transform.position;
		OnStart();
	}

	protected virtual void OnEnable()
	{
		m_animator = GetComponent<Animator>();
		m_direction = DirectionUtil.DetectDirection(gameObject);
	}

	/// <summary>
	/// A bug switched off drops the attack under way and hovers when it comes back.
	/// </summary>
	protected virtual void OnDisable()
	{
		m_state = AIState.Hover;
		m_attackOccurred = false;
		m_animator.SetBool("Attack", false);
	}

	protected virtual void Update()
	{
		if (m_attackTimer > 0.0f)
		{
			m_attackTimer -= Time.deltaTime;
		}

		float distanceToPlayer = Vector3.Distance(transform.position, TargetPosition());

		if (m_state == AIState.Hover && distanceToPlayer <= m_sightDistance)
		{
			m_state = AIState.Chase;
		}
		else if (m_state == AIState.Chase)
		{
			if (distanceToPlayer > m_sightDistance)
			{
				m_state = AIState.Hover;
			}
			else if (distanceToPlayer <= m_attackDistance && m_attackTimer <= 0.0f)
			{
				// Each attack may hit once.
				m_attackOccurred = false;
				m_state = AIState.Attack;
			}
		}

		AnimatorStateInfo currentState = m_animator.GetCurrentAnimatorStateInfo(0);
		if (m_state == AIState.Attack)
		{
			RunAttackState(currentState, distanceToPlayer);
		}
		else if (m_state == AIState.Other)
		{
			RunOtherState(currentState, distanceToPlayer);
		}
	}

	/// <summary>
	/// Hovering flies along m_direction, turning back at either end of the hover span, and eases
	/// back to the starting height; chasing flies at the target point. Other states stay put.
	/// </summary>
	protected virtual void OnAnimatorMove()
	{
		Vector3 position = transform.position;
		if (m_state == AIState.Hover)
		{
			float fromHome = position.x - m_homePosition.x;
			if (fromHome >= m_hoverDistance)
			{
				m_direction = DirectionUtil.DIRECTION.LEFT;
			}
			else if (fromHome <= -m_hoverDistance)
			{
				m_direction = DirectionUtil.DIRECTION.RIGHT;
			}

			float step = m_hoverSpeed * Time.deltaTime;
			position.x += (m_direction == DirectionUtil.DIRECTION.RIGHT) ? step : -step;
			position.y = Mathf.MoveTowards(position.y, m_homePosition.y, step);
		}
		else if (m_state == AIState.Chase)
		{
			Vector3 target = TargetPosition();
			m_direction = (target.x > position.x) ? DirectionUtil.DIRECTION.RIGHT : DirectionUtil.DIRECTION.LEFT;
			position = Vector3.MoveTowards(position, target, m_chaseSpeed * Time.deltaTime);
		}
		else
		{
			return;
		}

		Vector3 facing = (m_direction == DirectionUtil.DIRECTION.RIGHT) ? Vector3.right : Vector3.left;
		rigidbody.MoveRotation(Quaternion.LookRotation(facing));
		rigidbody.MovePosition(position);
	}

	/// <summary>
	/// A dead bug stops: no more states, moves or attacks.
	/// </summary>
	protected virtual void OnDead(DamageInfo damageInfo)
	{
		enabled = false;
	}

	/// <summary>
	/// The subclass's Start.
	/// </summary>
	protected virtual void OnStart()
	{
	}

	protected virtual void RunAttackState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
	{
	}

	protected virtual void RunOtherState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
	{
	}

	/// <summary>
	/// Stunned while the zapper's electrocution effect runs; a bug without the effect never is.
	/// </summary>
	protected bool IsStunned()
	{
		ElectrocutionEffect effect = GetComponent<ElectrocutionEffect>();
		return effect != null && effect.IsBeingZapped();
	}

	private Vector3 TargetPosition()
	{
		return GameManager.Instance.PlayerObject.transform.position + Vector3.up * m_targetOffsetHeight;
	}
}
