/*
 * Deals damage through a trigger collider to objects whose tag is listed, or to any object when
 * the list is empty. Enter and stay events both pass through ObjectInAttackZone. Damage requires
 * EnableAttack(true). Without continuous damage, each object is hit once until it leaves the
 * trigger or the attack is disabled. An optional target object is told about entries, hits and
 * exits by SendMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
	public DamageInfo m_damageInfo;
	public string[] m_tagsToAttack = new string[]{"Enemy"};
	public bool m_continuousDamage;
	public GameObject m_objectToMessage;
	public bool m_sendOnAttackZoneEnteredEvent;
	
	void Awake()
	{
		// Set this so we can add it to the damage message
		m_damageInfo.attackingObject = gameObject;
	}
	
	public void EnableAttack(bool enable)
	{
		m_enabled = enable;
		
		if(!enable)
		{
			m_objectsAttacked.Clear();
		}
	}
	
	public bool IsAttackEnabled()
	{
		return m_enabled;
	}
	
	void OnDisable()
	{
		m_objectsAttacked.Clear();
		m_objectsMessaged.Clear();
	}
	
	private bool MessagingAllowed(UnityEngine.Collider other)
	{
		// Each object triggers the entry message once. It becomes eligible again after an exit or
		// a disable.
		return m_sendOnAttackZoneEnteredEvent &&
				m_objectToMessage != null &&
				!m_objectsMessaged.Contains(other.gameObject);
	}
	
	private void ObjectInAttackZone(UnityEngine.Collider other)
	{
		if(CanAttack(other))
		{
			if(MessagingAllowed(other))
			{
				// Sent without DontRequireReceiver, so m_objectToMessage must handle
				// OnAttackZoneEntered.
				m_objectToMessage.SendMessage("OnAttackZoneEntered", this);
				m_objectsMessaged.Add(other.gameObject);
			}
			
			PerformDamage(other);
		}
	}
		
	void OnTriggerEnter(UnityEngine.Collider other)
	{
		ObjectInAttackZone(other);
	}
	
	void OnTriggerStay(UnityEngine.Collider other)
	{
		ObjectInAttackZone(other);
	}
	
	void OnTriggerExit(UnityEngine.Collider other)
	{
		// The object is removed before the check, so MessagingAllowed here depends only on the
		// flag and the target being set.
		m_objectsAttacked.Remove(other.gameObject);
		m_objectsMessaged.Remove(other.gameObject);
		
		if(MessagingAllowed(other) && CanAttack(other))
		{
			m_objectToMessage.SendMessage("OnAttackZoneExited", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private bool CanAttack(UnityEngine.Collider other)
	{
		// Matches are ORed together. With {"Enemy"}, an object tagged "Enemy" is attacked and one
		// tagged "Player" is not.
		bool shouldAttack = m_tagsToAttack.Length == 0;
		
		if(!shouldAttack)
		{
			string tag = other.tag;
			// check if the tag is in the specified list
			foreach(string t in m_tagsToAttack)
			{
				shouldAttack |= t == tag;
			}
		}
		
		return shouldAttack;
	}
	
	private void PerformDamage(UnityEngine.Collider other)
	{
		if(!m_enabled)
		{
			return;
		}
		
		// Continues only when damage is continuous or this object has not been hit yet.
		if(!(m_continuousDamage || !m_objectsAttacked.Contains(other.gameObject)))
		{
			return;
		}
		
		// Attack!
		other.gameObject.SendMessage("TakeDamage", m_damageInfo, SendMessageOptions.DontRequireReceiver);
		
		// allow messaging if object wants to know this
		if(m_objectToMessage != null)
		{
			m_objectToMessage.SendMessage("OnAttackHit", this, SendMessageOptions.DontRequireReceiver);
		}
		
		m_objectsAttacked.Add(other.gameObject);
	}
	
	private List<GameObject> m_objectsAttacked = new List<GameObject>();
	private List<GameObject> m_objectsMessaged = new List<GameObject>();
	private bool m_enabled;
}
