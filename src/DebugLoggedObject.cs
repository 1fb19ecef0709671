using UnityEngine;

/// <summary>
/// Logs to the console when created and destroyed.
/// </summary>
public class DebugLoggedObject : MonoBehaviour
{
	public int m_myID;

	private static int s_uniqueID = 0;

	/// <summary>
	/// Attach this script to an object and a new unique ID will be assigned.
	/// </summary>
	void Awake()
	{
		// Pre-increment makes the first ID 1. The counter is static and shared, so IDs are never
		// reused while it lives.
		m_myID = ++s_uniqueID;

		// Log creation of this object
		Debug.Log("Constructing object: " + gameObject.name + " with unique tracking ID: " + m_myID);
	}

	/// <summary>
	/// Log destruction of this object
	/// </summary>
	void OnDestroy()
	{
		// Log destruction of this object
		Debug.Log("Destroying object: " + gameObject.name + " with unique tracking ID: " + m_myID);
	}
}
