/*
 * Watches this object's trigger for colliders whose tag matches tagToDetect, or for any collider
 * when it is empty. On each match it stores the collider's object and messages m_objectToMessage,
 * passing itself so the receiver can read LastDetectedObject.
 */
using UnityEngine;

public class ObjectSensor : MonoBehaviour 
{
	public string sensorName;
	public string tagToDetect;
	public GameObject m_objectToMessage;
	
	private GameObject m_lastDetectedObject;

	/*  =================================================
	 *  Public Method
	 *  =================================================  */
	public GameObject LastDetectedObject 
	{
		get { return m_lastDetectedObject; }
	}

	// activation
	public void OnTriggerEnter( Collider other ) 
	{
		if ( gameObject.activeInHierarchy == true ) 
		{
			if ( string.IsNullOrEmpty(tagToDetect) || other.tag == tagToDetect ) 
			{
				m_lastDetectedObject = other.gameObject;
				// With DontRequireReceiver, a target lacking ObjectDetected raises no error.
				m_objectToMessage.SendMessage( "ObjectDetected", this, SendMessageOptions.DontRequireReceiver );	
			}
		}
	}

	public void OnTriggerExit( Collider other ) 
	{
		if ( gameObject.activeInHierarchy == true ) 
		{
			if ( string.IsNullOrEmpty(tagToDetect) || other.gameObject.tag == tagToDetect ) 
			{
				// Exit also overwrites the stored object, so after an exit it holds the leaving
				// one.
				m_lastDetectedObject = other.gameObject;
				m_objectToMessage.SendMessage( "ObjectUndetected", this, SendMessageOptions.DontRequireReceiver );	
			}
		}
	}
}
