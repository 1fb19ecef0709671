using UnityEngine;

/// <summary>
/// The wandering a bug does while it looks for a target: it walks along the ground through its
/// BugMotor and turns around when the motor finds a wall or the end of the ground ahead. The bug's
/// script runs the motor's detectors and then calls RunState on every frame it wanders.
/// </summary>
public class IdleWanderState : MonoBehaviour
{
	private BugMotor m_motor = null;

	/// <summary>
	/// Set by the motor's "BeginTurnAround"; a turn asked for while the bug did something else
	/// is made as soon as it wanders again.
	/// </summary>
	private bool m_turnAroundRequested = false;

	void Awake()
	{
		m_motor = GetComponent<BugMotor>();
	}

	public void RunState()
	{
		if (m_turnAroundRequested && !m_motor.TurningAround)
		{
			m_motor.TurnAround();
		}

		m_turnAroundRequested = false;

		// the motor does not walk while the turn lasts...
		m_motor.Walk();
	}

	void BeginTurnAround()
	{
		m_turnAroundRequested = true;
	}
}
