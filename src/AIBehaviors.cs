using UnityEngine;

/// <summary>
/// The state handler of a walking bug (the mantis): it walks along the ground through its BugMotor,
/// turning at walls and edges, and waits in between. Another script can take the animator over
/// (StateHandlerEnabled = false puts the handler in the External state) and hand it back.
///
/// Its sensor (an ObjectSensor messaging this object) tells it when the player is in attack range,
/// and the attack zones set up with it do damage while the owner calls DetectDealDamage.
/// </summary>
public class AIBehaviors : MonoBehaviour
{
	public enum State
	{
		Wait,
		Walk,
		External
	}

	public float m_waitSeconds = 1.0f;
	public float m_walkSeconds = 4.0f;

	/// <summary>
	/// Attack zones switched on while the owner deals damage.
	/// </summary>
	public Attack[] m_attacks = new Attack[0];

	private State m_state = State.Wait;
	private float m_timer = 0.0f;
	private bool m_playerInAttackRange = false;
	private bool m_turnAroundRequested = false;
	private bool m_dealingDamage = false;

	private BugMotor m_motor;
	private Animator m_animator;

	/// <summary>
	/// Setting a state starts its full time.
	/// </summary>
	public State CurrentState
	{
		get { return m_state; }
		set
		{
			m_state = value;
			m_timer = value == State.Walk ? m_walkSeconds : m_waitSeconds;
		}
	}

	/// <summary>
	/// False hands control out (External); true takes it back, starting with a wait.
	/// </summary>
	public bool StateHandlerEnabled
	{
		set
		{
			if (!value)
			{
				m_state = State.External;
			}
			else if (m_state == State.External)
			{
				CurrentState = State.Wait;
			}
		}
	}

	public bool PlayerInAttackRange
	{
		get { return m_playerInAttackRange; }
	}

	void Awake()
	{
		m_motor = GetComponent<BugMotor>();
		m_animator = GetComponent<Animator>();
	}

	void Update()
	{
		if (m_state == State.External)
		{
			return;
		}

		if (m_state == State.Walk)
		{
			m_motor.RunDetectors();

			if (m_turnAroundRequested && !m_motor.TurningAround)
			{
				m_motor.TurnAround();
			}

			m_motor.Walk();
		}

		m_turnAroundRequested = false;
		m_animator.SetBool("Walking", m_state == State.Walk);

		m_timer -= Time.deltaTime;
		if (m_timer <= 0.0f)
		{
			CurrentState = m_state == State.Walk ? State.Wait : State.Walk;
		}
	}

	/// <summary>
	/// Lets the attack zones hurt what they touch until a frame passes without this call.
	/// </summary>
	public void DetectDealDamage()
	{
		m_dealingDamage = true;

		foreach (Attack attack in m_attacks)
		{
			attack.EnableAttack(true);
		}
	}

	void LateUpdate()
	{
		if (!m_dealingDamage)
		{
			// switching off also lets each zone hit the same target again next attack...
			foreach (Attack attack in m_attacks)
			{
				attack.EnableAttack(false);
			}
		}

		m_dealingDamage = false;
	}

	void BeginTurnAround()
	{
		m_turnAroundRequested = true;
	}

	void ObjectDetected(ObjectSensor sensor)
	{
		if (sensor.LastDetectedObject.tag == "Player")
		{
			m_playerInAttackRange = true;
		}
	}

	void ObjectUndetected(ObjectSensor sensor)
	{
		if (sensor.LastDetectedObject.tag == "Player")
		{
			m_playerInAttackRange = false;
		}
	}
}
