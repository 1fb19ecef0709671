using UnityEngine;

/// <summary>
/// Tells whether the player is inside an area. It sits with the ObjectSensor of that area, which
/// messages it with "ObjectDetected" and "ObjectUndetected".
/// </summary>
public class DetectPlayer : MonoBehaviour
{
	private GameObject m_playerObject = null;

	/// <summary>
	/// False again once the player has left, or has been destroyed.
	/// </summary>
	public bool PlayerInArea
	{
		get { return m_playerObject != null; }
	}

	public GameObject PlayerObject
	{
		get { return m_playerObject; }
	}

	void ObjectDetected(ObjectSensor sensor)
	{
		if (sensor.LastDetectedObject.tag == "Player")
		{
			m_playerObject = sensor.LastDetectedObject;
		}
	}

	void ObjectUndetected(ObjectSensor sensor)
	{
		if (sensor.LastDetectedObject == m_playerObject)
		{
			m_playerObject = null;
		}
	}

	/// <summary>
	/// A switched off area hears no exit; it finds the player again when it is switched back on.
	/// </summary>
	void OnDisable()
	{
		m_playerObject = null;
	}
}
