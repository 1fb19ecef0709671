using UnityEngine;

/// <summary>
/// Moves a walking bug and watches the way ahead of it. The bug clings to the terrain under its
/// feet (so a bug upside down under a ledge stays there) and falls with gravity when there is
/// none; it walks forward and turns around when its state asks.
///
/// The detectors tell the bug's other scripts what they find:
/// "WallDetected"(RaycastHit) every time terrain or the player is ahead, "BeginTurnAround" when the
/// way ahead becomes blocked by a wall or the ground ends, and "OnLanded" when the bug reaches the
/// ground after a fall. The parent hears "PositionUpdated"(Vector3) after each step that moves it.
/// </summary>
public class BugMotor : MonoBehaviour
{
	/// <summary>
	/// Units per second while walking.
	/// </summary>
	public float m_walkSpeed = 1.0f;

	/// <summary>
	/// Seconds a turn around takes.
	/// </summary>
	public float m_turnSeconds = 0.5f;

	/// <summary>
	/// Height above the feet of the forward detector.
	/// </summary>
	public float m_detectorHeight = 0.5f;

	public float m_wallDetectDistance = 1.0f;

	/// <summary>
	/// How far ahead of its feet the bug looks for the end of the ground.
	/// </summary>
	public float m_edgeDetectDistance = 0.5f;

	/// <summary>
	/// Set when the bug's own script moves it and keeps it on the ground (the rolling pill bug): the
	/// motor then only runs its detectors, every physics step, and moves nothing.
	/// </summary>
	public bool m_detectOnly = false;

	/// <summary>
	/// The ground ray starts this far above the feet, and holds the bug down to this far below them.
	/// </summary>
	private const float GROUND_PROBE_HEIGHT = 1.0f;
	private const float GROUND_SNAP_DISTANCE = 0.5f;

	private bool m_stunned = false;
	private bool m_grounded = true;
	private bool m_wayBlocked = false;
	private float m_fallSpeed = 0.0f;

	private bool m_turning = false;
	private float m_turnTimer = 0.0f;
	private Quaternion m_turnFrom;
	private Quaternion m_turnTo;

	/// <summary>
	/// A stunned bug neither moves, turns nor detects.
	/// </summary>
	public bool Stunned
	{
		set { m_stunned = value; }
	}

	public bool TurningAround
	{
		get { return m_turning; }
	}

	private static int TerrainMask
	{
		get { return 1 << LayerMask.NameToLayer("Terrain"); }
	}

	/// <summary>
	/// Casts the forward detector against terrain and the player, and looks for the end of the
	/// ground ahead while standing on it.
	/// </summary>
	public void RunDetectors()
	{
		if (m_stunned)
		{
			return;
		}

		Vector3 up = transform.up;
		bool blocked = false;
		RaycastHit hit;
		int mask = TerrainMask | (1 << LayerMask.NameToLayer("Zak"));

		if (Physics.Raycast(transform.position + up * m_detectorHeight, transform.forward, out hit, m_wallDetectDistance, mask))
		{
			SendMessage("WallDetected", hit, SendMessageOptions.DontRequireReceiver);

			// the player ahead is a target, not a wall...
			blocked = hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain");
		}

		if (!blocked && m_grounded)
		{
			Vector3 ahead = transform.position + transform.forward * m_edgeDetectDistance + up * GROUND_PROBE_HEIGHT;
			blocked = !Physics.Raycast(ahead, -up, GROUND_PROBE_HEIGHT + GROUND_SNAP_DISTANCE, TerrainMask);
		}

		// told once as the way becomes blocked, not on every step it stays so...
		if (blocked && !m_wayBlocked)
		{
			SendMessage("BeginTurnAround", SendMessageOptions.DontRequireReceiver);
		}

		m_wayBlocked = blocked;
	}

	/// <summary>
	/// Moves the bug forward for this frame, unless it is turning, stunned or in the air.
	/// </summary>
	public void Walk()
	{
		if (m_stunned || m_turning || !m_grounded)
		{
			return;
		}

		transform.position += transform.forward * (m_walkSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Starts a half turn about the bug's own up axis, taking m_turnSeconds.
	/// </summary>
	public void TurnAround()
	{
		if (m_turning)
		{
			return;
		}

		m_turning = true;
		m_turnTimer = 0.0f;
		m_turnFrom = transform.rotation;
		m_turnTo = m_turnFrom * Quaternion.Euler(0.0f, 180.0f, 0.0f);
	}

	void FixedUpdate()
	{
		if (m_stunned)
		{
			return;
		}

		if (m_detectOnly)
		{
			FindGround();
			RunDetectors();
			return;
		}

		if (m_turning)
		{
			m_turnTimer += Time.fixedDeltaTime;
			transform.rotation = Quaternion.Lerp(m_turnFrom, m_turnTo, m_turnTimer / m_turnSeconds);
			m_turning = m_turnTimer < m_turnSeconds;
		}

		if (!FindGround())
		{
			m_fallSpeed += Physics.gravity.y * Time.fixedDeltaTime;
			transform.position += Vector3.up * (m_fallSpeed * Time.fixedDeltaTime);
		}

		// a parent made of several bodies (the pill bug) places the others where this one walked to...
		if (transform.parent != null)
		{
			transform.parent.SendMessage("PositionUpdated", transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Looks for terrain under the feet, along the bug's own down axis, and puts the bug on it.
	/// </summary>
	private bool FindGround()
	{
		Vector3 up = transform.up;
		RaycastHit hit;

		// the reach grows with the fall speed, so a falling bug never passes through the ground...
		float reach = GROUND_PROBE_HEIGHT + GROUND_SNAP_DISTANCE + Mathf.Abs(m_fallSpeed) * Time.fixedDeltaTime;
		bool found = Physics.Raycast(transform.position + up * GROUND_PROBE_HEIGHT, -up, out hit, reach, TerrainMask);

		if (found)
		{
			if (!m_detectOnly)
			{
				transform.position = hit.point;
			}

			m_fallSpeed = 0.0f;

			if (!m_grounded)
			{
				SendMessage("OnLanded", SendMessageOptions.DontRequireReceiver);
			}
		}

		m_grounded = found;
		return found;
	}
}
