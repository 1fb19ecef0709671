using UnityEngine;

/// <summary>
/// The chase camera rig: it keeps TetherDistance behind the player along the flight path and
/// looks down the path, while its camera's field of view eases toward the one asked for. The
/// camera itself sits on a child, so a shake can move it about the rig.
/// </summary>
public class FlyChaseCameraController : MonoBehaviour
{
	public float m_tetherDistance = 5.0f;
	/// <summary>
	/// Share of the remaining field of view gap closed per second.
	/// </summary>
	public float m_fovLerpRate = 2.0f;

	private Camera m_camera;
	private float m_targetFOV;
	private Transform m_player;
	private Transform m_tracker;

	public float TetherDistance
	{
		get { return m_tetherDistance; }
		set { m_tetherDistance = value; }
	}

	void Awake()
	{
		m_camera = GetComponentInChildren<Camera>();
		m_targetFOV = m_camera.fieldOfView;
	}

	void Start()
	{
		m_player = GameManager.Instance.PlayerObject.transform;
		m_tracker = GameObject.FindGameObjectWithTag("Flight Tracker").transform;
	}

	public void FOVLerpTo(float fov)
	{
		m_targetFOV = fov;
	}

	void LateUpdate()
	{
		m_camera.fieldOfView = Mathf.Lerp(m_camera.fieldOfView, m_targetFOV, m_fovLerpRate * Time.deltaTime);

		transform.rotation = m_tracker.rotation;
		transform.position = m_player.position - m_tracker.forward * m_tetherDistance;
	}
}
