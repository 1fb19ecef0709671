using UnityEngine;

/// <summary>
/// Keeps this object positioned at an offset from a target transform.
/// </summary>
public class ObjectTracker : MonoBehaviour
{
	// Offset of the tracked object with relation to the target's transform
	public Vector3 m_offsetRelativeToTarget = Vector3.zero;

	// Transform most commonly used by this object
	private Transform m_myTransform;

	// Target for tracking
	private Transform m_target;

	void Start()
    {
		// Cache transform
		m_myTransform = transform;
	}

	public void SetTarget(Transform target)
    {
		m_target = target;
	}

	/// <summary>
	/// Moves this object to the target's position plus the offset in the target's space.
	/// </summary>
	void Update()
    {
		// With no target the object stays where it is.
		if (m_target != null)
        {
			// TransformDirection applies the target's rotation but not its scale, so the offset
			// stays in world units along the target's axes.
			Vector3 offset = m_target.TransformDirection(m_offsetRelativeToTarget);
			m_myTransform.position = m_target.position + offset;
		}
	}
}
